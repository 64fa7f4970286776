using Zalvedor.Core.Geo;

namespace AutoUpdater
{
    /// <summary>
    /// A polygon of a <see cref="Feature"/>, known by its bounding rectangle.
    /// </summary>
    public sealed class Polygon
    {
        private Polygon(CylRect bounds)
        {
            this.Bounds = bounds;
        }

        public CylRect Bounds { get; }

        /// <summary>
        /// The polygon whose outline is the rectangle.
        /// </summary>
        public static Polygon CreatePolygon(CylRect rectangle)
        {
            return new Polygon(rectangle);
        }
    }
}
