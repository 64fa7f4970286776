/*
 * Models a geographic cell that runs between two end points (MinPoint and MaxPoint) and provides
 * overlap tests and crossing-point searches between two cells. Subclasses supply the geometry: end
 * points, distance, bearings, interpolation, Reflect and CellBetween. The shared code here builds
 * on those, caching bounds, length, center and the pole check per instance. Overlap and point
 * searches first reject pairs whose bounding rectangles miss each other. They then may clip the
 * pair with TrySplit, and finally recurse by halving cells with CellBetween until Depth or IsLeaf
 * stops the descent. Public entry points check CanCompareWith first and throw when the two cells
 * cannot be compared.
 */
namespace Geodesy
{
    using Zalvedor.Core.Geo;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;

    public abstract partial class GeoCell
    {
        /// <summary>
        /// Null until CheckPoles first runs, then holds its answer for the life of the instance;
        /// nothing resets it, so the end points are expected not to change.
        /// </summary>
        private bool? polesCache;

        public abstract bool HasValidEnds { get; }

        /// <summary>
        /// The two ends every derived value in this class is measured from: length, center, halves,
        /// bounds padding, clipping and nearness tests.
        /// </summary>
        public abstract GeoPoint MinPoint { get; }

        public abstract GeoPoint MaxPoint { get; }

        /// <summary>
        /// Called only through Bounds, which stores the result in boundsCache.
        /// </summary>
        protected abstract CylRect ComputeBounds();

        protected abstract Distance ComputeDistance(GeoPoint start, GeoPoint end);

        public abstract Bearing NorthBearing { get; }

        public abstract Bearing SouthBearing { get; }

        public abstract Bearing BearingBetween(GeoPoint origin, GeoPoint target);

        public abstract GeoPoint Destination(GeoPoint start, Bearing bearing, Distance distance);

        /// <summary>
        /// Used by Center and by the shrinking split loop in Intersections to produce a point
        /// between two points of this cell.
        /// </summary>
        internal abstract GeoPoint Interpolate(GeoPoint origin, GeoPoint target);

        /// <summary>
        /// Builds a new cell of the same family between two points. Halving, clipping and most
        /// length measurements in this class go through it.
        /// </summary>
        public abstract GeoCell CellBetween(GeoPoint start, GeoPoint end);

        /// <summary>
        /// Compared with the recursion counters in Within and Intersections to limit how deep
        /// subdivision goes.
        /// </summary>
        internal abstract int Depth { get; }

        public abstract Toggle Kind { get; }

        /// <summary>
        /// Maps a point to an image that callers compare with the original by distance (IsSameLine,
        /// IsNear, FindNearestIntersection) or return as the found point.
        /// </summary>
        protected abstract GeoPoint Reflect(GeoPoint point);

        protected abstract bool IsValid();

        /// <summary>
        /// Takes an angle and yields a point on this cell; the clipping methods pass the longitude
        /// edges of a rectangle.
        /// </summary>
        protected abstract GeoPoint PointAt(Angle angle);

        protected abstract bool IsDegenerate { get; }

        /// <summary>
        /// A false result forces Within to keep halving even after the depth counter passes Depth.
        /// </summary>
        protected abstract bool IsLeaf();

        /// <summary>
        /// When true, IsNear adds per-half distance checks around Center.
        /// </summary>
        protected abstract bool CrossesPole { get; }

        /// <summary>
        /// The empty or invalid sentinel values in these four caches mean "not computed yet"; each
        /// getter fills its cache on first use.
        /// </summary>
        private CylRect boundsCache = EmptyCylRectFactory.Create();
        private Distance lengthCache = Distance.Invalid;
        private GeoPoint centerCache = InvalidGeoPoint.Get();
        private CylRect wideBoundsCache = EmptyCylRectFactory.Create();

        protected GeoCell()
        {
        }

        /// <summary>
        /// Default tolerance for Overlaps and FindPoints, and the padding used by WideBounds.
        /// </summary>
        internal static readonly Distance Tolerance = DistanceFromMeters.Create(NumericConstants.GetDouble(4220));
        /// <summary>
        /// Default range for FindPoints and FindClosest; points closer than this are treated as the
        /// same point when merging results.
        /// </summary>
        internal static readonly Distance DefaultRange = DistanceFromMeters.Create(NumericConstants.GetDouble(4228));
        /// <summary>
        /// Radius CheckPoles uses around Origin and SecondaryReference.
        /// </summary>
        private static readonly Distance PoleDistance = DistanceFromMeters.Create(NumericConstants.GetDouble(4236));
        /// <summary>
        /// Origin and SecondaryReference are points at fixed latitudes on longitude zero;
        /// CheckPoles tests nearness to either.
        /// </summary>
        protected static readonly GeoPoint Origin = GeoPointFromAngles.Create(AngleFromDegrees.Create(NumericConstants.GetDouble(4244)), Angle.Zero);
        protected static readonly GeoPoint SecondaryReference = GeoPointFromAngles.Create(AngleFromDegrees.Create(NumericConstants.GetDouble(4252)), Angle.Zero);
        /// <summary>
        /// Tolerance for matching ends in IsSameLine and for collecting nearby ends in
        /// Intersections.
        /// </summary>
        private static readonly Distance MatchTolerance = DistanceFromMeters.Create(NumericConstants.GetDouble(4260));
        protected static readonly Angle RightAngle = AngleFromDegrees.Create(NumericConstants.GetDouble(4268));
        /// <summary>
        /// Used in TrySplit both as a threshold on a rectangle's vertical angle and as the
        /// longitude padding added to either side of clip rectangles.
        /// </summary>
        private static readonly Angle PoleLatitude = AngleFromDegrees.Create(NumericConstants.GetDouble(4276));
        /// <summary>
        /// TrySplit uses this latitude and its negation as the two latitude limits of the split
        /// rectangle.
        /// </summary>
        private static readonly Angle SplitLatitude = AngleFromDegrees.Create(NumericConstants.GetDouble(4284));
        /// <summary>
        /// Added to the overlap midpoint in TrySplit and used by SubtractAngles as the point above
        /// which a difference is moved down by one wrap.
        /// </summary>
        private static readonly Angle LongitudeShift = AngleFromDegrees.Create(NumericConstants.GetDouble(4292));
        /// <summary>
        /// One full longitude wrap step, added or subtracted to move edge longitudes across the
        /// seam.
        /// </summary>
        private static readonly Angle LongitudeWrap = AngleFromDegrees.Create(NumericConstants.GetDouble(4300));
        /// <summary>
        /// A multiple of PoleLatitude; TrySplit leaves a pair unclipped when both rectangles span
        /// less than this vertically.
        /// </summary>
        private static readonly Angle MaxCellHeight = FactorTimesAngle.Of(NumericConstants.GetDouble(4308), PoleLatitude);
        /// <summary>
        /// These bearing limits partition the offset bearing in SideFromBearing; NorthWestLimit
        /// also bounds both offsets in IsBetween.
        /// </summary>
        private static readonly Bearing NorthWestLimit = BearingFromDegrees.Create(NumericConstants.GetDouble(4316));
        private static readonly Bearing SouthWestLimit = BearingFromDegrees.Create(NumericConstants.GetDouble(4324));
        private static readonly Bearing NorthEastLimit = BearingFromDegrees.Create(NumericConstants.GetDouble(4332));
        private static readonly Bearing NorthLimit = BearingFromDegrees.Create(NumericConstants.GetDouble(4340));

        /// <summary>
        /// Lazily computed bounding rectangle. If ComputeBounds itself yields an empty rectangle,
        /// the cache stays empty and the next read computes it again.
        /// </summary>
        public CylRect Bounds
        {
            get
            {
                if (CylRectEmpty.Test(ref boundsCache))
                    return boundsCache = ComputeBounds();

                return boundsCache;
            }
        }

        /// <summary>
        /// Length between the ends by ComputeDistance, cached after the first valid result; an
        /// invalid result is not kept and is recomputed on each call.
        /// </summary>
        public Distance ComputeLength()
        {
            if (!DistanceValid.Test(ref lengthCache))
                return lengthCache = ComputeDistance(MinPoint, MaxPoint);

            return lengthCache;
        }

        /// <summary>
        /// Interpolated point between the ends, cached. FirstHalf, SecondHalf and IsNear all read
        /// it, so the two halves always meet at the same point.
        /// </summary>
        public GeoPoint Center()
        {
            if (!GeoPointValid.Test(ref centerCache))
                return centerCache = Interpolate(MinPoint, MaxPoint);

            return centerCache;
        }

