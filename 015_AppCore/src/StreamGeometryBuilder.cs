/*
 * Converts point sequences into WPF StreamGeometry objects, one figure per geometry. The GeoShape
 * overload makes one geometry per part and skips parts shorter than a stored minimum, while the
 * WpfPoint overload makes a single geometry from all the vertices. In both, one point starts the
 * figure and the rest go to a single PolyLineTo, with the fill, close, stroke and smooth-join
 * flags read from embedded data.
 */
namespace App.Core
{
    using System.Collections.Generic;

    using System.Linq;




    using System.Windows.Controls;

    using System.Windows.Media;


    using System.Windows;

    using Zalvedor.Core.Geo;

    using Zalvedor.Core.Geo.GeoPix;

    internal static class StreamGeometryBuilder
    {
        public static List<StreamGeometry> ToGeometries(GeoShape shape)
        {
            var result = new List<StreamGeometry>();

            foreach(var part in shape.Parts)
            {
                // Parts with fewer points than the stored minimum produce no geometry, so the
                // result can hold fewer entries than there are parts.
                if (part.Count < EmbeddedData.ReadInt32(160))
                    continue;

                var streamGeometry = new StreamGeometry();

                // The capacity is set to the part's count up front so the collection does not grow
                // while it is filled.
                var pointCollection = new PointCollection(part.Count);

                // The start index and the skip count below both come from embedded data, so they
                // decide which points start and continue the figure.
                var startPoint = part[EmbeddedData.ReadInt32(164)];

                var start = new Point(startPoint._x, startPoint._y);

                foreach (var p in part.Skip(EmbeddedData.ReadInt32(168)))
                    pointCollection.Add(new Point(p._x, p._y));

                // Disposing the context commits the figure into the geometry.
                using (var streamGeometryContext = streamGeometry.Open())
                {
                    streamGeometryContext.BeginFigure(start, EmbeddedData.ReadInt32(172) != 0, EmbeddedData.ReadInt32(176) != 0);
                    streamGeometryContext.PolyLineTo(pointCollection, EmbeddedData.ReadInt32(180) != 0, EmbeddedData.ReadInt32(184) != 0);
                }

                result.Add(streamGeometry);
            }

            return result;
        }

        public static List<StreamGeometry> ToGeometries(IEnumerable<WpfPoint> vertices)
        {
            var result = new List<StreamGeometry>();
            var streamGeometry = new StreamGeometry();

            var pointCollection = new PointCollection();

            // An empty sequence makes First() throw InvalidOperationException.
            var point = vertices.First();
            var start = new Point(point.X, point.Y);

            foreach (var p in vertices.Skip(EmbeddedData.ReadInt32(188)))
                pointCollection.Add(new Point(p.X, p.Y));

            using (var streamGeometryContext = streamGeometry.Open())
            {
                streamGeometryContext.BeginFigure(start, EmbeddedData.ReadInt32(192) != 0, EmbeddedData.ReadInt32(196) != 0);
                streamGeometryContext.PolyLineTo(pointCollection, EmbeddedData.ReadInt32(200) != 0, EmbeddedData.ReadInt32(204) != 0);
            }

            // This overload always returns a list holding exactly one geometry.
            result.Add(streamGeometry);
            return result;
        }

        /// <summary>
        /// Freeze throws on a Freezable that cannot be frozen, so CanFreeze is checked first.
        /// </summary>
        static void FreezeIfPossible(Freezable freezable)
        {
            if (freezable.CanFreeze)
                freezable.Freeze();
        }
    }
}
