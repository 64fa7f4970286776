/*
 * Converts geographic points to floating pixel positions and back, and turns grid cells into
 * clipped path output. The forward conversion subtracts a reference longitude and latitude,
 * applies the 2x2 matrix fields and adds pixelOrigin. The Try methods accept a result only when it
 * lies inside bounds2, pixelBounds and validPixelRect. The constructor and the Radius, Tilt and
 * PixelDimensions setters each call UpdateBounds after storing their value, and SetBounds works
 * through PixelViewport, MapLevel and MapPoint. Projection therefore reads whatever shared state
 * the last of these calls left behind.
 */
using System.Collections.Generic;

using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;


namespace Geodesy
{
	/// <summary>
	/// Transforms pixel coordinates to/from lat/lon world coordinates
	/// and clips grid cells to the visible pixel area.
	/// </summary>
	internal sealed partial class ContourTracer : IGeoPixelTransform, IPixelConverter, IPixelConverter2<SPoint>
	{
		private readonly ProcessingStage tileLevel ;
		private readonly IGeoConverter baseProjection ;
		private readonly CylRect cylBounds ;
		private ClipFlags horizontalWrap ;
		private ClipFlags endSide ;
		private ClipFlags clipMode ;
		private SPoint origin ;
		private int minTileX ;
		private int maxTileX ;
		private int minTileY ;
		private int maxTileY ;
		private int minZoom ;
		private int maxZoom ;
		private Bearing heading ;
		private Distance distance ;
		private bool isLocked ;
		/// <summary>
		/// A second pixel rectangle that a truncated pixel must also fall inside, after
		/// pixelBounds, for TryToPixel and TryFromPixel to take their inside branch.
		/// </summary>
		private PixelRect validPixelRect ;
		/// <summary>
		/// World rectangle tested first by both Try methods; a point outside it never reaches the
		/// pixel rectangle checks.
		/// </summary>
		private CylRect bounds2 ;
		/// <summary>
		/// Coefficients of the 2x2 step in ProjectPoint: x gets matrixA*dx + matrixB*dy and y gets
		/// matrixC*dx + matrixD*dy, before pixelOrigin is added.
		/// </summary>
		private double matrixA ;
		private double matrixB ;
		private double matrixC ;
		private double matrixD ;
		private int zoom ;
		private double cosLat ;
		private double northX ;
		private double cosLon ;
		private double northY ;
		private double baseLatitude ;
		private double baseLongitude ;
		private double angleScale ;
		private int scale ;
		private PixelSizeF pixelSize ;
		private PixelSize viewSize ;
		private PixelRect pixelBounds ;
		/// <summary>
		/// Pixel offset added after the matrix step; the PixelDimensions setter recomputes it from
		/// each new view size.
		/// </summary>
		private PixelPoint pixelOrigin ;

		/// <summary>
		/// Create a new instance of <see cref="ContourTracer"/>.
		/// </summary>
		/// <param name="projection">Projection used for the world coordinates.</param>
		/// <param name="bounds">Initial world extent.</param>
		internal ContourTracer( IGeoConverter projection, CylRect bounds )
		{
			baseProjection = projection ;
			distance = DistanceFromMeters.Create( NumericConstants.ReadDouble( 9308 ) ) ;
			CylRect initialBounds ;
			// cylBounds keeps the caller's rectangle only when CylRectEmpty reports it as not
			// empty; otherwise the whole-world rectangle is stored.
			if( !CylRectEmpty.Test( ref bounds ) )
			{
				initialBounds = bounds ;
			}
			else
			{
				initialBounds = WholeWorldRect.Get() ;
			}
			cylBounds = initialBounds ;
			tileLevel = (ProcessingStage)NumericConstants.ReadInt32( 9316 ) ;
			scale = NumericConstants.ReadInt32( 9320 ) ;
			origin = new SPoint( NumericConstants.ReadDouble( 9324 ), NumericConstants.ReadDouble( 9332 ), (AngleUnits)NumericConstants.ReadInt32( 9340 ) ) ;
			baseLatitude = NumericConstants.ReadDouble( 9344 ) ;
			baseLongitude = NumericConstants.ReadDouble( 9352 ) ;
			angleScale = NumericConstants.ReadDouble( 9360 ) ;
			pixelOrigin = new PixelPoint( NumericConstants.ReadInt32( 9368 ), NumericConstants.ReadInt32( 9372 ) ) ;
			viewSize = new PixelSize( NumericConstants.ReadInt32( 9376 ), NumericConstants.ReadInt32( 9380 ) ) ;
			zoom = NumericConstants.ReadInt32( 9384 ) ;
			validPixelRect = new PixelRect( NumericConstants.ReadInt32( 9388 ), NumericConstants.ReadInt32( 9392 ), NumericConstants.ReadInt32( 9396 ), NumericConstants.ReadInt32( 9400 ) ) ;
			heading = BearingFromDegrees.Create( NumericConstants.ReadDouble( 9404 ) ) ;
			// UpdateBounds runs only after every field above has been assigned.
			UpdateBounds() ;
		}