        /// <summary>
        /// The halves that the recursive searches in Within, FindFirstIntersection and
        /// FindNearestIntersection descend into.
        /// </summary>
        internal GeoCell FirstHalf()
        {
            return CellBetween(MinPoint, Center());
        }

        internal GeoCell SecondHalf()
        {
            return CellBetween(Center(), MaxPoint);
        }

        public bool HasPoles()
        {
            // Compares the cached pole result, as 0 or 1, against a constant rather than returning
            // it directly.
            return (CheckPoles() ? 1 : 0) == NumericConstants.GetInt32(3520);
        }

        /// <summary>
        /// If this cell has poles the other must too; otherwise the answer is a fixed constant.
        /// Every comparing entry point calls this first and throws an argument error when it fails.
        /// </summary>
        public bool CanCompareWith(GeoCell other)
        {
            if (HasPoles())
                return other.HasPoles();

            return NumericConstants.GetInt32(3524) != 0;
        }

        public bool Overlaps(GeoCell other)
        {
            return Overlaps(other, Tolerance);
        }

        /// <summary>
        /// Runs three stages in order: a rectangle test with both boxes widened by the tolerance,
        /// an end-touching test in both directions, and the recursive Within test.
        /// </summary>
        internal bool Overlaps(GeoCell other, Distance tolerance)
        {
            if (!CanCompareWith(other))
                throw ArgumentErrorFactory.Create("Points must be of the same type.");

            // Widening the boxes keeps ends that lie within the tolerance of the other cell from
            // being rejected by the rectangle test.
            CylRect ownBounds = ExpandedBounds(tolerance);
            CylRect otherBounds = other.ExpandedBounds(tolerance);

            if (!CylRectsIntersect.Test(ref ownBounds, ref otherBounds))
                return NumericConstants.GetInt32(3528) != 0;

            // Within is reached only when neither cell has an end near the other; if either does,
            // the constant result is returned without recursion.
            if (!TouchesEnds(other, tolerance))
            {
                if (!other.TouchesEnds(this, tolerance))
                    return Within(other);
            }

            return NumericConstants.GetInt32(3532) != 0;
        }

        internal bool Within(GeoCell other)
        {
            if (!CanCompareWith(other))
                throw ArgumentErrorFactory.Create("Points must be of the same type.");

            // Starts the recursive Within with both depth counters taken from constants.
            return Within(other, NumericConstants.GetInt32(3536), NumericConstants.GetInt32(3540));
        }

        public IEnumerable<GeoPoint> FindPoints(GeoCell other)
        {
            return FindPoints(other, DefaultRange, Tolerance);
        }

        /// <summary>
        /// Gathers crossing points from FindClosest, then adds the other cell's ends, mapped by
        /// Reflect and SnapToEnd, when they lie near this cell. It re-sorts if anything was added,
        /// and finally puts this cell's own ends at the front and back when the other cell is near
        /// them.
        /// </summary>
        internal IEnumerable<GeoPoint> FindPoints(GeoCell other, Distance range, Distance tolerance)
        {
            if (!CanCompareWith(other))
                throw ArgumentErrorFactory.Create("Points must be of the same type.");

            CylRect ownBounds = ExpandedBounds(tolerance);
            CylRect otherBounds = other.ExpandedBounds(tolerance);

            // Stops before any intersection work when the widened boxes do not meet.
            if (!CylRectsIntersect.Test(ref ownBounds, ref otherBounds))
                return Enumerable.Empty<GeoPoint>();

            // Copied into a list because the steps below insert and append.
            List<GeoPoint> points = FindClosest(other, range).ToList();
            bool added = NumericConstants.GetInt32(3544) != 0;

            if (IsNear(other.MinPoint, tolerance))
            {
                GeoPoint startTarget = SnapToEnd(Reflect(other.MinPoint));

                // All is true on an empty list, so with no crossing points the mapped end is added
                // whenever the other cell's end is near.
                if (points.All(point => GeoPointsClose.Test(ref point, startTarget, range)))
                {
                    points.Add(startTarget);
                    added = NumericConstants.GetInt32(3548) != 0;
                }
            }

            if (IsNear(other.MaxPoint, tolerance))
            {
                GeoPoint endTarget = SnapToEnd(Reflect(other.MaxPoint));

                if (points.All(point => GeoPointsClose.Test(ref point, endTarget, range)))
                {
                    points.Add(endTarget);
                    added = NumericConstants.GetInt32(3552) != 0;
                }
            }

            // Appended ends can sit out of order, so the list is re-sorted by SortFromCenter,
            // which keys on distance from MinPoint.
            if (added)
                points = SortFromCenter(points).ToList();

            GeoPoint candidate;

            if (other.IsNear(MinPoint, tolerance))
            {
                bool insert = true;

                // With an empty list MinPoint is inserted unconditionally; otherwise the closeness
                // test against the current first point decides.
                if (points.Any())
                {
                    candidate = points.First();
                    insert = GeoPointsClose.Test(ref candidate, MinPoint, range);
                }

                if (insert)
                    points.Insert(NumericConstants.GetInt32(3556), MinPoint);
            }

            if (other.IsNear(MaxPoint, tolerance))
            {
                bool append = true;

                // Mirrors the MinPoint step for MaxPoint: it checks against the last point and
                // appends at the end.
                if (points.Any())
                {
                    candidate = points.Last();
                    append = GeoPointsClose.Test(ref candidate, MaxPoint, range);
                }

                if (append)
                    points.Add(MaxPoint);
            }

            return points;
        }

        internal IEnumerable<GeoPoint> FindClosest(GeoCell other)
        {
            return FindClosest(other, DefaultRange);
        }

        /// <summary>
        /// Returns no points for a zero-length cell on either side or when IsSameLine holds.
        /// Otherwise it searches only when TrySplit reports success and the possibly clipped first
        /// cell passes Within against the second.
        /// </summary>
        internal IEnumerable<GeoPoint> FindClosest(GeoCell other, Distance range)
        {
            if (!CanCompareWith(other))
                throw ArgumentErrorFactory.Create("Points must be of the same type.");

            if (DistanceEqual.Test(ComputeLength(), Distance.Zero) || (DistanceEqual.Test(other.ComputeLength(), Distance.Zero) || IsSameLine(other)))
                return Enumerable.Empty<GeoPoint>();

            GeoCell first, second;

            if (TrySplit(other, out first, out second))
            {
                if (!first.Within(second))
                    return Enumerable.Empty<GeoPoint>();

                // Starts the recursive search with depth counters and the swapped flag all taken
                // from constants.
                IEnumerable<GeoPoint> points = first.Intersections(second, range, NumericConstants.GetInt32(3560), NumericConstants.GetInt32(3564), NumericConstants.GetInt32(3568) != 0);
                return points;
            }

            return Enumerable.Empty<GeoPoint>();
        }

        /// <summary>
        /// Orders points by DistanceKey, the distance from MinPoint scaled by BearingSine of the
        /// angle between NorthBearing and the bearing to the point. If that factor is 0.5, a point
        /// 1000 m away keys at 500 m.
        /// </summary>
        public IEnumerable<GeoPoint> SortByDistance(IEnumerable<GeoPoint> points)
        {
            return points.OrderBy(DistanceKey);
        }

        /// <summary>
        /// Same ordering as the GeoPoint overload, keyed on each item's Point.
        /// </summary>
        public IEnumerable<TItem> SortByDistance<TItem>(IEnumerable<TItem> items) where TItem : IHasPoint
        {
            return items.OrderBy<TItem, Distance>(ItemDistanceKey<TItem>);
        }

        /// <summary>
        /// Despite the name, the key is the length of CellBetween(MinPoint, point), so points come
        /// out ordered by distance from MinPoint, not from Center.
        /// </summary>
        internal IEnumerable<GeoPoint> SortFromCenter(IEnumerable<GeoPoint> points)
        {
            return points.OrderBy(CenterDistance);
        }

        private bool CheckPoles()
        {
            return CheckPoles(PoleDistance);
        }

        /// <summary>
        /// Whether the cell passes within distance of either reference point (the poles); worked
        /// out once and kept in polesCache.
        /// </summary>
        private bool CheckPoles(Distance distance)
        {
            if (polesCache == null)
                polesCache = IsNear(Origin, distance) || IsNear(SecondaryReference, distance);
            return polesCache.Value;
        }

