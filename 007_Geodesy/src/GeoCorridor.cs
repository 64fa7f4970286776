/*
 * Models one leg of a route, either a circular arc around a centre point or a straight geodesic
 * leg, and turns it into bounding rectangles and lists of sample points. A leg stores only the
 * point where it begins, and the far end is passed in on each call to ToCylRect, AppendSegment and
 * Intersects, so one leg can be evaluated against different end points. Arcs are expanded by
 * stepping a bearing from the centre at a fixed radius, using a step size from GetStepAngle and
 * the static _trigTable. Straight legs are split recursively by SubdivideLine. Intersects bounds
 * both legs with cylindrical rectangles, moves longitudes onto a common reference and hands the
 * planar test to the nested LatLon type, with many flags, counts and thresholds read from
 * NumericConstants lookups.
 */
using System.Collections.Generic;
using Zalvedor.Core.Geo;

namespace Geodesy
{
    /// <summary>
    /// A value type, so each copy carries its own fields. GetStepAngle can overwrite _isArc, and
    /// that change is seen only through the variable the method was called on.
    /// </summary>
    public struct GeoCorridor
    {
        public static double SmoothnessFactor { get; private set; }
        /// <summary>
        /// Shared by all instances and read only by LookupTable, so it must be filled far enough to
        /// cover the clamped index before any arc is expanded.
        /// </summary>
        private static double[] _trigTable;
        private GeoPoint _start;
        /// <summary>
        /// Selects the arc branch of AppendSegment. Both constructors set it from a
        /// NumericConstants flag rather than from which constructor ran, and GetStepAngle may
        /// overwrite it.
        /// </summary>
        private bool _isArc;
        private bool _clockwise;
        private GeoPoint _center;
        /// <summary>
        /// Point on the circle midway in bearing between start and end, computed once by
        /// ComputeMid. AppendSegment compares it with the start and the target to catch a special
        /// sweep case.
        /// </summary>
        private GeoPoint _mid;
        /// <summary>
        /// Geodesic distance from _center to _start for arcs, and zero for straight legs.
        /// </summary>
        private Distance _radius;

        public GeoCorridor(GeoPoint center, GeoPoint start, GeoPoint end, bool clockwise)
        {
            _center = center;
            _start = start;
            _clockwise = clockwise;
            // ComputeMid is static and sees the end point only here. The end is not stored, so
            // later calls must pass it again.
            _mid = ComputeMid(center, start, end, clockwise);
            _isArc = NumericConstants.GetInt32(840) != 0;
            // The radius is measured to start only, and the distance from the centre to end is
            // never checked against it.
            _radius = new GeodesicLine(center, start).ComputeLength();
        }

        public GeoCorridor(GeoPoint start, GeoPoint end)
        {
            _start = start;
            _clockwise = NumericConstants.GetInt32(844) != 0;
            // Straight legs have no centre or mid, so both hold the invalid marker point.
            // ToCylRect and GetQuadrant read these fields whenever HasMidPoint reports true.
            _center = InvalidGeoPoint.Get();
            _mid = InvalidGeoPoint.Get();
            _isArc = NumericConstants.GetInt32(848) != 0;
            _radius = Distance.Zero;
        }

