using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace App
{
    internal sealed class PixelPathRenderer
    {
        /// <summary>
        /// Draws a feature's shape. Two shape kinds are stroked as outlines, but only when the
        /// scale is above a threshold. Every other case, including those two kinds at or below it,
        /// is drawn as a filled area.
        /// </summary>
        public static void Render(Feature feature, RenderOptions options, DrawingContext context)
        {
            var shape = feature.Shape;
            if ((int) shape.Kind == EmbeddedDataReader.ReadInt32(3596) ||
                (int) shape.Kind == EmbeddedDataReader.ReadInt32(3600))
            {
                if (options.Scale > EmbeddedDataReader.ReadInt32(3604))
                {
                    RenderOutlines(options, context, shape);
                    return;
                }
            }
            RenderArea(options, context, shape);
        }

        /// <summary>
        /// Merges every pixel path of every part into one geometry, then fills and draws it in a
        /// single call. If no path converts, the combined geometry stays empty and the draw call
        /// still runs.
        /// </summary>
        static void RenderArea(RenderOptions options, DrawingContext context, FeatureShape shape)
        {
            var combined = new PathGeometry();
            SolidColorBrush fillBrush;
            Pen fillPen;

            foreach (var part in shape.PixelParts)
            {
                foreach (var path in GetPixelPaths(part, options).ToList())
                {
                    var datapoints = path.ToList();
                    // BeginFigure indexes into the list, so empty paths must be skipped here.
                    if (datapoints.Any())
                    {
                        var geometry = new StreamGeometry();
                        using (var context2 = geometry.Open())
                        {
                            context2.BeginFigure(datapoints[EmbeddedDataReader.ReadInt32(3608)],
                                EmbeddedDataReader.ReadInt32(3612) != 0, EmbeddedDataReader.ReadInt32(3616) != 0);
                            context2.PolyLineTo(datapoints, EmbeddedDataReader.ReadInt32(3620) != 0,
                                EmbeddedDataReader.ReadInt32(3624) != 0);
                        }

                        Freeze(geometry);
                        // Each path is combined into the running result. The work grows with the
                        // number of paths, because every step recombines the whole accumulated
                        // outline.
                        combined = System.Windows.Media.Geometry.Combine(combined, geometry,
                            (GeometryCombineMode) EmbeddedDataReader.ReadInt32(3628), null);
                    }
                }
            }

            // Only the alpha value depends on the shape kind; the colour channels are the same for
            // every kind.
            fillBrush = new SolidColorBrush(Color.FromArgb(
                (byte) ((int) shape.Kind == EmbeddedDataReader.ReadInt32(3632)
                    ? EmbeddedDataReader.ReadInt32(3640)
                    : EmbeddedDataReader.ReadInt32(3636)),
                (byte) EmbeddedDataReader.ReadInt32(3644),
                (byte) EmbeddedDataReader.ReadInt32(3648),
                (byte) EmbeddedDataReader.ReadInt32(3652)));
            fillPen = new Pen(Brushes.Transparent, EmbeddedDataReader.ReadDouble(3656));
            Freeze(fillBrush);
            Freeze(fillPen);
            context.DrawGeometry(fillBrush, fillPen, combined);
        }

        /// <summary>
        /// Strokes each segment's precise paths separately with one shared pen, so overlapping
        /// segments are not merged.
        /// </summary>
        static void RenderOutlines(RenderOptions options, DrawingContext context, FeatureShape shape)
        {
            var segments = shape.Segments;
            var backPen = new Pen(new SolidColorBrush(Color.FromArgb(
                    (byte) EmbeddedDataReader.ReadInt32(3664),
                    (byte) EmbeddedDataReader.ReadInt32(3668),
                    (byte) EmbeddedDataReader.ReadInt32(3672),
                    (byte) EmbeddedDataReader.ReadInt32(3676))),
                EmbeddedDataReader.ReadDouble(3680));
            backPen.StartLineCap = (PenLineCap) EmbeddedDataReader.ReadInt32(3688);
            backPen.EndLineCap = (PenLineCap) EmbeddedDataReader.ReadInt32(3692);
            Freeze(backPen);

            foreach (var segment in segments)
            {
                foreach (var path in GetPrecisePaths(segment, options))
                {
                    var datapoints = path.ToList();
                    if (datapoints.Any())
                    {
                        var geometry = new StreamGeometry();
                        using (var context2 = geometry.Open())
                        {
                            context2.BeginFigure(datapoints[EmbeddedDataReader.ReadInt32(3696)],
                                EmbeddedDataReader.ReadInt32(3700) != 0, EmbeddedDataReader.ReadInt32(3704) != 0);
                            context2.PolyLineTo(datapoints, EmbeddedDataReader.ReadInt32(3708) != 0,
                                EmbeddedDataReader.ReadInt32(3712) != 0);
                        }

                        Freeze(geometry);
                        context.DrawGeometry(null, backPen, geometry);
                    }
                }
            }
        }

        /// <summary>
        /// Freeze throws when CanFreeze is false, so the check lets unfreezable objects pass
        /// through unchanged.
        /// </summary>
        static void Freeze(Freezable freezable)
        {
            if (freezable.CanFreeze)
            {
                freezable.Freeze();
            }
        }

        /// <summary>
        /// Returns an empty list for any other shape kind. Parts whose location cannot be converted
        /// to a pixel get no marker.
        /// </summary>
        public static IEnumerable<Region> CreateMarkers(Feature feature, RenderOptions options)
        {
            var list = new List<Region>();
            var shape = feature.Shape;
            if ((int) shape.Kind != EmbeddedDataReader.ReadInt32(3716))
                return list;

            IEnumerable<ShapePart> parts = shape.Parts;
            double size = EmbeddedDataReader.ReadDouble(3720);
            double half = size / EmbeddedDataReader.ReadDouble(3728);
            // One pixel value is reused for every part and overwritten by each conversion.
            PixelPointF pixel = default(PixelPointF);
            foreach (var part in parts)
            {
                GeoPoint location = part.Location;
                if (options.TryGetPixelPoint(ref pixel, ref location))
                {
                    var point = new Point { X = pixel._x, Y = pixel._y };
                    var region = new Region
                    {
                        Label = part.Label,
                        Bounds = new Rect
                        {
                            X = point.X - half,
                            Y = point.Y - half,
                            Width = size,
                            Height = size
                        }
                    };
                    list.Add(region);
                }
            }
            return list;
        }

        /// <summary>
        /// Lazy iterator: the conversion runs on first enumeration, and a failed conversion yields
        /// no paths.
        /// </summary>
        static IEnumerable<IEnumerable<Point>> GetPixelPaths(PixelShapePart part, RenderOptions options)
        {
            PixelPartData data;
            if (!options.TryGetPixelPart(out data, part))
                yield break;
            foreach (var path in data.Paths)
                yield return path.Select(p => new Point(p._x, p._y));
        }

        static IEnumerable<IEnumerable<Point>> GetPrecisePaths(ISegment segment, RenderOptions options)
        {
            PrecisePartData data;
            if (!options.TryGetPrecisePart(out data, segment))
                yield break;
            foreach (var path in data.Paths)
                yield return path.Select(p => new Point(p._x, p._y));
        }
    }
}
