/*
 * Wraps a geographic area as a drawable chart overlay that holds the charts it belongs to, picks
 * its display mode from embedded settings, and flattens each point ring of its shape into a
 * FlattenedArea the first time that list is read. OverlayView pairs an overlay with screen points
 * and turns its mode into stroke and fill brushes, so every mode read must give Normal, Selected
 * or Disabled, or the brush getters throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Zalvedor.Cvc;
using Zalvedor.Core.Geo;

namespace App
{
	public sealed class GeoOverlay : IOverlay, IEquatable<GeoOverlay>
	{
		CvcPoints cvcPoints;
		List<Chart> charts;
		bool staticChart = true;
		/// <summary>
		/// Built on first read of FlattenedAreas and kept after that, with one FlattenedArea for
		/// each point ring of the area's shape.
		/// </summary>
		Lazy<List<FlattenedArea>> flattenedAreas;

		public GeoOverlay(CvcPoints cvcArea, bool staticChart = true)
		{
			this.cvcPoints = cvcArea;
			this.staticChart = staticChart;
			charts = new List<Chart>();
			flattenedAreas = new Lazy<List<FlattenedArea>> (() => cvcArea.Shape.Points.Select(s => s.Points).
				Select(s => new FlattenedArea(new PixelShapePart(s))).ToList ());
		}

		/// <summary>
		/// Stores the caller's chart list itself, not a copy, in place of the empty list the
		/// chained constructor made, so later AddPart calls change the caller's list too.
		/// </summary>
		public GeoOverlay(CvcPoints cvcArea, List<Chart> charts): this(cvcArea, EmbeddedDataReader.ReadInt32(3504) != 0)
		{
			this.charts = charts;
		}

		public OverlayMode Mode
		{
			get
			{
				// A non-static chart takes its own stored mode; a static one takes one of two
				// stored modes, depending on whether it belongs to any chart yet.
				if (!staticChart) return (OverlayMode)EmbeddedDataReader.ReadInt32(3440);
				if(!charts.Any()) return (OverlayMode)EmbeddedDataReader.ReadInt32(3444);
				return (OverlayMode)EmbeddedDataReader.ReadInt32(3448);
			}
		}

		public void AddPart(Chart area)
		{
			// Contains uses Chart's equality, so adding the same chart twice leaves a single
			// entry.
			if (!charts.Contains(area))
				charts.Add(area);
		}

		public int Precision
		{
			get
			{
				// Reads one character of Name at a stored index, so a shorter name throws
				// IndexOutOfRangeException.
				var s = cvcPoints.Name[EmbeddedDataReader.ReadInt32(3452)];
				// Offsets 0 to 4 from the stored base character each map to their own stored
				// value, and any other offset, including a negative one, gets the default.
				switch(s - EmbeddedDataReader.ReadInt32(3456))
				{
					case 4:
						return EmbeddedDataReader.ReadInt32(3460);
					case 3:
						return EmbeddedDataReader.ReadInt32(3464);
					case 2:
						return EmbeddedDataReader.ReadInt32(3468);
					case 1:
						return EmbeddedDataReader.ReadInt32(3472);
					case 0:
						return EmbeddedDataReader.ReadInt32(3476);
					default:
						return EmbeddedDataReader.ReadInt32(3480);
				}
			}
		}

		public int Winding
		{
			get
			{
				// Compares a character of Name at a stored index with a stored value, and gives
				// one of two stored results.
				if(cvcPoints.Name[EmbeddedDataReader.ReadInt32(3484)] == EmbeddedDataReader.ReadInt32(3488)) return EmbeddedDataReader.ReadInt32(3492);
				return EmbeddedDataReader.ReadInt32(3496);
			}
		}

		public List<FlattenedArea> FlattenedAreas
		{
			get
			{
				return flattenedAreas.Value;
			}
		}

		public string Description
		{
			get
			{
				return string.Concat(cvcPoints.Name, StringTable.ReadString(25808), cvcPoints.Title);
			}
		}

		public CylRect BoundingBox
		{
			get
			{
				return cvcPoints.Shape.BoundingBox;
			}
		}

		public bool Equals(GeoOverlay other)
		{
			// Overlays match when their areas compare equal with ==, whatever charts or mode they
			// have.
			if(other != null)
			return cvcPoints == other.cvcPoints;

			return false;
		}

		public enum OverlayMode { Normal = 0, Selected = 1, Disabled = 2, None = Normal }
	}
    public sealed class FlattenedArea
    {
        public FlattenedArea(PixelShapePart geoArea)
        {
            GeoArea = geoArea;
            Part = geoArea;
            Flattened = new List<SPoint>();
            DisplayScale = EmbeddedDataReader.ReadInt32(3508);
        }

        public PixelShapePart GeoArea { get; set; }
        public List<SPoint> Flattened { get; set; }
        public int DisplayScale { get; set; }

        // The names the overlay drawing uses: the part as given, the part drawn (the flattened
        // points once rebuilt) and the detail level it was flattened at.
        public PixelShapePart Source => GeoArea;

        public PixelShapePart Part { get; private set; }

        public int DetailLevel
        {
            get => DisplayScale;
            set => DisplayScale = value;
        }

        public void Rebuild(List<SPoint> flattened)
        {
            Flattened = flattened;
            // Only Part and Flattened change, and GeoArea keeps the unflattened ring.
            Part = new PixelShapePart(flattened);
        }
    }

    public sealed class OverlayView
    {
		GeoOverlay overlay;

		public OverlayView(GeoOverlay cvcArea, List<Point> points)
		{
			overlay = cvcArea;
			Points = points;
		}

		//properties
		public GeoOverlay Overlay
		{
			get { return overlay; }
			private set { overlay = value; }
		}

		public string Description
		{
			get
			{
				return Overlay.Description;
			}
		}

		public GeoOverlay.OverlayMode Mode
		{
			get
			{
				return Overlay.Mode;
			}
		}

		public List<Point> Points { get; private set; }

		public System.Windows.Media.Brush StrokeBrush
		{
			get
			{
                // Mode is read again on each call, so the brush follows the overlay's current
                // chart membership.
                switch (Overlay.Mode)
                {
                    case GeoOverlay.OverlayMode.Disabled:
                        return ThemeBrushes.AccentBrush;
                    case GeoOverlay.OverlayMode.Normal:
                        return ThemeBrushes.HoverBrush;
                    case GeoOverlay.OverlayMode.Selected:
                        return ThemeBrushes.PressedBrush;
					default:
					// An embedded value outside the three named modes ends here.
					throw new ArgumentException();
                }
            }
		}

		public System.Windows.Media.Brush FillBrush
		{
			get
			{
                switch (Overlay.Mode)
                {
                    case GeoOverlay.OverlayMode.Disabled:
                        return ThemeBrushes.ErrorBrush;
                    case GeoOverlay.OverlayMode.Normal:
                        return ThemeBrushes.SelectedBrush;
                    case GeoOverlay.OverlayMode.Selected:
                        return ThemeBrushes.IdleBrush;
					default:
					throw new ArgumentException();
                }
            }
		}
	}
}
