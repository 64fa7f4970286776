/*
 * Captures a geographic location together with its screen point, its pixel position under a given
 * transform, and whether that conversion succeeded. Everything is computed once in the
 * constructor. The location and screen point have internal setters, and the pixel position cannot
 * change afterwards.
 */
namespace Geodesy
{
    using Zalvedor.Core;
    using Zalvedor.Core.Geo;
    using Zalvedor.Core.Geo.GeoPix;

    internal sealed class PixelLocator
    {
        private readonly PixelPointF pixelPosition;

        private SPoint screenPoint;

        private GeoPoint geoLocation;

        private bool inExtent;

        internal PixelLocator(GeoPoint location, IGeoPixelTransform transform)
        {
            LocatorGeoLocationSetter.Set(this, location);
            LocatorScreenPointSetter.Set(this, new SPoint(location));
            PixelLocator locator = this;
            IGeoPixelTransform converter = transform;
            SPoint point = LocatorScreenPoint.Read(this);
            // The transform is cast to IPixelConverter, which throws InvalidCastException if it
            // doesn't implement that interface. TryToPixel's result becomes bInExtent, and its out
            // value fills the readonly pixel position.
            LocatorInExtentSetter.Set(locator, ((IPixelConverter) converter).TryToPixel(out pixelPosition, ref point));
        }

        public SPoint ScreenPoint
        {
            get
            {
                return screenPoint;
            }

            internal set
            {
                screenPoint = value;
            }
        }

        public GeoPoint GeoLocation
        {
            get
            {
                return geoLocation;
            }

            internal set
            {
                geoLocation = value;
            }
        }

        public bool bInExtent
        {
            get
            {
                return inExtent;
            }

            internal set
            {
                inExtent = value;
            }
        }

        public PixelPointF PixelPosition
        {
            get
            {
                return pixelPosition;
            }
        }
    }
}
