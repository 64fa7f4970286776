/*
 * Turns the shape's vertices into a transformed point array and builds stream geometry for one
 * path segment of that array. Transform must run before CreateGeometries, because Transform is
 * what fills the points field that the geometry reads.
 */
namespace App.Core
{
    using Zalvedor.Core.Geo;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using PathSegment = global::PathSegment;

    public sealed class PolylineShape : ShapeBase
    {
        /// <summary>
        /// Vertex positions as of the last Transform. The field is null until Transform has been
        /// called.
        /// </summary>
        private Point[] points;

        public PolylineShape(ShapeHost host, SPoint position) : base(host, position)
        {
        }

        public IEnumerable<StreamGeometry> CreateGeometries(int index)
        {
            PathSegment segment = SegmentAt.Get(this.Segments, index);
            List<StreamGeometry> list = GeometryListFactory.Create();
            StreamGeometry geometry = GeometryFactory.Create();
            // The figure starts at the point at the segment's start index in the shared array.
            Point startPoint = this.points[SegmentStart.Get(segment)];
            StreamGeometryContext context = GeometryOpener.Open(geometry);
            try
            {
                FigureStarter.Begin(context, startPoint, EmbeddedData.ReadInt32(668) != 0, EmbeddedData.ReadInt32(672) != 0);
                PolyLineWriter.PolyLineTo(context, this.GetSegmentPoints(segment), EmbeddedData.ReadInt32(676) != 0, EmbeddedData.ReadInt32(680) != 0);
            }
            finally
            {
                if (context != null)
                {
                    // The context is disposed in finally, so the geometry is closed even if
                    // writing fails. Only after that is the geometry added to the returned
                    // single-item list.
                    ContextDisposal.Dispose(context);
                }
            }
            GeometryListAdder.Add(list, geometry);
            return list;
        }

        private Point[] GetSegmentPoints(PathSegment segment)
        {
            // The result holds SegmentCount points, copied from the shared array starting at the
            // segment's start index.
            Point[] result = PointArrayFactory.CreatePointArray(SegmentCount.Get(segment));
            PointArrayCopier.Copy(this.points, SegmentStart.Get(segment), result, EmbeddedData.ReadInt32(684), SegmentCount.Get(segment));
            return result;
        }

        internal void Transform(Matrix matrix)
        {
            List<Vertex> vertices = this.Vertices;
            // The array is rebuilt from Vertices on every call, so successive matrices replace
            // each other rather than accumulate.
            this.points = vertices.Select(vertex => new Point(VertexX.Get(ref vertex), VertexY.Get(ref vertex))).ToArray();
            PointsTransformer.Transform(ref matrix, this.points);
        }
    }
}
