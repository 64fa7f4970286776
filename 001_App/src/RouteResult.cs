using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    public sealed class RouteResult
    {
        private List<PixelShapePart> _visibleRouteLegs;
        private List<PixelShapePart> _hitTestRouteLegs;
        private List<ISegment> _lines;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="routepackRoute"></param>
        public RouteResult(RouteResponse routepackRoute)
        {
            SetRoute(routepackRoute);
        }

        /// <summary>
        /// A route read from a route file: each leg is straight (rhumb line) or curved (great
        /// circle) as its start point says.
        /// </summary>
        public RouteResult(GeoExport.Track route)
            : this(new RouteResponse(route.Legs.Select(leg => new RouteStep(leg.From.Position, leg.To.Position,
                leg.Type == GeoExport.CoordinateFormats.CoordinateFormat.GreatCircle ? RouteStep.SegmentKind.Open : RouteStep.SegmentKind.Closed))))
        {
        }

        public List<PixelShapePart> VisibleRouteLegs =>
            _visibleRouteLegs;

        public List<PixelShapePart> HitTestRouteLegs =>
            _hitTestRouteLegs;

        public List<ISegment> Lines =>
            _lines;

        public CylRect BoundingBox { get; private set; }

        public static async System.Threading.Tasks.Task<RouteResult> FetchAsync(string rptFileName, string rptPassword)
        {
            var rptRoute = await AppInfo.RouteImporter.ImportAsync(rptFileName, rptPassword);

            return new RouteResult(rptRoute);
        }

        public static CylRect UnionBounds(List<RouteResult> routes)
        {
            // An empty list gives CylRect.Zero rather than throwing on First().
            if (!routes.Any())
            {
                return CylRect.Zero;
            }

            var returnValue = routes.First().BoundingBox;

            var tempBoundingBoxes = routes.Skip(1);
            return tempBoundingBoxes.Aggregate(returnValue, (runningCylRect, nextRoute) =>
            {
                var r = nextRoute.BoundingBox;
                // Union takes its arguments by ref, and a property cannot be passed by ref, so the
                // box is copied into a local first.
                return CylRect.Union(ref runningCylRect, ref r);
            });
        }

        /// <summary>
        /// Creates the legs for each passed in line.
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="desiredDistance"></param>
        private static IEnumerable<PixelShapePart> LoadLines(
            IEnumerable<ISegment> lines, Distance desiredDistance, TravelMode handling)
        {
            foreach (var prm in lines)
            {
                foreach (var subLine in LoadLines(prm, desiredDistance, handling))
                {
                    yield return subLine;
                }
            }
        }

        /// <summary>
        /// Creates the legs for one line. A curved line is halved at its midpoint until
        /// its midpoint lies within half the desired distance of the straight chord.
        /// </summary>
        private static IEnumerable<PixelShapePart> LoadLines(
            ISegment line, Distance desiredDistance, TravelMode handling)
        {
            if (line is AnchorSegment straightLine)
            {
                yield return RouteLegBuilder.Build(straightLine, desiredDistance, handling);
                yield break;
            }

            // Segments that are neither straight nor curved produce no legs.
            if (!(line is Journal))
            {
                yield break;
            }

            var chord = new AnchorSegment(line.Start, line.End);
            var midPoint = line.GetMidpoint();
            ISegment chordSegment = chord;
            ISegment offset = new AnchorSegment(midPoint, chordSegment.GetMidpoint());

            // A curve counts as flat once its midpoint is within half the desired distance of its
            // chord's midpoint. For example, a desired distance of 2 NM allows a 1 NM gap.
            if (offset.GetLength() <= desiredDistance / 2.0)
            {
                yield return RouteLegBuilder.Build(chord, desiredDistance, handling);
                yield break;
            }

            // Both halves are curves again, so each is tested and halved in turn. Legs come out in
            // route order, first half before second.
            var firstHalf = new Journal(line.Start, midPoint);
            var secondHalf = new Journal(midPoint, line.End);

            foreach (var leg in LoadLines(firstHalf, desiredDistance, handling))
            {
                yield return leg;
            }

            foreach (var leg in LoadLines(secondHalf, desiredDistance, handling))
            {
                yield return leg;
            }
        }

        /// <summary>
        /// Set the Route on this RouteResult.
        /// NOTE: This method may take a little while, so should be executed on a thread
        /// </summary>
        /// <param name="routepackRoute"></param>
        private void SetRoute(RouteResponse routepackRoute)
        {
            // Lines reads _lines, so this must be set before either LoadLines call.
            _lines = routepackRoute.Legs.Select(ToSegment).ToList();

            _visibleRouteLegs =
                LoadLines(Lines, new Distance(AppSettings.MaxItems, Distance.Units.NauticalMiles), TravelMode.None).ToList();

            // This uses the same tolerance as the visible legs, and only the travel mode differs.
            _hitTestRouteLegs =
                LoadLines(Lines, new Distance(AppSettings.MaxItems, Distance.Units.NauticalMiles), TravelMode.Special).ToList();

            // This must run after the visible legs exist, since the box is built only from them
            // and not from the hit-test legs.
            CalculateRouteBoundingBox();
        }

        private static ISegment ToSegment(RouteStep step)
        {
            switch (step.Kind)
            {
                case RouteStep.SegmentKind.Closed:
                    return new AnchorSegment(step.StartPoint, step.EndPoint);
                case RouteStep.SegmentKind.Open:
                    return new Journal(step.StartPoint, step.EndPoint);
            }

            // Any other step kind throws here, which fails the whole constructor.
            throw new ArgumentOutOfRangeException(nameof(step));
        }

        private void CalculateRouteBoundingBox()
        {
            CylRect result = default;

            foreach (var leg in this.VisibleRouteLegs)
            {
                var legBounds = leg.BoundingBox;

                result = CylRect.Union(ref result, ref legBounds);
            }

            this.BoundingBox = result;
        }
    
        // The names the chart view model uses when it builds a feature from routes.
        public List<PixelShapePart> Parts => VisibleRouteLegs;

        public List<PixelShapePart> Labels => HitTestRouteLegs;

        public List<ISegment> Segments => Lines;
    }
}
