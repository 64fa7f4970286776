/*
 * Declares an obsolete contract, extending IPixelConverter, for a view's geographic bounds,
 * origin, heading, zoom, tilt and pixel viewport, with methods relating pixel and cylindrical
 * rectangles.
 */
using System;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{
    [Obsolete("Don't use this in new code")]
	public interface IGeoPixelTransform : IPixelConverter
	{
		#region instance Properties

		CylRect OuterBounds { get; }

		CylRect InnerBounds { get; }

		GeoPoint Origin { get; }

		Bearing Heading { get; }

		int ZoomLevel { get; }

		/// <summary>
		/// Radius, PixelDimensions and Tilt are the only settable properties here.
		/// </summary>
		Distance Radius { get; set; }

		Distance Spacing { get; }

		CylRect ViewBounds { get; }

		PixelRect PixelViewport { get; }

		/// <summary>
		/// Size of the display in pixels
		/// </summary>
		PixelSize PixelDimensions { get; set; }

		int Tilt { get; set; }

		#endregion

		#region public methods

		/// <summary>
		/// Get CylindricalFrame for given pixel frames
		/// </summary>
		CylRect MergeRects(PixelRect first, PixelRect second);

		bool CanFit(PixelSize sz, bool zoomUp);

		/// <summary>
		/// MapPoint, MapBearing and MapLevel return nothing, so any result must come through the
		/// PixelPoint argument or the implementation's state.
		/// </summary>
		void MapPoint(GeoPoint gp, PixelPoint pt);

		void MapBearing(Bearing bearing, PixelPoint pt);

		void MapLevel(int level, PixelPoint pt);

		void SetBounds(CylRect fr);

		bool Contains(CylRect fr);

		#endregion
	}
}
