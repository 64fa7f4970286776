/*
 * Builds a route leg from two waypoint positions into a polyline, straight or arc, then splits it
 * where it crosses the antimeridian, derives corridor boundary lines offset by the half-width, and
 * encloses everything in a cylindrical bounding rectangle. The constructor must run these steps in
 * that order because the rectangle covers both the polyline and the corridor lines. Resolve uses
 * the rectangle as a coarse spatial-index filter, and Matches then tests each area of a candidate
 * metric against every polyline and corridor segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;


namespace App
{
    public sealed class RouteLeg : Rule
    {
        #region Fields

        /// <summary>
        /// Starts empty and is only grown by Expand in CalculateBoundingRect, so Resolve queries
        /// with the box covering every leg and corridor point.
        /// </summary>
        private CylRect _cylinderRect = CylRect.Empty;

        #endregion

        #region Constructor

        public RouteLeg(Object startWaypointId, Object endWaypointId, SPoint startPosition, SPoint endPosition, LegKind legType,
            Distance halfWidth)
        {
            StartWaypointId = startWaypointId;
            EndWaypointId = endWaypointId;
            StartPosition = startPosition;
            EndPosition = endPosition;
            LegType = legType;

            if (LegType == LegKind.Arc)
            {
                // The arc radius is twice the half-width, with a floor for narrow legs: a 40-yard
                // half-width gives 100 yards instead of 80, while 60 yards gives 120.
                var radius = halfWidth * 2.0;
                if (halfWidth.Yards < 50.0)
                {
                    radius = Distance.FromYards(100.0);
                }

                Lines = GeometryHelper.GenerateBasedOnMathematicalPosition(startPosition, endPosition, radius);
            }
            else
            {
                // A straight leg is just its two endpoints, forming a single span.
                Lines = new List<SPoint>(2) { startPosition, endPosition };
            }


            // Must run before AddBaseBoundaries so corridor segments are generated from the
            // already split spans.
            InsertAntimeridianCrossing();
            AddBaseBoundaries(halfWidth);
            CalculateBoundingRect();
        }

        #endregion

        #region Properties

        public Object StartWaypointId { get; private set; }
        public Object EndWaypointId { get; private set; }
        public SPoint StartPosition { get; private set; }
        public SPoint EndPosition { get; private set; }
        public LegKind LegType { get; private set; }
        internal List<SPoint> Lines { get; private set; }

        internal List<List<Tuple<SPoint, SPoint>>> CorridorLines { get; private set; } = new List<List<Tuple<SPoint, SPoint>>>();

        #endregion

        #region Private methods

        /// <summary>
        /// Walks consecutive point pairs and inserts the first crossing point found between them,
        /// then stops, so at most one crossing point is added per leg.
        /// </summary>
        private void InsertAntimeridianCrossing()
        {
            var i = 0;
            while (i < Lines.Count - 1)
            {
                var result = GeometryHelper.GetAntimeridianCrossing(Lines[i], Lines[i + 1]);

                if (result.HasValue)
                {
                    Lines.Insert(i + 1, result.Value);
                    return;
                }

                i += 1;
            }
        }

        /// <summary>
        /// Needs CorridorLines already filled, because the rectangle takes both endpoints of every
        /// corridor span as well as every polyline point.
        /// </summary>
        private void CalculateBoundingRect()
        {
            foreach (var w in Lines)
            {
                _cylinderRect = _cylinderRect.Expand(w);
            }

            foreach (var ccl in CorridorLines)
            {
                foreach (var span in ccl)
                {
                    _cylinderRect = _cylinderRect.Expand(span.Item1);
                    _cylinderRect = _cylinderRect.Expand(span.Item2);
                }
            }
        }

        private void AddBaseBoundaries(Distance offset)
        {
            // A zero half-width leaves CorridorLines empty, so matching and the rectangle rely on
            // the centre polyline alone.
            if (offset.Equals(Distance.Zero))
            {
                return;
            }

            foreach (var nextSpan in Lines.SpansEnumeration())
            {
                var newSpan = new PathSegmenter(nextSpan.Item1, nextSpan.Item2, offset);
                // Spans whose segmenter yields no lines add nothing, so CorridorLines can hold
                // fewer entries than there are spans.
                if (newSpan.Lines.Any())
                {
                    CorridorLines.Add(newSpan.Lines);
                }
            }
        }

        #endregion

        #region Public methods

        public override bool IsStatic => false;

        public override IEnumerable<IMetric> Resolve(SpatialIndex index)
        {
            return index.Query(_cylinderRect);
        }

        /// <summary>
        /// Returns true at the first intersection found, checking centre segments before corridor
        /// spans for each area; a metric with no areas never matches.
        /// </summary>
        public override bool Matches(IMetric metric)
        {
            foreach (var area in metric.Extent.Areas)
            {
                var points = area.Points;

                var cl = Lines;
                for (var i = 0; i < cl.Count - 1; i++)
                {
                    var cp1 = cl[i];
                    var cp2 = cl[i + 1];

                    // Copies to locals because an indexer element cannot be passed by ref in C#.
                    if (GeometryHelper.Intersection(ref cp1, ref cp2, points))
                    {
                        return true;
                    }
                }

                foreach (var nextLine in CorridorLines)
                {
                    foreach (var span in nextLine)
                    {
                        var geoPoint1 = span.Item1;
                        var geoPoint2 = span.Item2;

                        if (GeometryHelper.Intersection(ref geoPoint1, ref geoPoint2, points))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public IEnumerable<SPoint> GetCorridorPoints(Distance offset)
        {
            // Offset points come from the polyline spans first, then from every corridor span;
            // both sequences are lazy and are evaluated only when the result is enumerated.
            var inner = Lines.SpansEnumeration().SelectMany(p => GeometryHelper.GetOffsetPoints(p.Item1, p.Item2, offset));
            var outer = CorridorLines
                .SelectMany(p => p)
                .SelectMany(p => GeometryHelper.GetOffsetPoints(p.Item1, p.Item2, offset));

            return inner.Concat(outer);
        }

        #endregion
    }
}
