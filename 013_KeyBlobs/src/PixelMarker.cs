/*
 * Describes a marker at a pixel point with a size, a category handed to MarkerBase, and an
 * optional hover category read through helper readers.
 */
using System;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Zalvedor.Draw
{
	public sealed class PixelMarker : MarkerBase
    {
        private Zalvedor.Core.Geo.GeoPix.PixelPointF _point;
        private double _size;
        private System.Nullable<MarkerCategory> _hoverCategory;

        /// <summary>
        /// This constructor leaves the hover category unset, so HasHoverCategory is false.
        /// </summary>
        public PixelMarker(Zalvedor.Core.Geo.GeoPix.PixelPointF p, MarkerCategory plane, double size)
            : base(plane)
		{
            _point = p;
			_size = size;
		}

        public PixelMarker(Zalvedor.Core.Geo.GeoPix.PixelPointF p, MarkerCategory plane, System.Nullable<MarkerCategory> hoverPlane, double size)
            : base(plane)
		{
            _point = p;
			_size = size;
			this._hoverCategory = hoverPlane;
		}

        /// <summary>
        /// The setter always stores a value, so after any assignment HasHoverCategory is true.
        /// </summary>
        public MarkerCategory HoverCategory { get { return NullableValueReader.Get(ref _hoverCategory); } set { _hoverCategory = new System.Nullable<MarkerCategory>(value); } }

        public Zalvedor.Core.Geo.GeoPix.PixelPointF GetPoint() { return _point; }

		public double Size { get { return _size; } }

        public bool HasHoverCategory { get { return NullableHasValueReader.Get(ref _hoverCategory); } }
    }
}