        /// <summary>
        /// Passes only when both a start stage and an end stage succeed. Cells of different Kind
        /// fail immediately with a constant result.
        /// </summary>
        private bool IsSameLine(GeoCell other)
        {
            if (Kind != other.Kind)
                return NumericConstants.GetInt32(3576) != 0;

            bool startMatches;
            GeoPoint point = MinPoint;
            int result;

            // When MinPoint is within MatchTolerance of other.MinPoint, result reflects how the
            // MaxPoint closeness test compares with a constant; otherwise result is a constant.
            if (GeoPointsClose.Test(ref point, other.MinPoint, MatchTolerance))
            {
                point = MinPoint;
                result = (GeoPointsClose.Test(ref point, other.MaxPoint, MatchTolerance) ? 1 : 0) == NumericConstants.GetInt32(3580) ? 1 : 0;
            }
            else
            {
                result = NumericConstants.GetInt32(3584);
            }

            // For a nonzero result the start stage takes a constant value. Otherwise it measures
            // the straight geodesic from MinPoint to its image under other.Reflect and requires
            // that to be shorter than MatchTolerance.
            if (result != 0)
            {
                startMatches = NumericConstants.GetInt32(3588) != 0;
            }
            else
            {
                GeoPoint reflected = other.Reflect(MinPoint);
                startMatches = DistanceLess.Test(new GeodesicLine(MinPoint, reflected).ComputeLength(), MatchTolerance);
            }

            if (!startMatches)
                return NumericConstants.GetInt32(3592) != 0;

            point = MaxPoint;

            // The end stage measures MaxPoint against its image only when MaxPoint passes the
            // closeness test against both of the other cell's ends; any other path returns the
            // constant.
            if (GeoPointsClose.Test(ref point, other.MinPoint, MatchTolerance))
            {
                point = MaxPoint;

                if (GeoPointsClose.Test(ref point, other.MaxPoint, MatchTolerance))
                {
                    GeoPoint mirrored = other.Reflect(MaxPoint);
                    return DistanceLess.Test(new GeodesicLine(MaxPoint, mirrored).ComputeLength(), MatchTolerance);
                }
            }

            return NumericConstants.GetInt32(3596) != 0;
        }

        /// <summary>
        /// Chooses between the pair TrySplit produces and the original pair; TrySplit's success
        /// flag is ignored here.
        /// </summary>
        private void Arrange(GeoCell other, out GeoCell first, out GeoCell second)
        {
            if (NeedsSplit(other))
            {
                TrySplit(other, out first, out second);
                return;
            }

            first = this;
            second = other;
        }

        /// <summary>
        /// Reads integer longitude edges. Despite the names, ownUpper and upperEdge hold west edges
        /// and ownLower and lowerEdge hold east edges. Four spans are collected: the two widths and
        /// the two opposite-edge gaps (own west to other east, own east to other west). The
        /// smallest of these becomes the yardstick.
        /// </summary>
        private bool NeedsSplit(GeoCell other)
        {
            var spans = new List<long>();
            long smallest, highGap;
            CylRect rect = Bounds;
            spans.Add(CylRectHorizontalLength.Get(ref rect));
            rect = other.Bounds;
            spans.Add(CylRectHorizontalLength.Get(ref rect));
            rect = Bounds;
            int ownUpper = CylRectWest.Get(ref rect);
            rect = other.Bounds;
            spans.Add(LongAbsoluteValue.Of(ownUpper - CylRectEast.Get(ref rect)));
            rect = Bounds;
            int ownLower = CylRectEast.Get(ref rect);
            rect = other.Bounds;
            spans.Add(LongAbsoluteValue.Of(ownLower - CylRectWest.Get(ref rect)));
            smallest = LongListMin.Of(spans);
            rect = Bounds;
            int lowerEdge = CylRectEast.Get(ref rect);
            rect = other.Bounds;
            long lowGap = LongAbsoluteValue.Of(lowerEdge - CylRectEast.Get(ref rect));
            rect = Bounds;
            int upperEdge = CylRectWest.Get(ref rect);
            rect = other.Bounds;
            highGap = LongAbsoluteValue.Of(upperEdge - CylRectWest.Get(ref rect));

            // The same-side edge gaps (east to east, then west to west) are compared with the
            // yardstick divided by constants; integer division truncates, so the threshold can be
            // below the exact quotient.
            if (lowGap <= smallest / NumericConstants.GetInt32(3600))
                return highGap > smallest / NumericConstants.GetInt32(3604);

            return NumericConstants.GetInt32(3608) != 0;
        }