		public Distance Radius
		{
			get
			{
				return distance ;
			}
			set
			{
				// Each setter stores its value first and then calls UpdateBounds, so the new value
				// is in place before that call.
				distance = value ;
				UpdateBounds() ;
			}
		}

		public int Tilt
		{
			get
			{
				return zoom ;
			}
			set
			{
				zoom = value ;
				UpdateBounds() ;
			}
		}

		public PixelSize PixelDimensions
		{
			get
			{
				return viewSize ;
			}
			set
			{
				viewSize = value ;
				// Integer division truncates, so the origin stays a whole pixel whatever the width
				// and height.
				pixelOrigin = new PixelPoint
				(
					( viewSize._width + NumericConstants.ReadInt32( 7712 ) ) / NumericConstants.ReadInt32( 7716 ),
					( viewSize._height + NumericConstants.ReadInt32( 7720 ) ) / NumericConstants.ReadInt32( 7724 )
				) ;
				UpdateBounds() ;
			}
		}

		/// <summary>
		/// Fits zoom level and center so that the given extent fills the view.
		/// </summary>
		public void SetBounds( CylRect bounds )
		{
			// The span and the midpoint both come from the wrapped north and south degree values;
			// AbsoluteValue keeps the span non-negative whichever wrapped value is larger.
			double lonSpan = AbsoluteValue.Of( baseProjection.WrapValue( CylRectNorthDegrees.Get( ref bounds ) ) - baseProjection.WrapValue( CylRectSouthDegrees.Get( ref bounds ) ) ) ;
			double midValue = ( baseProjection.WrapValue( CylRectNorthDegrees.Get( ref bounds ) ) + baseProjection.WrapValue( CylRectSouthDegrees.Get( ref bounds ) ) ) / NumericConstants.ReadDouble( 7728 ) ;
			// midValue goes through ComputeMercatorY, and that result, not midValue, becomes the
			// first coordinate of the center passed to MapPoint.
			double centerY = baseProjection.ComputeMercatorY( midValue ) ;
			double spanX = lonSpan * NumericConstants.ReadDouble( 7736 ) * NumericConstants.ReadDouble( 7744 ) ;
			PixelRect viewport = PixelViewport ;
			double viewWidth = PixelRectWidth.Get( ref viewport ) ;
			Distance radius = Radius ;
			// A larger extent, a narrower view or a smaller radius raises scaleX.
			double scaleX = spanX / ( viewWidth * DistanceMeters.Get( ref radius ) ) ;
			Angle latSpan = CylRectVerticalAngle.Get( ref bounds ) ;
			double spanY = AngleDegrees.Get( ref latSpan ) * NumericConstants.ReadDouble( 7752 ) * NumericConstants.ReadDouble( 7760 ) ;
			viewport = PixelViewport ;
			double viewHeight = PixelRectHeight.Get( ref viewport ) ;
			radius = Radius ;
			double scaleY = spanY / ( viewHeight * DistanceMeters.Get( ref radius ) ) ;
			// The smaller scale is kept and the cast truncates toward zero: scaleX 7.8 and scaleY
			// 5.3 give level 5.
			int level = (int)DoubleMinMax.Min( scaleX, scaleY ) ;
			int roundedLevel = ZoomLevels.Round( level, (ZoomLevels.Rounding)NumericConstants.ReadInt32( 7768 ) ) ;
			// When the first rounding lands below level times a constant factor, the rounded value
			// is rounded again with a second mode.
			if( roundedLevel < NumericConstants.ReadDouble( 7772 ) * level )
			{
				roundedLevel = ZoomLevels.Round( roundedLevel, (ZoomLevels.Rounding)NumericConstants.ReadInt32( 7780 ) ) ;
			}
			// The level is applied before the center, and both calls pass a default pixel point.
			MapLevel( roundedLevel, DefaultPixelPoint.Create() ) ;
			SPoint center = CylRectCenter.Get( ref bounds ) ;
			MapPoint( GeoPointFromNumbers.Create( centerY, SPointLongitudeDegrees.Get( ref center ), (AngleUnits)NumericConstants.ReadInt32( 7784 ) ), DefaultPixelPoint.Create() ) ;
			CylRectCovers.Test( ref bounds2, ref bounds ) ;
		}

