/*
 * Creates a PolylineShape for the given host and position, so factory-driven code can produce
 * polylines.
 */
namespace App.Core
{
    using Zalvedor.Core.Geo;

    public sealed class PolylineShapeFactory : ShapeFactoryBase
    {
        public override ShapeBase CreateShape(ShapeHost host, SPoint position)
        {
            return new PolylineShape(host, position);
        }
    }
}