        /// <summary>
        /// Clips the pair so that tall rectangles are cut down near their overlap. It returns the
        /// pair unchanged when their bounds do not intersect or when both are shorter than
        /// MaxCellHeight. Otherwise it orders the four longitude edges around the overlap and
        /// branches on which cell owns the edges at chosen sorted positions. Each out cell is
        /// either the original or a clipped copy made by ClipToBounds, ClipUpper or ClipLower.
        /// </summary>
        private bool TrySplit(GeoCell other, out GeoCell first, out GeoCell second)
        {
            CylRect splitRect = default(CylRect);
            IEnumerable<CylRect> overlaps;
            CylRect overlap;
            Angle midpoint;
            List<(Angle, bool)> edges;
            bool ownTall, otherTall;
            CylRect rect = Bounds;
            overlaps = CylRectIntersection.Of(ref rect, other.Bounds);

            if (!overlaps.Any())
            {
                first = this;
                second = other;
                return NumericConstants.GetInt32(3612) != 0;
            }

            rect = Bounds;

            if (AngleLess.Test(CylRectVerticalAngle.Get(ref rect), MaxCellHeight))
            {
                rect = other.Bounds;

                if (AngleLess.Test(CylRectVerticalAngle.Get(ref rect), MaxCellHeight))
                {
                    first = this;
                    second = other;
                    return NumericConstants.GetInt32(3616) != 0;
                }
            }

            // Only the first intersection rectangle is used to place the reference midpoint: its
            // west and east longitudes are averaged, then shifted by LongitudeShift.
            overlap = overlaps.First();
            midpoint = AngleSum.Of(AngleFromDegrees.Create((CylRectWestDegrees.Get(ref overlap) + CylRectEastDegrees.Get(ref overlap)) / NumericConstants.GetDouble(3620)), LongitudeShift);
            edges = new List<(Angle, bool)>();
            rect = Bounds;
            // Each edge is tagged with a constant flag; the later branches read these flags to
            // tell whose edge sits at a given sorted position.
            edges.Add((AngleFromDegrees.Create(CylRectWestDegrees.Get(ref rect)), NumericConstants.GetInt32(3628) != 0));
            rect = Bounds;
            edges.Add((AngleFromDegrees.Create(CylRectEastDegrees.Get(ref rect)), NumericConstants.GetInt32(3632) != 0));
            rect = other.Bounds;
            edges.Add((AngleFromDegrees.Create(CylRectWestDegrees.Get(ref rect)), NumericConstants.GetInt32(3636) != 0));
            rect = other.Bounds;
            edges.Add((AngleFromDegrees.Create(CylRectEastDegrees.Get(ref rect)), NumericConstants.GetInt32(3640) != 0));

            // Edges below the midpoint are lifted by whole wraps until they are not below it, so
            // all four lie on one side of the seam before sorting.
            for (int index = NumericConstants.GetInt32(3644); index < NumericConstants.GetInt32(3652); index += NumericConstants.GetInt32(3648))
            {
                while (AngleLess.Test(edges[index].Item1, midpoint))
                    edges[index] = (AngleSum.Of(edges[index].Item1, LongitudeWrap), edges[index].Item2);
            }

            // The comparator returns constants for the greater, less and equal cases; the sort
            // order follows from those values.
            edges.Sort((x, y) =>
            {
                if (!AngleEqual.Test(x.Item1, y.Item1))
                {
                    if (!AngleLess.Test(x.Item1, y.Item1))
                        return NumericConstants.GetInt32(11908);

                    return NumericConstants.GetInt32(11912);
                }

                return NumericConstants.GetInt32(11916);
            });

            // After sorting, edges that were lifted past LongitudeWrap are brought back down by
            // whole wraps so they are ordinary longitudes again.
            for (int index = NumericConstants.GetInt32(3656); index < NumericConstants.GetInt32(3664); index += NumericConstants.GetInt32(3660))
            {
                while (AngleGreater.Test(edges[index].Item1, LongitudeWrap))
                    edges[index] = (AngleSubtraction.Of(edges[index].Item1, LongitudeWrap), edges[index].Item2);
            }

            // Despite the names, ownTall and otherTall are true when the vertical angle is below
            // PoleLatitude; a true value leaves that cell unclipped in the later branches.
            rect = Bounds;
            ownTall = AngleLess.Test(CylRectVerticalAngle.Get(ref rect), PoleLatitude);
            rect = other.Bounds;
            otherTall = AngleLess.Test(CylRectVerticalAngle.Get(ref rect), PoleLatitude);

            // Equal flags at these two sorted positions select clipping one cell against the
            // other's possibly widened bounds; the flag at a third position picks which cell is
            // clipped.
            if (edges[NumericConstants.GetInt32(3668)].Item2 == edges[NumericConstants.GetInt32(3672)].Item2)
            {
                if (edges[NumericConstants.GetInt32(3676)].Item2)
                {
                    rect = other.Bounds;

                    if (AngleLess.Test(CylRectVerticalAngle.Get(ref rect), MaxCellHeight))
                    {
                        first = this;
                        second = other;
                        return NumericConstants.GetInt32(3680) != 0;
                    }

                    CylRect clipped;

                    // The clip rectangle is the cell's own bounds, or, when ownTall holds, those
                    // bounds widened in longitude by PoleLatitude on each side. The widened edges
                    // are normalised through NormalizeAngle. Latitudes come from the north and
                    // south degrees, whatever the local names say.
                    if (!ownTall)
                    {
                        clipped = Bounds;
                    }
                    else
                    {
                        rect = Bounds;
                        Angle minLatitude = AngleFromDegrees.Create(CylRectNorthDegrees.Get(ref rect));
                        rect = Bounds;
                        GeoPoint lower = GeoPointFromAngles.Create(minLatitude, NormalizeAngle(AngleSubtraction.Of(AngleFromDegrees.Create(CylRectWestDegrees.Get(ref rect)), PoleLatitude)));
                        rect = Bounds;
                        Angle maxLatitude = AngleFromDegrees.Create(CylRectSouthDegrees.Get(ref rect));
                        rect = Bounds;
                        clipped = new CylRect(lower, GeoPointFromAngles.Create(maxLatitude, NormalizeAngle(AngleSum.Of(AngleFromDegrees.Create(CylRectEastDegrees.Get(ref rect)), PoleLatitude))));
                    }

                    CylRect source = clipped;
                    // Only the first intersection piece is used, and First throws if the
                    // intersection yields nothing.
                    CylRect part = CylRectIntersection.Of(ref source, other.Bounds).First();
                    first = this;
                    second = other.ClipToBounds(ref part);
                }
                else
                {
                    rect = Bounds;

                    if (AngleLess.Test(CylRectVerticalAngle.Get(ref rect), MaxCellHeight))
                    {
                        first = this;
                        second = other;
                        return NumericConstants.GetInt32(3684) != 0;
                    }

                    CylRect clipped;

                    if (!otherTall)
                    {
                        clipped = other.Bounds;
                    }
                    else
                    {
                        rect = other.Bounds;
                        Angle minLatitude = AngleFromDegrees.Create(CylRectNorthDegrees.Get(ref rect));
                        rect = other.Bounds;
                        GeoPoint lower = GeoPointFromAngles.Create(minLatitude, NormalizeAngle(AngleSubtraction.Of(AngleFromDegrees.Create(CylRectWestDegrees.Get(ref rect)), PoleLatitude)));
                        rect = other.Bounds;
                        Angle maxLatitude = AngleFromDegrees.Create(CylRectSouthDegrees.Get(ref rect));
                        rect = other.Bounds;
                        clipped = new CylRect(lower, GeoPointFromAngles.Create(maxLatitude, NormalizeAngle(AngleSum.Of(AngleFromDegrees.Create(CylRectEastDegrees.Get(ref rect)), PoleLatitude))));
                    }

                    CylRect source = clipped;
                    CylRect part = CylRectIntersection.Of(ref source, Bounds).First();
                    first = ClipToBounds(ref part);
                    second = other;
                }
            }
            else
            {
                // When the flags differ at the first pair of positions, a different pair is
                // compared. If those flags match, both cells are clipped to one rectangle spanning
                // SplitLatitude to its negation, with longitudes taken from two sorted edges
                // padded by PoleLatitude.
                if (edges[NumericConstants.GetInt32(3688)].Item2 == edges[NumericConstants.GetInt32(3692)].Item2)
                {
                    Angle southLatitude = SplitLatitude;
                    (Angle, bool) lowEdge = edges[NumericConstants.GetInt32(3696)];
                    GeoPoint corner = GeoPointFromAngles.Create(southLatitude, NormalizeAngle(AngleSubtraction.Of(lowEdge.Item1, PoleLatitude)));
                    Angle northLatitude = AngleNegation.Of(SplitLatitude);
                    (Angle, bool) highEdge = edges[NumericConstants.GetInt32(3700)];
                    CylRectFromGeoCorners.Assign(ref splitRect, corner, GeoPointFromAngles.Create(northLatitude, NormalizeAngle(AngleSum.Of(highEdge.Item1, PoleLatitude))));

                    if (ownTall)
                    {
                        first = this;
                    }
                    else
                    {
                        CylRect part = CylRectIntersection.Of(ref splitRect, Bounds).First();
                        first = ClipToBounds(ref part);
                    }

                    if (otherTall)
                    {
                        second = other;
                    }
                    else
                    {
                        CylRect part = CylRectIntersection.Of(ref splitRect, other.Bounds).First();
                        second = other.ClipToBounds(ref part);
                    }
                }
                else if (edges[NumericConstants.GetInt32(3704)].Item2)
                {
                    GeoCell lowerCell;

                    if (!ownTall)
                    {
                        rect = other.Bounds;
                        lowerCell = ClipUpper(ref rect);
                    }
                    else
                    {
                        lowerCell = this;
                    }

                    first = lowerCell;
                    GeoCell upperCell;

                    if (!otherTall)
                    {
                        rect = Bounds;
                        upperCell = other.ClipLower(ref rect);
                    }
                    else
                    {
                        upperCell = other;
                    }

                    second = upperCell;
                }
                else
                {
                    GeoCell lowerCell;

                    if (!ownTall)
                    {
                        rect = other.Bounds;
                        lowerCell = ClipLower(ref rect);
                    }
                    else
                    {
                        lowerCell = this;
                    }

                    first = lowerCell;
                    GeoCell upperCell;

                    if (!otherTall)
                    {
                        rect = Bounds;
                        upperCell = other.ClipUpper(ref rect);
                    }
                    else
                    {
                        upperCell = other;
                    }

                    second = upperCell;
                }
            }

            return NumericConstants.GetInt32(3708) != 0;
        }

        /// <summary>
        /// Finds this cell's points at the rectangle's west and east longitudes and orders them by
        /// distance from MinPoint, so the new cell keeps this cell's direction. If low is 200 m
        /// from MinPoint and high 800 m, the result runs low to high.
        /// </summary>
        private GeoCell ClipToBounds([In] ref CylRect rect)
        {
            GeoPoint low = PointAt(AngleFromDegrees.Create(CylRectWestDegrees.Get(ref rect)));
            GeoPoint high = PointAt(AngleFromDegrees.Create(CylRectEastDegrees.Get(ref rect)));
            bool lowFirst = DistanceLess.Test(CellBetween(MinPoint, low).ComputeLength(), CellBetween(MinPoint, high).ComputeLength());
            return CellBetween(lowFirst ? low : high, lowFirst ? high : low);
        }

        /// <summary>
        /// Cuts at the rectangle's west edge and keeps the end whose longitude lies farther, by
        /// AngleDifference, from the rectangle's east edge. If the east edge is at 10°, MinPoint at
        /// 0° and MaxPoint at 8°, the differences are 10° and 2°, so the cell from the edge to
        /// MaxPoint is kept.
        /// </summary>
        private GeoCell ClipLower([In] ref CylRect rect)
        {
            GeoPoint edge = PointAt(AngleFromDegrees.Create(CylRectWestDegrees.Get(ref rect)));
            bool keepEnd;
            GeoPoint point = MinPoint;
            Angle startDifference = AngleDifference(GeoLongitude.Get(ref point), AngleFromDegrees.Create(CylRectEastDegrees.Get(ref rect)));
            point = MaxPoint;
            keepEnd = AngleGreater.Test(startDifference, AngleDifference(GeoLongitude.Get(ref point), AngleFromDegrees.Create(CylRectEastDegrees.Get(ref rect))));
            return CellBetween(keepEnd ? edge : MinPoint, keepEnd ? MaxPoint : edge);
        }