		private void ProjectPoint( out PixelPointF pixel, in SPoint point )
		{
			SPoint source = point ;
			// Longitude goes through ComputeTileIndex with the origin longitude before that origin
			// is subtracted. Latitude is wrapped, offset from baseLatitude and scaled by
			// UnitsPerDegree. With matrixA and matrixD at 1, matrixB and matrixC at 0, dx 10, dy
			// -4 and pixelOrigin (400, 300), the pixel is (410, 296).
			double dx = ComputeTileIndex( SPointLongitude.Get( ref source ), SPointLongitude.Get( ref origin ) ) - SPointLongitude.Get( ref origin ) ;
			double dy = ( WrapValue( SPointLatitudeDegrees.Get( ref source ) ) - baseLatitude ) * UnitsPerDegree.Get() ;
			pixel = new PixelPointF
			(
				(float)( matrixA * dx + matrixB * dy + pixelOrigin._x ),
				(float)( matrixC * dx + matrixD * dy + pixelOrigin._y )
			) ;
		}

		private PixelPointF ProjectPoint( in ProjectedPoint2 projected )
		{
			// This is the same transform as the SPoint overload, except that dx uses the offset
			// already held by the projected point instead of calling ComputeTileIndex.
			double dx = projected.GetOffset() - SPointLongitude.Get( ref origin ) ;
			double dy ;
			SPoint point = projected.GetPoint() ;
			dy = ( WrapValue( SPointLatitudeDegrees.Get( ref point ) ) - baseLatitude ) * UnitsPerDegree.Get() ;
			return new PixelPointF
			(
				(float)( matrixA * dx + matrixB * dy + pixelOrigin._x ),
				(float)( matrixC * dx + matrixD * dy + pixelOrigin._y )
			) ;
		}

		public bool TryToPixel( out PixelPointF pixel, in GeoPoint geoPoint )
		{
			SPoint point = new SPoint( geoPoint ) ;
			return TryToPixel( out pixel, in point ) ;
		}

		public bool TryToPixel( out PixelPointF pixel, in SPoint point )
		{
			// pixel is filled before any test, so callers get a projected position even when the
			// point is reported as outside.
			ProjectPoint( out pixel, in point ) ;
			PixelPoint pixelPoint = default( PixelPoint ) ;
			if( CylRectContains.Test( ref bounds2, point ) )
			{
				// The cast to int truncates toward zero, so x = -0.5 is tested as column 0.
				PixelPointFromXY.Assign( ref pixelPoint, (int)pixel._x, (int)pixel._y ) ;
				if( PixelRectContains.Test( ref pixelBounds, pixelPoint ) )
				{
					if( PixelRectContains.Test( ref validPixelRect, pixelPoint ) )
					{
						return NumericConstants.ReadInt32( 7788 ) != 0 ;
					}
				}
			}
			return NumericConstants.ReadInt32( 7792 ) != 0 ;
		}

		public PixelPointF ToPixel( in SPoint point )
		{
			PixelPointF pixel ;
			// Unlike TryToPixel, no rectangle is checked here.
			ProjectPoint( out pixel, in point ) ;
			return pixel ;
		}

