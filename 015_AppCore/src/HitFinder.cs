/*
 * Finds the map items under a screen point and caches frozen WPF pens. FindHits turns the point
 * into a query region through the projection, then walks the section's layers and each layer's
 * matches in reverse order. It keeps the entries that IsHit confirms against the renderer, and it
 * can stop at the first confirmed hit in a layer whose hit-test mode equals a stored value.
 * PenCache builds one frozen pen per brush, thickness and line-cap combination, keyed by PenKey,
 * and returns that same instance on later equal requests.
 */
namespace App.Core
{
    using System;

    using System.Collections.Generic;

    using System.Linq;




    using System.Windows;

    using System.Windows.Media;

    using Zalvedor.Core.Geo;

    using Zalvedor.Core.Geo.GeoPix;

    sealed partial class HitFinder
    {
        public HitFinder()
        {
        }

        public IEnumerable<HitItem> FindHits(Point queryPoint, MapRenderer renderer, GeoSection section, MapProjection projection)
        {
            // A null section and an empty section both return null, so callers get null rather
            // than an empty sequence when there is nothing to test.
            if (section?.IsEmpty != false)
                return null;

            // The query region is built around the point in projected coordinates, with its size
            // read from embedded data rather than taken from the renderer.
            CylRect regionRadiusProj = HitRegionHelper.GetQueryRegion(
                projection,
                new PixelPointF((float)queryPoint.X, (float)queryPoint.Y), EmbeddedData.ReadInt32(208));

            var queryInterSections = new List<HitItem>();

            // Layers are visited last to first, and the entries within each layer too, so results
            // list later layers and later entries first.
            foreach (var geoLayer in Enumerable.Reverse(section))
            {
                // Layers whose mode is None are skipped without calling TestHit.
                if (geoLayer.HitTestMode != HitMode.None)
                {
                    var match = geoLayer.TestHit(projection, regionRadiusProj);

                    if (match != null)
                    {
                        foreach (var interSection in Enumerable.Reverse(match.Entries))
                        {
                            // TestHit only narrows the candidates to the region; IsHit decides
                            // whether each entry is kept.
                            if (IsHit(queryPoint, interSection, renderer))
                            {
                                queryInterSections.Add(interSection);

                                // When the layer's mode equals this stored value, the search ends
                                // at the first confirmed hit and returns it along with any hits
                                // gathered from earlier layers.
                                if ((int)geoLayer.HitTestMode == EmbeddedData.ReadInt32(212))
                                    return queryInterSections;
                            }
                        }
                    }
                }
            }

            // An empty list becomes null, matching the early return above.
            if (!queryInterSections.Any())
                return null;

            return queryInterSections;
        }
    }

    sealed class PenCache
    {
        readonly Dictionary<PenKey, Pen> pens = new Dictionary<PenKey, Pen>();

        public PenCache()
        {
        }

        /// <summary>
        /// Thickness and line-cap style for this overload come from embedded data.
        /// </summary>
        public Pen GetPen(BrushSource brushSource)
        {
            return GetPen(brushSource, EmbeddedData.ReadDouble(216), (LineCapStyle)EmbeddedData.ReadInt32(224));
        }

        internal Pen GetPen(BrushSource brushSource, double thickness, LineCapStyle style)
        {
            var key = new PenKey(brushSource, thickness, style);

            // On a miss the brush and pen are built and frozen once, which makes them immutable;
            // every later call with an equal key returns that stored pen.
            if (!pens.ContainsKey(key))
            {
                var brush = new SolidColorBrush(Color.FromArgb(brushSource.Alpha, brushSource.Red, brushSource.Green, brushSource.Blue));
                brush.Freeze();
                var pen = new Pen(brush, thickness);

                // Two stored style values select dashed or dotted, and any other style falls back
                // to solid.
                if ((int)style == EmbeddedData.ReadInt32(228))
                {
                    pen.DashStyle = DashedStyle.Get();
                }
                else if ((int)style == EmbeddedData.ReadInt32(232))
                {
                    pen.DashStyle = DottedStyle.Get();
                }
                else
                {
                    pen.DashStyle = SolidStyle.Get();
                }

                pen.Freeze();
                pens.Add(key, pen);
            }

            return pens[key];
        }

        private sealed class PenKey : IEquatable<PenKey>
        {
            private BrushSource brush;
            private double thickness;
            private LineCapStyle style;
            public PenKey(BrushSource brushSource, double thickness, LineCapStyle style)
            {
                this.brush = brushSource;
                this.thickness = thickness;
                this.style = style;
            }

            public bool Equals(PenKey other)
            {
                // Keys match when the brushes are equal, the thicknesses differ by less than a
                // stored tolerance and the styles are the same; any other case returns a flag read
                // from embedded data.
                if (this.brush.Equals(other.brush))
                    if (Math.Abs(this.thickness - other.thickness) < EmbeddedData.ReadDouble(736))
                        return this.style == other.style;

                return EmbeddedData.ReadInt32(744) != 0;
            }

            public override bool Equals(object obj)
            {
                if (obj is PenKey)
                    return this.Equals((PenKey)obj);
                return EmbeddedData.ReadInt32(748) != 0;
            }

            public override int GetHashCode()
            {
                return this.brush.GetHashCode() ^ this.thickness.GetHashCode() ^ this.style.GetHashCode();
            }
        }
    }
}