        /// <summary>
        /// Mirror of ClipLower: cuts at the rectangle's east edge and measures both ends against
        /// the west edge.
        /// </summary>
        private GeoCell ClipUpper([In] ref CylRect rect)
        {
            GeoPoint edge = PointAt(AngleFromDegrees.Create(CylRectEastDegrees.Get(ref rect)));
            bool keepEnd;
            GeoPoint point = MinPoint;
            Angle startDifference = AngleDifference(GeoLongitude.Get(ref point), AngleFromDegrees.Create(CylRectWestDegrees.Get(ref rect)));
            point = MaxPoint;
            keepEnd = AngleGreater.Test(startDifference, AngleDifference(GeoLongitude.Get(ref point), AngleFromDegrees.Create(CylRectWestDegrees.Get(ref rect))));
            return CellBetween(keepEnd ? edge : MinPoint, keepEnd ? MaxPoint : edge);
        }

        /// <summary>
        /// A round trip through Bearing brings the angle into the range Bearing uses.
        /// </summary>
        private static Angle NormalizeAngle(Angle angle)
        {
            return AngleFromBearing.Create(BearingFromAngle.Create(angle));
        }

        /// <summary>
        /// The difference is normalised, then moved down by a full wrap when it exceeds LongitudeShift.
        /// The result then stays on the shifted side of the wrap seam.
        /// </summary>
        protected static Angle SubtractAngles(Angle first, Angle second)
        {
            // Subtraction runs first, then normalisation through Bearing, then at most one wrap is
            // removed; a difference that normalises to at most LongitudeShift is returned
            // unchanged.
            Angle difference = AngleFromBearing.Create(BearingFromAngle.Create(AngleSubtraction.Of(first, second)));

            if (AngleGreater.Test(difference, LongitudeShift))
                difference = AngleSubtraction.Of(difference, LongitudeWrap);

            return difference;
        }

        /// <summary>
        /// Normalises the difference through Bearing and keeps only its absolute value, so callers
        /// compare magnitudes without sign.
        /// </summary>
        protected static Angle AngleDifference(Angle first, Angle second)
        {
            Bearing bearing = BearingFromAngle.Create(AngleSubtraction.Of(first, second));
            return AngleFromBearing.Create(AbsoluteBearing.Of(ref bearing));
        }

        /// <summary>
        /// Any margin at or below Tolerance reuses the cached WideBounds, which is padded by
        /// Tolerance itself, so smaller margins never give a tighter box. Larger margins build a
        /// fresh uncached box each call.
        /// </summary>
        private CylRect ExpandedBounds(Distance margin)
        {
            if (DistanceAtMost.Test(ref margin, Tolerance))
                return WideBounds;

            CylRect bounds = Bounds;
            CylRect startRect = new CylRect(new SPoint(MinPoint), margin);
            bounds = CylRectUnion.Of(ref bounds, ref startRect);
            CylRect endRect = new CylRect(new SPoint(MaxPoint), margin);
            return CylRectUnion.Of(ref bounds, ref endRect);
        }

        /// <summary>
        /// Bounds joined with a Tolerance-sized box around each end, so ends just outside the
        /// cell's own rectangle still count in rectangle tests.
        /// </summary>
        public CylRect WideBounds
        {
            get
            {
                if (CylRectEmpty.Test(ref wideBoundsCache))
                {
                    CylRect bounds = Bounds;
                    CylRect startRect = new CylRect(new SPoint(MinPoint), Tolerance);
                    bounds = CylRectUnion.Of(ref bounds, ref startRect);
                    CylRect endRect = new CylRect(new SPoint(MaxPoint), Tolerance);
                    wideBoundsCache = CylRectUnion.Of(ref bounds, ref endRect);
                }

                return wideBoundsCache;
            }
        }

        /// <summary>
        /// Recursive test. It rejects on disjoint bounds, orders the pair with Arrange, and returns
        /// early if the cells cross or are the same Kind with a degenerate first cell. It then
        /// halves the second cell, then the first, until depth limits and IsLeaf allow a direct
        /// line test.
        /// </summary>
        private bool Within(GeoCell other, int depth, int otherDepth)
        {
            GeoCell first, second;
            GeodesicLine secondLine;
            CylRect ownBounds = Bounds;
            CylRect otherBounds = other.Bounds;

            if (!CylRectsIntersect.Test(ref ownBounds, ref otherBounds))
                return NumericConstants.GetInt32(3712) != 0;

            Arrange(other, out first, out second);

            if (first.Crosses(second))
                return NumericConstants.GetInt32(3716) != 0;

            if (first.Kind == second.Kind)
            {
                if (first.IsDegenerate)
                    return NumericConstants.GetInt32(3720) != 0;
            }

            if (otherDepth < second.Depth || !second.IsLeaf())
            {
                if (!second.FirstHalf().Within(first, otherDepth + NumericConstants.GetInt32(3724), depth))
                    return second.SecondHalf().Within(first, otherDepth + NumericConstants.GetInt32(3728), depth);

                return NumericConstants.GetInt32(3732) != 0;
            }

            // The limit read here is this instance's Depth, while the cell halved is first.
            if (depth < Depth || !first.IsLeaf())
            {
                if (!first.FirstHalf().Within(second, depth + NumericConstants.GetInt32(3736), otherDepth))
                    return first.SecondHalf().Within(second, depth + NumericConstants.GetInt32(3740), otherDepth);

                return NumericConstants.GetInt32(3744) != 0;
            }

            // At the bottom both cells are treated as straight geodesic lines between their ends
            // and tested with GeodesicLine.Crosses.
            GeodesicLine firstLine = first.AsLine();
            secondLine = second.AsLine();
            return firstLine.Crosses(secondLine);
        }

        private GeodesicLine AsLine()
        {
            // A cell that already is a GeodesicLine is used as is; any other cell becomes a line
            // between its ends.
            if (GeodesicLineCaster.AsGeodesicLine(this) != null)
                return GeodesicLineCaster.AsGeodesicLine(this);

            return new GeodesicLine(MinPoint, MaxPoint);
        }

        /// <summary>
        /// Collects crossing points between this cell and other. When the two cross, it either
        /// splits a cell whose ends lie on opposite sides of a latitude threshold, or returns one
        /// point from FindIntersection. When they do not cross, it probes the start, end and middle
        /// pieces of other and falls back to any ends that lie near the opposite cell.
        /// </summary>
        private List<GeoPoint> Intersections(GeoCell other, Distance range, int depth, int otherDepth, bool swapped)
        {
            GeoCell startCell, endCell;
            bool startHit, endHit;
            GeoPoint forward, backward;
            GeoCell span;
            GeoPoint point;
            Angle latitude;
            GeoPoint center;
            List<GeoPoint> firstPoints, secondPoints;
            int step;
            List<GeoPoint> merged;
            GeoCell firstHalf, secondHalf;

            if (Crosses(other))
            {
                if (otherDepth < other.Depth)
                {
                    point = other.MinPoint;
                    latitude = GeoPointLatitude.Get(ref point);
                    bool startNorth = AngleDegrees.Get(ref latitude) > NumericConstants.GetDouble(3748);
                    point = other.MaxPoint;
                    latitude = GeoPointLatitude.Get(ref point);

                    // Splitting happens only when the ends' latitudes fall on opposite sides of
                    // the threshold and other has depth to spare. The halves of other call back
                    // with this as the argument, so swapped is toggled through the comparison with
                    // a constant.
                    if (startNorth != AngleDegrees.Get(ref latitude) > NumericConstants.GetDouble(3756))
                    {
                        center = other.Center();
                        step = NumericConstants.GetInt32(3764);
                        int firstCount, secondCount;

                        do
                        {
                            firstHalf = other.CellBetween(other.MinPoint, center);
                            secondHalf = other.CellBetween(center, other.MaxPoint);
                            firstPoints = firstHalf.Within(this, otherDepth + step, depth) ? firstHalf.Intersections(this, range, otherDepth + step, depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3768)) : new List<GeoPoint>();
                            secondPoints = secondHalf.Within(this, otherDepth + step, depth) ? secondHalf.Intersections(this, range, otherDepth + step, depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3772)) : new List<GeoPoint>();
                            // Each pass moves the split point toward MinPoint. If Interpolate
                            // gives midpoints, successive passes split other at one half, one
                            // quarter, then one eighth of its length, and the loop repeats while
                            // the combined count is divisible by the constant.
                            center = other.Interpolate(other.MinPoint, center);
                            step = NumericConstants.GetInt32(3776);
                            firstCount = firstPoints.Count;
                            secondCount = secondPoints.Count;
                        }
                        while ((firstCount + secondCount) % NumericConstants.GetInt32(3780) == 0);

                        // Points found from other's side are mapped through this cell's Reflect
                        // before merging; the sort uses whichever cell was the original caller, as
                        // recorded by swapped.
                        merged = firstPoints.Concat(secondPoints).Select(Reflect).ToList();
                        merged = (swapped ? other : this).SortFromCenter(merged).ToList();
                        return merged;
                    }
                }

