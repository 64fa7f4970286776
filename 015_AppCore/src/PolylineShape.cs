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
        private Point[] points;

        public PolylineShape(ShapeHost host, SPoint position) : base(host, position)
        {
        }

        /// <summary>
        /// Builds one frozen-free stream geometry for the segment at the given index, starting at
        /// that segment's first point.
        /// </summary>
        public IEnumerable<StreamGeometry> CreateGeometries(int index)
        {
            PathSegment segment = ToolbarHolder.Invoke(this.Segments, index);
            List<StreamGeometry> list = SizeHolder.Call();
            StreamGeometry geometry = ActionHolder.Call();
            // Transform must run first, since it fills the point array read here.
            Point startPoint = this.points[ExtensionHolder.Invoke(segment)];
            StreamGeometryContext context = StoryboardHolder.Invoke(geometry);
            // The context has to be closed before the geometry is used, even when drawing throws.
            try
            {
                FilterHolder.Invoke(context, startPoint, EmbeddedData.ReadInt32(668) != 0, EmbeddedData.ReadInt32(672) != 0);
                GaugeHolder.Invoke(context, this.GetSegmentPoints(segment), EmbeddedData.ReadInt32(676) != 0, EmbeddedData.ReadInt32(680) != 0);
            }
            finally
            {
                if (context != null)
                {
                    SingletonHolder482.Invoke(context);
                }
            }
            SummaryHolder.Invoke(list, geometry);
            return list;
        }

        /// <summary>
        /// Copies only this segment's run of points out of the shared array.
        /// </summary>
        private Point[] GetSegmentPoints(PathSegment segment)
        {
            Point[] result = PointArrayFactory.CreatePointArray(SingletonHolder392.Invoke(segment));
            SingletonHolder462.Call(this.points, ExtensionHolder.Invoke(segment), result, EmbeddedData.ReadInt32(684), SingletonHolder392.Invoke(segment));
            return result;
        }

        /// <summary>
        /// Rebuilds the points from the current vertices every time, then applies the matrix to
        /// them in place.
        /// </summary>
        internal void Transform(Matrix matrix)
        {
            List<Vertex> vertices = this.Vertices;
            this.points = vertices.Select(vertex => new Point(SingletonHolder48.Call(ref vertex), (double)SingletonHolder71.Call(ref vertex))).ToArray();
            CredentialHolder.Call(ref matrix, this.points);
        }
    }
}