		public bool TryFromPixel( out SPoint point, in PixelPointF pixel )
		{
			// Both values start from constants and are then adjusted through ref by
			// ConvertPixelToTile.
			long tileX = NumericConstants.ReadInt32( 7796 ) ;
			long tileY = NumericConstants.ReadInt32( 7800 ) ;
			ConvertPixelToTile( ref tileX, ref tileY, in pixel ) ;
			// One shift by a circumference brings tileY back only when it overshoots by less than
			// one circumference. A larger overshoot still fails the next test and is handled by
			// the loops.
			if( tileY > HalfCircumferenceUnits.Get() )
			{
				tileY -= CircumferenceUnits.Get() ;
			}
			else if( tileY < -HalfCircumferenceUnits.Get() )
			{
				tileY += CircumferenceUnits.Get() ;
			}
			// tileX is bounded by MaxLatitudeUnits and clamped, while tileY is wrapped by whole
			// circumferences. This branch returns without testing any rectangle.
			if( tileX < -MaxLatitudeUnits.Get() || tileX > MaxLatitudeUnits.Get() || ( tileY < -HalfCircumferenceUnits.Get() || tileY > HalfCircumferenceUnits.Get() ) )
			{
				tileX = LongRangeClamp.Of( tileX, -MaxLatitudeUnits.Get(), MaxLatitudeUnits.Get() ) ;
				while( tileY > HalfCircumferenceUnits.Get() )
				{
					tileY -= CircumferenceUnits.Get() ;
				}
				while( tileY < -HalfCircumferenceUnits.Get() )
				{
					tileY += CircumferenceUnits.Get() ;
				}
				point = new SPoint( (int)tileX, (int)tileY ) ;
				return NumericConstants.ReadInt32( 7804 ) != 0 ;
			}
			point = new SPoint( (int)tileX, (int)tileY ) ;
			PixelPoint pixelPoint = default( PixelPoint ) ;
			// From here the same three containment tests as TryToPixel apply, using the rebuilt
			// point and the truncated input pixel.
			if( CylRectContains.Test( ref bounds2, point ) )
			{
				PixelPointFromXY.Assign( ref pixelPoint, (int)pixel._x, (int)pixel._y ) ;
				if( PixelRectContains.Test( ref pixelBounds, pixelPoint ) )
				{
					// Inside pixelBounds, the validPixelRect test alone decides the result.
					return ( PixelRectContains.Test( ref validPixelRect, pixelPoint ) ? 1 : 0 ) == NumericConstants.ReadInt32( 7808 ) ;
				}
				return NumericConstants.ReadInt32( 7812 ) != 0 ;
			}
			return NumericConstants.ReadInt32( 7816 ) != 0 ;
		}

		public bool TryLoadItems( out IPathWriter output, IEnumerable<GeoCell> cells )
		{
			output = default( IPathWriter ) ;
			PathWriterResetter.Reset( ref output ) ;
			// An empty sequence adds nothing, but the writer is still trimmed and tested.
			foreach( GeoCell cell in cells )
			{
				AddItem( ref output, cell ) ;
			}
			// A last line too short to draw is dropped before the writer is tested for points.
			output.TrimLastSegment() ;
			return ( !output.HasSinglePoint ? 1 : 0 ) == NumericConstants.ReadInt32( 7820 ) ;
		}

		public bool TryLoadItems( out IPathWriter output, GeoCell cell )
		{
			output = default( IPathWriter ) ;
			PathWriterResetter.Reset( ref output ) ;
			AddItem( ref output, cell ) ;
			// These are the same steps as the sequence overload, for one cell.
			output.TrimLastSegment() ;
			return ( !output.HasSinglePoint ? 1 : 0 ) == NumericConstants.ReadInt32( 7824 ) ;
		}

		private void AddItem( ref IPathWriter output, GeoCell cell )
		{
			// Only cells reporting HasValidEnds get edges clipped. Any other cell adds nothing to the
			// output.
			if( cell.HasValidEnds )
			{
				// Both locators are built from this tracer together with one end point of the
				// cell.
				PixelLocator minLocator = new PixelLocator( cell.MinPoint, this ) ;
				PixelLocator maxLocator = new PixelLocator( cell.MaxPoint, this ) ;
				// The clipping rectangle is clipMode.Bounds converted to float.
				RectLineClipper clipper = new RectLineClipper( cell, new PixelRectF( clipMode.Bounds ) ) ;
				int depth = cell.Depth ;
				// Depth selects one of three constant pairs passed to ClipEdge: depth 0 is checked
				// first, then the depth read from the constant table, and every other depth falls
				// through to the last pair.
				if( depth == 0 )
				{
					ClipEdge( ref output, clipper, minLocator, maxLocator, NumericConstants.ReadDouble( 7832 ), NumericConstants.ReadInt32( 7840 ) ) ;
				}
				else if( depth == NumericConstants.ReadInt32( 7828 ) )
				{
					ClipEdge( ref output, clipper, minLocator, maxLocator, NumericConstants.ReadDouble( 7844 ), NumericConstants.ReadInt32( 7852 ) ) ;
				}
				else
				{
					ClipEdge( ref output, clipper, minLocator, maxLocator, NumericConstants.ReadDouble( 7856 ), NumericConstants.ReadInt32( 7864 ) ) ;
				}
			}
		}
	}
}