                if (depth < Depth)
                {
                    point = MinPoint;
                    latitude = GeoPointLatitude.Get(ref point);
                    bool startNorth = AngleDegrees.Get(ref latitude) > NumericConstants.GetDouble(3784);
                    point = MaxPoint;
                    latitude = GeoPointLatitude.Get(ref point);

                    if (startNorth != AngleDegrees.Get(ref latitude) > NumericConstants.GetDouble(3792))
                    {
                        center = Center();
                        step = NumericConstants.GetInt32(3800);
                        int firstCount, secondCount;

                        do
                        {
                            firstHalf = CellBetween(MinPoint, center);
                            secondHalf = CellBetween(center, MaxPoint);
                            firstPoints = firstHalf.Within(other, depth + step, otherDepth) ? firstHalf.Intersections(other, range, depth + step, otherDepth, swapped) : new List<GeoPoint>();
                            secondPoints = secondHalf.Within(other, depth + step, otherDepth) ? secondHalf.Intersections(other, range, depth + step, otherDepth, swapped) : new List<GeoPoint>();
                            center = Interpolate(MinPoint, center);
                            step = NumericConstants.GetInt32(3804);
                            firstCount = firstPoints.Count;
                            secondCount = secondPoints.Count;
                        }
                        while ((firstCount + secondCount) % NumericConstants.GetInt32(3808) == 0);

                        merged = firstPoints.Concat(secondPoints).ToList();
                        merged = (swapped ? other : this).SortFromCenter(merged).ToList();
                        return merged;
                    }
                }

                // With no split, a single point is produced; FindIntersection falls back to a
                // nearest candidate, so this always yields one entry.
                var single = new List<GeoPoint>();
                single.Add(FindIntersection(other, range, depth, otherDepth, swapped));
                return single;
            }

            // Both probe pieces start from points reached by Destination along other's
            // NorthBearing, at constant fractions of other's length; startCell runs from
            // other.MinPoint and endCell runs to other.MaxPoint.
            startCell = other.CellBetween(other.MinPoint, other.Destination(other.MinPoint, other.NorthBearing, FactorTimesDistance.Of(NumericConstants.GetDouble(3812), other.ComputeLength())));
            endCell = other.CellBetween(other.Destination(other.MinPoint, other.NorthBearing, FactorTimesDistance.Of(NumericConstants.GetDouble(3820), other.ComputeLength())), other.MaxPoint);
            startHit = startCell.Within(this, otherDepth, depth);
            endHit = endCell.Within(this, otherDepth, depth);
            List<GeoPoint> combined;