        internal static bool Intersects(GeoCorridor first, GeoPoint firstPoint, GeoCorridor second, GeoPoint secondPoint)
        {
            GeoPoint firstEnd = firstPoint;
            GeoPoint secondEnd = secondPoint;
            // Each rectangle spans the corridor's stored start, read through End, to the point
            // passed for it, plus quadrant extreme points when HasMidPoint is true.
            CylRect firstRect = first.ToCylRect(firstEnd);
            CylRect secondRect = second.ToCylRect(secondEnd);
            // The cheap bounding test runs first, so disjoint rectangles return before any
            // per-point work.
            if (!CylRectsIntersect.Test(ref secondRect, ref firstRect))
                return NumericConstants.GetInt32(304) != 0;
            // End returns each corridor's _start, so each tested segment runs from the stored
            // start to the point passed for that corridor.
            GeoPoint firstOrigin = first.End;
            GeoPoint secondOrigin = second.End;
            secondRect = CylRectUnion.Of(ref secondRect, ref firstRect);
            double referenceLon;
            LatLon firstTo, secondFrom, secondTo;
            // The union's centre longitude becomes the shared reference, and AlignLongitude shifts
            // each of the four endpoints relative to it so they are compared within one longitude
            // range.
            SPoint center = CylRectCenter.Get(ref secondRect);
            referenceLon = SPointLongitudeDegrees.Get(ref center);
            Angle angle = GeoLatitude.Get(ref firstOrigin);
            double firstFromLat = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref firstOrigin);
            LatLon firstFrom = new LatLon(firstFromLat, AlignLongitude(AngleDegrees.Get(ref angle), referenceLon));
            angle = GeoLatitude.Get(ref firstEnd);
            double firstToLat = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref firstEnd);
            firstTo = new LatLon(firstToLat, AlignLongitude(AngleDegrees.Get(ref angle), referenceLon));
            angle = GeoLatitude.Get(ref secondOrigin);
            double secondFromLat = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref secondOrigin);
            secondFrom = new LatLon(secondFromLat, AlignLongitude(AngleDegrees.Get(ref angle), referenceLon));
            angle = GeoLatitude.Get(ref secondEnd);
            double secondToLat = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref secondEnd);
            secondTo = new LatLon(secondToLat, AlignLongitude(AngleDegrees.Get(ref angle), referenceLon));
            // Only the straight chords between the endpoints are tested here. The bulge of an arc
            // matters only through the rectangle test above.
            return LatLon.SegmentsIntersect(firstFrom, firstTo, secondFrom, secondTo);
        }

        public GeoPoint End
        {
            get
            {
                // Returns the stored start point, the point where the leg begins. The other end is
                // always supplied by the caller.
                return _start;
            }
        }

        public GeoPoint Start
        {
            get
            {
                // Returns _center, which holds the invalid marker for legs built by the
                // two-argument constructor.
                return _center;
            }
        }

        public GeoPoint Mid
        {
            get
            {
                return _mid;
            }
        }

        public bool HasMidPoint
        {
            get
            {
                // Reads no field, so every instance, whether arc or straight, reports the same
                // value. ToCylRect and AlmostEquals branch on it.
                return NumericConstants.GetInt32(308) != 0;
            }
        }

        /// <summary>
        /// Compares the stored start points first, then whether both sides report a mid point, then
        /// the mid points. Each check can end the comparison with its own NumericConstants flag,
        /// and direction, centre and radius are never compared.
        /// </summary>
        internal bool AlmostEquals(GeoCorridor other, Distance tolerance)
        {
            GeoPoint point = End;
            if (GeoPointsClose.Test(ref point, other.End, tolerance))
                return NumericConstants.GetInt32(312) != 0;
            if (HasMidPoint != other.HasMidPoint)
                return NumericConstants.GetInt32(316) != 0;
            if (HasMidPoint)
            {
                point = Mid;
                if (GeoPointsClose.Test(ref point, other.Mid, tolerance))
                    return NumericConstants.GetInt32(320) != 0;
            }
            return NumericConstants.GetInt32(324) != 0;
        }

        public bool IsClockwise
        {
            get
            {
                return _clockwise;
            }
        }

        /// <summary>
        /// Begins with the rectangle spanning the stored start and the given point. When
        /// HasMidPoint is true, it widens that rectangle with points on the circle at quadrant
        /// bearings, because an arc can reach beyond both of its endpoints.
        /// </summary>
        public CylRect ToCylRect(GeoPoint point)
        {
            CylRect cylinder = default(CylRect);
            CylRectFromGeoCorners.Assign(ref cylinder, End, point);
            if (HasMidPoint)
            {
                // Quadrants are taken relative to _center, and GetQuadrant aligns each longitude
                // to the centre's before comparing.
                int startQuadrant = GetQuadrant(_center, _start);
                int endQuadrant = GetQuadrant(_center, point);
                if (startQuadrant == endQuadrant)
                {
                    // Both ends fall in one quadrant. If the turning sign from GetOrientation,
                    // with point as pivot, disagrees with IsClockwise, every quadrant point in the
                    // loop's index range is added. Otherwise the endpoint rectangle is kept as it
                    // is.
                    if ((GetOrientation(_center, _start, point) > NumericConstants.GetInt32(328)) != IsClockwise)
                    {
                        Distance radius = _radius;
                        for (int quadrant = NumericConstants.GetInt32(332); quadrant < NumericConstants.GetInt32(340); quadrant += NumericConstants.GetInt32(336))
                        {
                            cylinder = CylRectPointUnion.Of(ref cylinder, new SPoint(GetQuadrantPoint(_center, radius, quadrant)));
                        }
                    }
                }
                else
                {
                    Distance radius = _radius;
                    if (IsClockwise)
                    {
                        // Clockwise travel steps the quadrant index forward from the start
                        // quadrant, masking after each step, and adds each visited quadrant's
                        // point until endQuadrant is reached. The loop stops only if the masked
                        // sequence reaches endQuadrant, so GetQuadrant's results must lie in the
                        // range the mask produces.
                        for (int quadrant = startQuadrant; quadrant != endQuadrant; quadrant = (quadrant + NumericConstants.GetInt32(344)) & NumericConstants.GetInt32(348))
                        {
                            cylinder = CylRectPointUnion.Of(ref cylinder, new SPoint(GetQuadrantPoint(_center, radius, quadrant)));
                        }
                    }
                    else
                    {
                        // Counter-clockwise travel steps the index backward with the same stopping
                        // rule. The point's index is offset by a constant and masked before
                        // lookup, so it differs from the loop index.
                        for (int quadrant = startQuadrant; quadrant != endQuadrant; quadrant = (quadrant - NumericConstants.GetInt32(360)) & NumericConstants.GetInt32(364))
                        {
                            cylinder = CylRectPointUnion.Of(ref cylinder, new SPoint(GetQuadrantPoint(_center, radius, (quadrant + NumericConstants.GetInt32(352)) & NumericConstants.GetInt32(356))));
                        }
                    }
                }
            }
            return cylinder;
        }

        /// <summary>
        /// Appends points that approximate the leg from the stored start to point, choosing the arc
        /// or straight branch by _isArc.
        /// </summary>
        public void AppendSegment(ref List<SPoint> points, GeoPoint point, Distance tolerance)
        {
            // The list is passed by ref, so a list created here reaches the caller.
            if (points == null)
            {
                points = SPointListFactory.Create();
            }
            Distance radius;
            double step;
            GeodesicLine startLine;
            Bearing startBearing;
            Bearing endBearing;
            Bearing sweep;
            double sweepAngle;
            int count;
            Bearing stepBearing = default(Bearing);
            if (_isArc)
            {
                radius = _radius;
                // GetStepAngle may overwrite _isArc as a side effect. The branch for this call has
                // already been chosen.
                step = GetStepAngle(radius, tolerance);
                startLine = new GeodesicLine(_center, _start);
                GeodesicLine endLine = new GeodesicLine(_center, point);
                startBearing = startLine.NorthBearing;
                endBearing = endLine.NorthBearing;
                // The sweep is measured from the start bearing to the end bearing in the travel
                // direction, so the order of the arguments depends on _clockwise.
                sweep = _clockwise ? BearingDifference.Of(endBearing, startBearing) : BearingDifference.Of(startBearing, endBearing);
                sweepAngle = BearingDegrees.Get(ref sweep);
                // When start and target are not close, but _mid is close to both of them, the
                // computed sweep is replaced by a fixed NumericConstants value.
                if (!GeoPointsClose.Test(ref _start, point, new Distance(NumericConstants.GetDouble(368), (Distance.Units)NumericConstants.GetInt32(376))))
                {
                    if (GeoPointsClose.Test(ref _mid, _start, new Distance(NumericConstants.GetDouble(380), (Distance.Units)NumericConstants.GetInt32(388))))
                    {
                        if (GeoPointsClose.Test(ref _mid, point, new Distance(NumericConstants.GetDouble(392), (Distance.Units)NumericConstants.GetInt32(400))))
                        {
                            sweepAngle = NumericConstants.GetDouble(404);
                        }
                    }
                }
                // A step below a minimum gives a fixed count, which also avoids dividing by a tiny
                // step. Otherwise the count is sweep divided by step, truncated by the int cast.
                // For example, a sweep of 95 with a step of 10 gives 9.5, which truncates to 9.
                count = (int)(step < NumericConstants.GetDouble(412) ? NumericConstants.GetDouble(420) : sweepAngle / step);
                BearingFromValue.Assign(ref stepBearing, step, (AngleUnits)NumericConstants.GetInt32(428));

                // Compass bearings increase clockwise, so counter-clockwise travel negates the
                // step.
                if (!IsClockwise)
                {
                    stepBearing = BearingNegation.Of(stepBearing);
                }
                for (int index = NumericConstants.GetInt32(432); index < count; index += NumericConstants.GetInt32(436))
                {
                    // Sample number index lies at the start bearing plus index steps, at the fixed
                    // _radius from _center.
                    Bearing bearing = BearingSum.Of(startBearing, BearingMultiple.Of(stepBearing, index));
                    GeodesicLine line = new GeodesicLine(_center, bearing, radius);
                    SPointListAdder.Append(points, new SPoint(line.MaxPoint));
                }
                // The target itself is appended last, so truncation in count never leaves the
                // drawn arc short of the end.
                SPointListAdder.Append(points, new SPoint(point));
                return;
            }
            SubdivideLine(ref points, _start, point, tolerance);
        }

        /// <summary>
        /// Recursively halves a geodesic until a curvature estimate fits the tolerance, appending
        /// points in travel order. The from point is never appended here, only midpoints and to, so
        /// the caller's list should already end with the start.
        /// </summary>
        private void SubdivideLine(ref List<SPoint> points, GeoPoint from, GeoPoint to, Distance tolerance)
        {
            double lonDelta;
            double latDelta;
            double maxLat;
            GeodesicLine line;
            double angle;
            double ratio;
            Angle value = GeoLongitude.Get(ref from);
            double fromLon = AngleDegrees.Get(ref value);
            value = GeoLongitude.Get(ref to);
            lonDelta = AbsoluteValue.Of(fromLon - AngleDegrees.Get(ref value));
            // A longitude difference above a threshold is replaced by a constant minus itself, so
            // the span is measured the other way round.
            if (lonDelta > NumericConstants.GetDouble(440))
            {
                lonDelta = NumericConstants.GetDouble(448) - lonDelta;
            }
            value = GeoPointLatitude.Get(ref from);
            double fromLat = AngleDegrees.Get(ref value);
            value = GeoPointLatitude.Get(ref to);
            latDelta = AbsoluteValue.Of(fromLat - AngleDegrees.Get(ref value));
            value = GeoPointLatitude.Get(ref from);
            double fromAbsLat = AbsoluteValue.Of(AngleDegrees.Get(ref value));
            value = GeoPointLatitude.Get(ref to);
            // Despite its name, maxLat holds the smaller of the two absolute latitudes.
            maxLat = DoubleMinMax.Min(fromAbsLat, AbsoluteValue.Of(AngleDegrees.Get(ref value)));
            line = new GeodesicLine(from, to);
            // The steepness of the leg is taken from the ratio of the latitude span to the
            // longitude span. A zero longitude span makes this a division by zero.
            angle = AbsoluteValue.Of(ArcSine.Of(latDelta / lonDelta));
            if (angle > NumericConstants.GetDouble(456))
            {
                angle = NumericConstants.GetDouble(464) - angle;
            }
            // The ratio grows with both steepness and latitude. Multiplied by the leg length, it
            // is compared with a scaled tolerance to decide whether to split.
            ratio = angle / NumericConstants.GetDouble(472) * (maxLat / NumericConstants.GetDouble(480));
            if (DistanceGreater.Test(DistanceTimesFactor.Of(line.ComputeLength(), ratio), DistanceTimesFactor.Of(tolerance, NumericConstants.GetDouble(488))))
            {
                // The first half is recursed before the second so that appended points stay in
                // travel order. Both halves share line.Center().
                SubdivideLine(ref points, from, line.Center(), tolerance);
                SubdivideLine(ref points, line.Center(), to, tolerance);
                return;
            }
            // This is a second split rule, for legs whose latitude span times latitude and whose
            // steepness both pass their thresholds, even when the length test did not split them.
            if (latDelta * maxLat > NumericConstants.GetDouble(496))
            {
                if (angle > NumericConstants.GetDouble(504))
                {
                    SubdivideLine(ref points, from, line.Center(), tolerance);
                    SubdivideLine(ref points, line.Center(), to, tolerance);
                    return;
                }
            }
            // The leg is short enough not to split, but steep enough that its geodesic midpoint is
            // added before the end.
            if (angle > NumericConstants.GetDouble(512))
            {
                SPointListAdder.Append(points, new SPoint(line.Center()));
                SPointListAdder.Append(points, new SPoint(to));
                return;
            }
            SPointListAdder.Append(points, new SPoint(to));
        }

        /// <summary>
        /// Turns the tolerance, relative to the radius, into an angular step. A ratio at or above a
        /// threshold returns a fixed step. Otherwise the square root is scaled through LookupTable.
        /// For example, a DistanceRatio of 0.01 gives pi times 0.01, about 0.0314, with a square
        /// root of about 0.177 before scaling.
        /// </summary>
        private double GetStepAngle(Distance radius, Distance tolerance)
        {
            // Side effect: when _isArc is set, it is overwritten with a NumericConstants flag and
            // a debug value is written. AppendSegment has already branched, so later calls on the
            // same variable see the new flag.
            if (_isArc)
            {
                _isArc = NumericConstants.GetInt32(520) != 0;
                DebugValueWriter.Write(NumericConstants.GetDouble(524));
            }
            double ratio = Pi.Get() * DistanceRatio.Of(tolerance, radius);
            if (ratio >= NumericConstants.GetDouble(532))
            {
                return NumericConstants.GetDouble(540);
            }
            double angle = SquareRoot.Of(ratio);
            return NumericConstants.GetDouble(548) * LookupTable(angle);
        }

        /// <summary>
        /// Maps value to a table slot by a linear scale and offset, then truncates. The absolute
        /// value keeps the index non-negative, and indexes at or above a limit are clamped to one
        /// fixed slot. The result is the table entry times value.
        /// </summary>
        private double LookupTable(double value)
        {
            int index = (int)AbsoluteValue.Of(value * NumericConstants.GetDouble(556) + NumericConstants.GetDouble(564));
            if (index >= NumericConstants.GetInt32(572))
            {
                index = NumericConstants.GetInt32(576);
            }
            return _trigTable[index] * value;
        }

        /// <summary>
        /// Classifies point by its latitude offset and its longitude offset from center, after
        /// aligning point's longitude to center's. There are four return paths, and ToCylRect
        /// relies on these results being reachable by its masked stepping.
        /// </summary>
        private int GetQuadrant(GeoPoint center, GeoPoint point)
        {
            double lonDelta;
            Angle angle = GeoLatitude.Get(ref point);
            double pointLat = AngleDegrees.Get(ref angle);
            angle = GeoLatitude.Get(ref center);
            double latDelta = pointLat - AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref point);
            double pointLon = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref center);
            double alignedLon = AlignLongitude(pointLon, AngleDegrees.Get(ref angle));
            angle = GeoLongitude.Get(ref center);
            lonDelta = alignedLon - AngleDegrees.Get(ref angle);

            if (latDelta > NumericConstants.GetDouble(580))
            {
                if (!(lonDelta > NumericConstants.GetDouble(588)))
                {
                    return NumericConstants.GetInt32(596);
                }
                return NumericConstants.GetInt32(600);
            }
            if (!(lonDelta > NumericConstants.GetDouble(604)))
            {
                return NumericConstants.GetInt32(612);
            }
            return NumericConstants.GetInt32(616);
        }

        private GeoPoint GetQuadrantPoint(GeoPoint center, Distance radius, int quadrant)
        {
            // The bearing is linear in quadrant, so consecutive quadrant indexes map to evenly
            // spaced bearings.
            Bearing bearing = BearingFromDegrees.Create(NumericConstants.GetDouble(620) * (quadrant + NumericConstants.GetInt32(628)));
            // For quadrants whose index bits match the mask, the radius is corrected by an offset
            // that grows with the centre's absolute latitude. The offset is clamped by
            // RangeClamp before it scales the radius.
            if ((quadrant & NumericConstants.GetInt32(632)) == 0)
            {
                double ratio = DistanceRatio.Of(radius, new Distance(NumericConstants.GetDouble(636), (Distance.Units)NumericConstants.GetInt32(644)));
                double offset;
                Angle latitude = GeoPointLatitude.Get(ref center);
                offset = ratio * AbsoluteValue.Of(AngleDegrees.Get(ref latitude)) / NumericConstants.GetDouble(648);
                radius = DistanceSum.Of(radius, DistanceTimesFactor.Of(radius, RangeClamp.Of(offset, NumericConstants.GetDouble(656), NumericConstants.GetDouble(664))));
            }
            // Places the point the same way AppendSegment places arc samples: MaxPoint of a
            // geodesic from center at this bearing and radius.
            return new GeodesicLine(center, bearing, radius).MaxPoint;
        }

        /// <summary>
        /// Shifts value by a fixed amount when the reference lies beyond a threshold on one side
        /// and value lies too far away on the other. Only one shift is ever applied, and every
        /// other value comes back unchanged.
        /// </summary>
        private static double AlignLongitude(double value, double reference)
        {
            if (reference > NumericConstants.GetDouble(672))
            {
                if (value < reference - NumericConstants.GetDouble(680))
                {
                    return value + NumericConstants.GetDouble(688);
                }
            }
            else if (reference < NumericConstants.GetDouble(696))
            {
                if (value > reference + NumericConstants.GetDouble(704))
                {
                    return value - NumericConstants.GetDouble(712);
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the sign class of the planar cross product of first and second about pivot,
        /// using raw degrees of longitude and latitude. For example, first at longitude 1 and
        /// latitude 0, second at longitude 0 and latitude 1, and pivot at the origin give 1*1 - 0*0
        /// = 1, which takes the positive branch.
        /// </summary>
        private int GetOrientation(GeoPoint first, GeoPoint second, GeoPoint pivot)
        {
            double latDelta1;
            double lonDelta2;
            double latDelta2;
            double cross;
            Angle angle = GeoLongitude.Get(ref first);
            double firstLon = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref pivot);
            double lonDelta1 = firstLon - AngleDegrees.Get(ref angle);
            angle = GeoLatitude.Get(ref first);
            double firstLat = AngleDegrees.Get(ref angle);
            angle = GeoLatitude.Get(ref pivot);
            latDelta1 = firstLat - AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref second);
            double secondLon = AngleDegrees.Get(ref angle);
            angle = GeoLongitude.Get(ref pivot);
            lonDelta2 = secondLon - AngleDegrees.Get(ref angle);
            angle = GeoLatitude.Get(ref second);
            double secondLat = AngleDegrees.Get(ref angle);
            angle = GeoLatitude.Get(ref pivot);
            latDelta2 = secondLat - AngleDegrees.Get(ref angle);
            cross = lonDelta1 * latDelta2 - lonDelta2 * latDelta1;
            if (cross < NumericConstants.GetDouble(768))
            {
                return NumericConstants.GetInt32(776);
            }
            if (cross > NumericConstants.GetDouble(780))
            {
                return NumericConstants.GetInt32(788);
            }
            return NumericConstants.GetInt32(792);
        }

        /// <summary>
        /// Finds the point on the circle midway in bearing between start and end, at start's
        /// distance from the centre. The average of the two bearings is shifted when the end
        /// bearing is larger but travel is counter-clockwise, or not larger but travel is
        /// clockwise. In those cases, travel does not run through the bearings between the two. A
        /// result at or above a limit is wrapped back down.
        /// </summary>
        private static GeoPoint ComputeMid(GeoPoint center, GeoPoint start, GeoPoint end, bool clockwise)
        {
            GeodesicLine startLine = new GeodesicLine(center, start);
            GeodesicLine endLine = new GeodesicLine(center, end);
            Bearing startBearing = startLine.NorthBearing;
            Bearing endBearing = endLine.NorthBearing;
            double startAngle = BearingDegrees.Get(ref startBearing);
            double endAngle = BearingDegrees.Get(ref endBearing);
            double midAngle = (startAngle + endAngle) * NumericConstants.GetDouble(796);
            if (endAngle > startAngle)
            {
                if (!clockwise)
                {
                    midAngle += NumericConstants.GetDouble(804);
                }
            }
            else if (clockwise)
            {
                midAngle += NumericConstants.GetDouble(812);
            }
            if (midAngle >= NumericConstants.GetDouble(820))
            {
                midAngle -= NumericConstants.GetDouble(828);
            }
            Bearing midBearing = default(Bearing);
            BearingFromValue.Assign(ref midBearing, midAngle, (AngleUnits)NumericConstants.GetInt32(836));
            // The radius is recomputed here because this static method runs before _radius is
            // assigned.
            GeodesicLine radiusLine = new GeodesicLine(center, start);
            Distance radius = radiusLine.ComputeLength();
            return new GeodesicLine(center, midBearing, radius).MaxPoint;
        }

        /// <summary>
        /// A latitude and longitude pair in degrees for the planar segment test. Callers align
        /// longitudes with AlignLongitude before building it.
        /// </summary>
        private struct LatLon
        {
            private double _lat;
            private double _lon;

            public LatLon(double lat, double lon)
            {
                // Assigning default first lets the constructor call the property setters, which C#
                // allows only once every field of the struct is assigned.
                this = default(LatLon);
                Lat = lat;
                Lon = lon;
            }

            public double Lat
            {
                get
                {
                    return _lat;
                }
                set
                {
                    _lat = value;
                }
            }

            public double Lon
            {
                get
                {
                    return _lon;
                }
                set
                {
                    _lon = value;
                }
            }

            /// <summary>
            /// Returns true when the summed powers of the latitude and longitude differences exceed
            /// a power of the distance, converted to one unit and divided by a constant. Equal
            /// values give false.
            /// </summary>
            public bool IsWithinDistance(LatLon other, Distance distance)
            {
                return Power.Of(Lat - other.Lat, NumericConstants.GetDouble(11728))
                    + Power.Of(Lon - other.Lon, NumericConstants.GetDouble(11736))
                    > Power.Of(DistanceInUnits.Get(ref distance, (Distance.Units)NumericConstants.GetInt32(11744)) / NumericConstants.GetDouble(11748), NumericConstants.GetDouble(11756));
            }

            /// <summary>
            /// Planar intersection test on degree values. Any pair of endpoints from different
            /// segments for which IsWithinDistance is false ends the test early. Latitude ranges
            /// are checked next, then up to four orientation tests.
            /// </summary>
            public static bool SegmentsIntersect(LatLon first, LatLon second, LatLon third, LatLon fourth)
            {
                Distance threshold = default(Distance);
                DistanceFromValue.Assign(ref threshold, NumericConstants.GetDouble(11764), (Distance.Units)NumericConstants.GetInt32(11772));
                if (!first.IsWithinDistance(third, threshold) || (!first.IsWithinDistance(fourth, threshold) || (!second.IsWithinDistance(third, threshold) || !second.IsWithinDistance(fourth, threshold))))
                {
                    return NumericConstants.GetInt32(11776) != 0;
                }
                // Returns early when the first segment's lower latitude is below the second
                // segment's higher latitude.
                double firstMaxLat = DoubleMinMax.Min(first.Lat, second.Lat);
                int orientation1;
                double secondMinLat = Maximum.Of(third.Lat, fourth.Lat);
                if (firstMaxLat < secondMinLat)
                {
                    return NumericConstants.GetInt32(11780) != 0;
                }
                double firstMinLat = Maximum.Of(first.Lat, second.Lat);
                // Returns early when the second segment's lower latitude is below the first
                // segment's higher latitude.
                if (DoubleMinMax.Min(third.Lat, fourth.Lat) < firstMinLat)
                {
                    return NumericConstants.GetInt32(11784) != 0;
                }
                // A zero orientation means the tested point is collinear with the other segment,
                // so IsOnSegment decides instead of the side tests below.
                orientation1 = GetOrientation(first, second, third);
                if (orientation1 == 0)
                {
                    if (IsOnSegment(first, second, third))
                    {
                        return NumericConstants.GetInt32(11788) != 0;
                    }
                }
                else
                {
                    int orientation2 = GetOrientation(first, second, fourth);
                    if (orientation2 == 0)
                    {
                        if (IsOnSegment(first, second, fourth))
                        {
                            return NumericConstants.GetInt32(11792) != 0;
                        }
                    }
                    else
                    {
                        int orientation3 = GetOrientation(third, fourth, first);
                        if (orientation3 == 0)
                        {
                            if (IsOnSegment(third, fourth, first))
                            {
                                return NumericConstants.GetInt32(11796) != 0;
                            }
                        }
                        else
                        {
                            int orientation4 = GetOrientation(third, fourth, second);
                            if (orientation4 == 0)
                            {
                                if (IsOnSegment(third, fourth, second))
                                {
                                    return NumericConstants.GetInt32(11800) != 0;
                                }
                            }
                            else if (((orientation1 == NumericConstants.GetInt32(11804)) ^ (orientation2 == NumericConstants.GetInt32(11808)))
                                && ((orientation3 == NumericConstants.GetInt32(11812)) ^ (orientation4 == NumericConstants.GetInt32(11816))))
                            {
                                return NumericConstants.GetInt32(11820) != 0;
                            }
                        }
                    }
                }
                return NumericConstants.GetInt32(11824) != 0;
            }

            /// <summary>
            /// The same cross product as the outer GetOrientation, applied to plain values with no
            /// further alignment.
            /// </summary>
            private static int GetOrientation(LatLon first, LatLon second, LatLon pivot)
            {
                double lonDelta1 = first.Lon - pivot.Lon;
                double latDelta1 = first.Lat - pivot.Lat;
                double lonDelta2 = second.Lon - pivot.Lon;
                double latDelta2 = second.Lat - pivot.Lat;
                double cross = lonDelta1 * latDelta2 - lonDelta2 * latDelta1;
                if (cross < NumericConstants.GetDouble(11828))
                {
                    return NumericConstants.GetInt32(11836);
                }
                if (cross > NumericConstants.GetDouble(11840))
                {
                    return NumericConstants.GetInt32(11848);
                }
                return NumericConstants.GetInt32(11852);
            }

            /// <summary>
            /// Checks only whether point lies within the segment's extent along one axis: longitude
            /// when the segment's latitudes nearly match, latitude otherwise. Collinearity comes
            /// from the caller's zero orientation. The forward range includes first and excludes
            /// second.
            /// </summary>
            private static bool IsOnSegment(LatLon first, LatLon second, LatLon point)
            {
                if (AbsoluteValue.Of(first.Lat - second.Lat) < NumericConstants.GetDouble(11856))
                {
                    if (!(first.Lon <= point.Lon) || !(point.Lon < second.Lon))
                    {
                        // When first lies beyond point, the reverse ordering is tested by
                        // comparing a 0-or-1 result for point below second with a constant.
                        if (first.Lon > point.Lon)
                        {
                            return (!(point.Lon >= second.Lon) ? 1 : 0) == NumericConstants.GetInt32(11864);
                        }
                        return NumericConstants.GetInt32(11868) != 0;
                    }
                    return NumericConstants.GetInt32(11872) != 0;
                }
                if (!(first.Lat <= point.Lat) || !(point.Lat < second.Lat))
                {
                    // The latitude axis uses the same forward and reverse cases as the longitude
                    // axis above.
                    if (first.Lat > point.Lat)
                    {
                        return (!(point.Lat >= second.Lat) ? 1 : 0) == NumericConstants.GetInt32(11876);
                    }
                    return NumericConstants.GetInt32(11880) != 0;
                }
                return NumericConstants.GetInt32(11884) != 0;
            }
        }
    }
}