            // When both pieces meet this cell, each contributes one point. Only an unswapped call
            // re-sorts here; a swapped result is left for the caller to order.
            if (startHit & endHit)
            {
                var both = new List<GeoPoint>();
                both.Add(startCell.FindIntersection(this, range, otherDepth, depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3828)));
                both.Add(endCell.FindIntersection(this, range, otherDepth, depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3832)));
                combined = both;

                if (!swapped)
                    combined = SortFromCenter(combined).ToList();

                return combined;
            }

            forward = other.Destination(other.MinPoint, other.NorthBearing, FactorTimesDistance.Of(NumericConstants.GetDouble(3836), other.ComputeLength()));
            backward = other.Destination(other.MinPoint, other.NorthBearing, FactorTimesDistance.Of(NumericConstants.GetDouble(3844), other.ComputeLength()));
            // A middle piece between the two fractional points. If it meets this cell, the search
            // narrows to the piece that includes it plus whichever end piece hit, or to the middle
            // alone.
            span = other.CellBetween(forward, backward);

            if (span.Within(this, otherDepth, depth))
            {
                if (startHit)
                    return other.CellBetween(other.MinPoint, backward).Intersections(this, range, otherDepth, depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3852));

                if (endHit)
                    return other.CellBetween(forward, other.MaxPoint).Intersections(this, range, otherDepth, depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3856));

                return span.Intersections(this, range, otherDepth, depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3860));
            }

            if (startHit)
                return startCell.Intersections(this, range, otherDepth, depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3864));

            if (endHit)
                return endCell.Intersections(this, range, otherDepth, depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3868));

            // Last resort: ends of either cell, and other's Center, that lie within MatchTolerance
            // of the opposite cell. Each is stored either directly or through Reflect, depending
            // on swapped.
            var nearby = new List<GeoPoint>();

            if (other.IsNear(MinPoint, MatchTolerance))
                nearby.Add(swapped ? other.Reflect(MinPoint) : MinPoint);
            if (other.IsNear(MaxPoint, MatchTolerance))
                nearby.Add(swapped ? other.Reflect(MaxPoint) : MaxPoint);
            if (IsNear(other.MinPoint, MatchTolerance))
                nearby.Add(swapped ? other.MinPoint : Reflect(other.MinPoint));
            if (IsNear(other.Center(), MatchTolerance))
                nearby.Add(swapped ? other.Center() : Reflect(other.Center()));
            if (IsNear(other.MaxPoint, MatchTolerance))
                nearby.Add(swapped ? other.MaxPoint : Reflect(other.MaxPoint));

            // Each entry is compared with the one before it and dropped when the CellBetween
            // distance between them is under range.
            int index = NumericConstants.GetInt32(3872);

            while (index < nearby.Count)
            {
                if (DistanceLess.Test(CellBetween(nearby[index - NumericConstants.GetInt32(3876)], nearby[index]).ComputeLength(), range))
                    nearby.RemoveAt(index);

                index += NumericConstants.GetInt32(3880);
            }

            return (swapped ? other : this).SortFromCenter(nearby).ToList();
        }

        /// <summary>
        /// Tries the first-intersection descent and falls back to the nearest candidate when that
        /// yields an invalid point.
        /// </summary>
        private GeoPoint FindIntersection(GeoCell other, Distance range, int depth, int otherDepth, bool swapped)
        {
            GeoPoint first = FindFirstIntersection(other, range, depth, otherDepth, NumericConstants.GetInt32(3884) != 0, swapped);

            if (GeoPointValid.Test(ref first))
                return first;

            return FindNearestIntersection(other, range, depth, otherDepth, swapped);
        }

        /// <summary>
        /// Alternates roles at each level: it halves other and recurses with that half as the
        /// caller, toggling swapped. The length-under-range stop is checked only on unswapped
        /// levels. At the stop, MinPoint is returned when accept is set or Within holds; otherwise
        /// the invalid point is returned.
        /// </summary>
        private GeoPoint FindFirstIntersection(GeoCell other, Distance range, int depth, int otherDepth, bool accept, bool swapped)
        {
            if (!swapped)
            {
                if (DistanceLess.Test(ComputeLength(), range))
                {
                    if (accept || Within(other, depth, otherDepth))
                        return MinPoint;

                    return InvalidGeoPoint.Get();
                }
            }

            GeoCell half = other.FirstHalf();

            // The first half is preferred; the second half is used whenever the first half does
            // not meet this cell, without its own Within check.
            if (half.Within(this, otherDepth + NumericConstants.GetInt32(3888), depth))
                return half.FindFirstIntersection(this, range, otherDepth + NumericConstants.GetInt32(3892), depth, NumericConstants.GetInt32(3896) != 0, (swapped ? 1 : 0) == NumericConstants.GetInt32(3900));

            return other.SecondHalf().FindFirstIntersection(this, range, otherDepth + NumericConstants.GetInt32(3904), depth, NumericConstants.GetInt32(3908) != 0, (swapped ? 1 : 0) == NumericConstants.GetInt32(3912));
        }

        /// <summary>
        /// Descends like FindFirstIntersection but checks both halves. When neither half meets this
        /// cell, it scores five candidate points by the geodesic distance between each point and
        /// its Reflect image and returns the closest, in the form swapped asks for.
        /// </summary>
        private GeoPoint FindNearestIntersection(GeoCell other, Distance range, int depth, int otherDepth, bool swapped)
        {
            if (!swapped)
            {
                if (DistanceLess.Test(ComputeLength(), range))
                    return MinPoint;
            }

            GeoCell firstHalf = other.FirstHalf();
            GeoCell secondHalf = other.SecondHalf();

            if (firstHalf.Within(this, otherDepth + NumericConstants.GetInt32(3916), depth))
                return firstHalf.FindNearestIntersection(this, range, otherDepth + NumericConstants.GetInt32(3920), depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3924));

            if (secondHalf.Within(this, otherDepth + NumericConstants.GetInt32(3928), depth))
                return secondHalf.FindNearestIntersection(this, range, otherDepth + NumericConstants.GetInt32(3932), depth, (swapped ? 1 : 0) == NumericConstants.GetInt32(3936));

            GeoPoint reflectedMin = other.Reflect(MinPoint);
            GeoPoint reflectedMax = other.Reflect(MaxPoint);
            GeoPoint otherMin = Reflect(other.MinPoint);
            GeoPoint otherCenter = Reflect(other.Center());
            GeoPoint otherMax = Reflect(other.MaxPoint);
            var distances = new List<Distance>();
            distances.Add(new GeodesicLine(MinPoint, reflectedMin).ComputeLength());
            distances.Add(new GeodesicLine(MaxPoint, reflectedMax).ComputeLength());
            distances.Add(new GeodesicLine(other.MinPoint, otherMin).ComputeLength());
            distances.Add(new GeodesicLine(other.Center(), otherCenter).ComputeLength());
            distances.Add(new GeodesicLine(other.MaxPoint, otherMax).ComputeLength());

            // IndexOf returns the first position of the minimum, so on ties the earlier candidate
            // wins: this cell's ends, then other's MinPoint, Center and MaxPoint.
            switch (distances.IndexOf(distances.Min()))
            {
                case 0:
                    if (!swapped)
                        return MinPoint;
                    return reflectedMin;

                case 1:
                    if (!swapped)
                        return MaxPoint;
                    return reflectedMax;

                case 2:
                    if (!swapped)
                        return otherMin;
                    return other.MinPoint;

                case 3:
                    if (!swapped)
                        return otherCenter;
                    return other.Center();

                case 4:
                    if (!swapped)
                        return otherMax;
                    return other.MaxPoint;

                default:
                    throw InvalidOperationExceptionFactory.Create("Unexpected index");
            }
        }

        /// <summary>
        /// True result when other is near either of this cell's ends; MinPoint is checked first.
        /// </summary>
        private bool TouchesEnds(GeoCell other, Distance tolerance)
        {
            if (!other.IsNear(MinPoint, tolerance))
                return other.IsNear(MaxPoint, tolerance);

            return NumericConstants.GetInt32(3940) != 0;
        }

        /// <summary>
        /// Decides whether point lies near this cell, from cheap tests to costly ones. A rectangle
        /// sized from tolerance must touch Bounds; the point must not already match its Reflect
        /// image; and the image must lie on the cell by the triangle test. Pole-crossing cells must
        /// also pass the triangle test on each half around Center.
        /// </summary>
        internal bool IsNear(GeoPoint point, Distance tolerance)
        {
            if (!GeoPointsClose.Test(ref point, MinPoint, tolerance) || !GeoPointsClose.Test(ref point, MaxPoint, tolerance))
                return NumericConstants.GetInt32(3944) != 0;

            // The buffer width is the tolerance in the unit chosen by a constant, scaled by two
            // constants and truncated to int before BufferedCylRect uses it.
            int cells = (int)(DistanceInUnits.Get(ref tolerance, (Distance.Units)NumericConstants.GetInt32(3948)) / NumericConstants.GetDouble(3952) * NumericConstants.GetDouble(3960));
            CylRect area;
            GeoPoint reflected;
            Distance toStart, toEnd;
            GeoPoint center;
            Distance reflectedToCenter, startToCenter, centerToEnd;
            CylRect pointRect = new CylRect(point);
            area = BufferedCylRect.Of(ref pointRect, cells, cells);

            // A buffer that reaches either latitude limit is rebuilt with the same north and south
            // but longitude edges from constants.
            if (CylRectNorth.Get(ref area) == MaxLatitudeUnits.Get() || CylRectSouth.Get(ref area) == -MaxLatitudeUnits.Get())
                CylRectFromEdges.Assign(ref area, CylRectNorthDegrees.Get(ref area), CylRectSouthDegrees.Get(ref area), NumericConstants.GetDouble(3968), NumericConstants.GetDouble(3976), (AngleUnits)NumericConstants.GetInt32(3984));

            pointRect = Bounds;

            if (!CylRectsIntersect.Test(ref pointRect, ref area))
                return NumericConstants.GetInt32(3988) != 0;

            reflected = Reflect(point);

            if (GeoPointsClose.Test(ref point, reflected, tolerance))
                return NumericConstants.GetInt32(3992) != 0;

            toStart = CellBetween(reflected, MinPoint).ComputeLength();
            toEnd = CellBetween(reflected, MaxPoint).ComputeLength();

            // Triangle test: the two distances from the image to the ends add up to the cell
            // length when the image lies on the cell. For a 1000 m cell, an image 400 m and 600 m
            // from the ends sums to 1000 m and passes; 700 m and 600 m sums to 1300 m and exceeds
            // the length plus slack.
            if (DistanceGreater.Test(DistanceSum.Of(toStart, toEnd), DistanceSum.Of(ComputeLength(), DistanceFromMeters.Create(NumericConstants.GetDouble(3996)))))
                return NumericConstants.GetInt32(4004) != 0;

            if (!CrossesPole)
                return NumericConstants.GetInt32(4008) != 0;

            center = Center();
            reflectedToCenter = CellBetween(reflected, center).ComputeLength();
            startToCenter = CellBetween(MinPoint, center).ComputeLength();
            centerToEnd = DistanceDifference.Of(ComputeLength(), startToCenter);

            // For pole-crossing cells the same test is applied to each half, with one metre of
            // slack.
            if (DistanceGreater.Test(DistanceSum.Of(toStart, reflectedToCenter), DistanceSum.Of(startToCenter, Distance.Metre)))
                return NumericConstants.GetInt32(4012) != 0;

            if (DistanceGreater.Test(DistanceSum.Of(reflectedToCenter, toEnd), DistanceSum.Of(centerToEnd, Distance.Metre)))
                return NumericConstants.GetInt32(4016) != 0;

            return NumericConstants.GetInt32(4020) != 0;
        }

        /// <summary>
        /// Keeps a point that IsBetween accepts; otherwise returns the nearer end. Ties go to
        /// MaxPoint because only a strictly shorter start distance picks MinPoint, so 300 m versus
        /// 500 m picks MinPoint.
        /// </summary>
        private GeoPoint SnapToEnd(GeoPoint point)
        {
            if (IsBetween(point))
                return point;

            Distance toStart = CellBetween(MinPoint, point).ComputeLength();
            Distance toEnd = CellBetween(MaxPoint, point).ComputeLength();

            if (!DistanceShorter.Test(toStart, toEnd))
                return MaxPoint;

            return MinPoint;
        }

        /// <summary>
        /// Exact equality with an end gives a constant result. Otherwise the bearing from MinPoint
        /// is measured against NorthBearing, and the bearing from MaxPoint against the opposite of
        /// SouthBearing. Only when the start offset is below NorthWestLimit is the end offset
        /// tested.
        /// </summary>
        private bool IsBetween(GeoPoint point)
        {
            if (GeoPointEquals.Test(ref point, MinPoint) || GeoPointEquals.Test(ref point, MaxPoint))
                return NumericConstants.GetInt32(4024) != 0;

            Bearing fromStart = BearingBetween(MinPoint, point);
            Bearing fromEnd = BearingBetween(MaxPoint, point);
            Bearing endOffset;
            Bearing offset = BearingDifference.Of(fromStart, NorthBearing);
            Bearing startOffset = AbsoluteBearing.Of(ref offset);
            offset = SouthBearing;
            offset = BearingDifference.Of(fromEnd, OppositeBearing.Of(ref offset));
            endOffset = AbsoluteBearing.Of(ref offset);

            if (BearingBelow.Test(startOffset, NorthWestLimit))
                return BearingBelow.Test(endOffset, NorthWestLimit);

            return NumericConstants.GetInt32(4028) != 0;
        }

        /// <summary>
        /// Asks CheckCrossing from this cell's view first. The other cell's view is consulted only
        /// when the first check passes without marking the result partial.
        /// </summary>
        private bool Crosses(GeoCell other)
        {
            bool partial;

            if (CheckCrossing(other, NumericConstants.GetInt32(4032) != 0, NumericConstants.GetInt32(4036) != 0, NumericConstants.GetInt32(4040) != 0, out partial))
            {
                if (partial || other.CheckCrossing(this, NumericConstants.GetInt32(4044) != 0, NumericConstants.GetInt32(4048) != 0, NumericConstants.GetInt32(4052) != 0, out partial))
                    return NumericConstants.GetInt32(4056) != 0;
            }

            return NumericConstants.GetInt32(4060) != 0;
        }

        /// <summary>
        /// Maps the classification to a result. Partial may hand off to the other cell, using flag
        /// as its fromEnd. Crossing may retry once from the opposite end; the retry's allowRetry
        /// comes from a constant. Any value outside the four outcomes throws.
        /// </summary>
        private bool CheckCrossing(GeoCell other, bool fromEnd, bool allowRetry, bool allowSwap, out bool partial)
        {
            partial = NumericConstants.GetInt32(4064) != 0;
            bool? flag;
            Outcome outcome = Classify(other, fromEnd, out flag);

            switch (outcome)
            {
                case Outcome.Unknown:
                    return NumericConstants.GetInt32(4068) != 0;

                case Outcome.Partial:
                    partial = NumericConstants.GetInt32(4072) != 0;

                    if (!allowSwap)
                        return NumericConstants.GetInt32(4076) != 0;

                    bool ignored;
                    // NullableBoolValue reads flag, which Combine sets only on the branches that
                    // return the partial-style outcome.
                    return other.CheckCrossing(this, NullableBoolValue.Get(ref flag), NumericConstants.GetInt32(4080) != 0, NumericConstants.GetInt32(4084) != 0, out ignored);

                case Outcome.Contained:
                    return NumericConstants.GetInt32(4088) != 0;

                case Outcome.Crossing:
                    if (!allowRetry)
                        return NumericConstants.GetInt32(4092) != 0;

                    return CheckCrossing(other, (fromEnd ? 1 : 0) == NumericConstants.GetInt32(4096), NumericConstants.GetInt32(4100) != 0, allowSwap, out partial);

                default:
                    throw InvalidOperationExceptionFactory.Create(string.Format("Enumeration {0} not supported", outcome));
            }
        }

        /// <summary>
        /// Classifies where the other cell's two ends fall relative to this cell, measured from the
        /// start or the end depending on fromEnd.
        /// </summary>
        private Outcome Classify(GeoCell other, bool fromEnd, out bool? flag)
        {
            Side startSide = SideOf(other.MinPoint, fromEnd);
            Side endSide = SideOf(other.MaxPoint, fromEnd);
            return Combine(startSide, endSide, out flag);
        }

        /// <summary>
        /// Combines two sides into an outcome by comparing the side values, cast to int, against
        /// constants and Opposite. flag stays null except on the two branches that set it.
        /// </summary>
        private static Outcome Combine(Side start, Side end, out bool? flag)
        {
            flag = null;

            // Either side matching the constant short-circuits before any pairing logic.
            if ((int)start == NumericConstants.GetInt32(4104) || (int)end == NumericConstants.GetInt32(4108))
                return (Outcome)NumericConstants.GetInt32(4112);

            if (start == Side.SouthWest || (int)start == NumericConstants.GetInt32(4116))
            {
                if (end == Opposite(start))
                    return (Outcome)NumericConstants.GetInt32(4120);

                if ((start == Side.SouthWest && (int)end == NumericConstants.GetInt32(4124)) || ((int)start == NumericConstants.GetInt32(4128) && (int)end == NumericConstants.GetInt32(4132)))
                {
                    flag = NumericConstants.GetInt32(4136) != 0;
                    return (Outcome)NumericConstants.GetInt32(4140);
                }

                return (Outcome)NumericConstants.GetInt32(4144);
            }

            if ((end == Side.SouthWest && (int)start == NumericConstants.GetInt32(4148)) || ((int)end == NumericConstants.GetInt32(4152) && (int)start == NumericConstants.GetInt32(4156)))
            {
                flag = NumericConstants.GetInt32(4160) != 0;
                return (Outcome)NumericConstants.GetInt32(4164);
            }

            return (Outcome)NumericConstants.GetInt32(4168);
        }

        /// <summary>
        /// Measures a point's side against one end of this cell. If GeoPointsClose.Test fails for
        /// that end and the point at a millimetre, a constant side is returned without reading any
        /// bearing.
        /// </summary>
        private Side SideOf(GeoPoint point, bool fromEnd)
        {
            Bearing bearing;
            GeoPoint end;

            if (fromEnd)
            {
                end = MaxPoint;

                if (!GeoPointsClose.Test(ref end, point, Distance.Millimetre))
                    return (Side)NumericConstants.GetInt32(4172);

                // From the end, the reference direction is the opposite of SouthBearing; from the
                // start it is NorthBearing. The bearing difference to the point is then
                // classified.
                Bearing toPoint = BearingBetween(MaxPoint, point);
                Bearing south = SouthBearing;
                bearing = BearingDifference.Of(toPoint, OppositeBearing.Of(ref south));
            }
            else
            {
                end = MinPoint;

                if (!GeoPointsClose.Test(ref end, point, Distance.Millimetre))
                    return (Side)NumericConstants.GetInt32(4176);

                bearing = BearingDifference.Of(BearingBetween(MinPoint, point), NorthBearing);
            }

            return SideFromBearing(bearing);
        }

        /// <summary>
        /// Tests run in order and the first match wins, so SouthWestLimit is checked on the
        /// absolute bearing before any signed limit is read; reordering these changes the result.
        /// </summary>
        private static Side SideFromBearing(Bearing bearing)
        {
            if (BearingDegreesAtLeast.Test(AbsoluteBearing.Of(ref bearing), SouthWestLimit))
                return (Side)NumericConstants.GetInt32(4180);

            if (BearingBelow.Test(bearing, NorthWestLimit))
                return (Side)NumericConstants.GetInt32(4184);

            if (BearingBelow.Test(bearing, NorthEastLimit))
                return (Side)NumericConstants.GetInt32(4188);

            if (BearingDegreesAtMost.Test(bearing, NorthEastLimit))
                return (Side)NumericConstants.GetInt32(4192);

            if (BearingDegreesAtLeast.Test(bearing, NorthLimit))
                return (Side)NumericConstants.GetInt32(4196);

            return (Side)NumericConstants.GetInt32(4200);
        }

        /// <summary>
        /// Swaps the four diagonal sides by constants; North, South and any other value come back
        /// unchanged.
        /// </summary>
        private static Side Opposite(Side side)
        {
            switch (side)
            {
                case Side.SouthWest:
                    return (Side)NumericConstants.GetInt32(4204);

                case Side.NorthWest:
                    return (Side)NumericConstants.GetInt32(4208);

                case Side.NorthEast:
                    return (Side)NumericConstants.GetInt32(4212);

                case Side.SouthEast:
                    return (Side)NumericConstants.GetInt32(4216);

                default:
                    return side;
            }
        }

        private Distance DistanceKey(GeoPoint point)
        {
            Bearing bearing = BearingDifference.Of(NorthBearing, BearingBetween(MinPoint, point));
            return FactorTimesDistance.Of(BearingSine.Of(ref bearing), ComputeDistance(MinPoint, point));
        }

        private Distance ItemDistanceKey<TItem>(TItem item) where TItem : IHasPoint
        {
            Bearing bearing = BearingDifference.Of(NorthBearing, BearingBetween(MinPoint, item.Point));
            return FactorTimesDistance.Of(BearingSine.Of(ref bearing), ComputeDistance(MinPoint, item.Point));
        }

        /// <summary>
        /// Length along CellBetween from MinPoint to the point; used as the SortFromCenter key.
        /// </summary>
        private Distance CenterDistance(GeoPoint point)
        {
            return CellBetween(MinPoint, point).ComputeLength();
        }

        /// <summary>
        /// Combine produces these values by casting constants, so their numbers must stay as
        /// declared.
        /// </summary>
        private enum Outcome
        {
            Unknown = 0,
            Partial = 1,
            Contained = 2,
            Crossing = 3,
        }

        /// <summary>
        /// Lets SortByDistance order arbitrary items by the point each exposes.
        /// </summary>
        public interface IHasPoint
        {
            GeoPoint Point { get; }
        }

        /// <summary>
        /// SideOf, SideFromBearing and Opposite produce these values through integer casts of
        /// constants, so reordering or renumbering them changes those results.
        /// </summary>
        private enum Side
        {
            SouthWest = 0,
            NorthWest = 1,
            NorthEast = 2,
            SouthEast = 3,
            North = 4,
            South = 5,
        }
    }
}
