/*
 * Models a segment between two points on the ellipsoid and supplies the GeoCell operations for it:
 * length, bearings, destinations, bounds, midpoint and point-at-longitude. The segment's only
 * state is the start and end pair set by the constructors, and every other result is recomputed
 * from that pair on each call. Points are read as Cartesian parametric components. Longitudes come
 * from Atan2 of x and y, and the horizontal norm and z feed iterative ellipsoidal formulas.
 * FindBearingDistancePair and ComputeEllipsoidalDistance solve for bearing and distance between
 * two points, and GetEndPt solves for the point reached from a start, bearing and distance.
 * Bounds, midpoint, PointAt and the path-following constructor are built on those solvers.
 * Tolerances, iteration caps and formula coefficients are read from NumericConstants.
 */
using Zalvedor.Core.Geo;
using System;

namespace Geodesy
{
    /// <summary>
    /// Geodesic segment which uses the Vincenty algorithm for ellipsoidal distances and bearings.
    /// </summary>
    public sealed class GeodesicSegment
        : GeoCell
    {
        #region Constants

        /// <summary>
        /// Longitude tolerance for PointAt. It decides whether an endpoint is returned directly,
        /// and it is also the loop's stop test.
        /// </summary>
        private static readonly Angle VincentyEpsilon = AngleFromDegrees.Create(NumericConstants.GetDouble(6300));
        /// <summary>
        /// Angle threshold that IsLeaf compares against both extents of Bounds. It is built once,
        /// when the type is first used, from three table values and a square root.
        /// </summary>
        private static readonly Angle RectangleEpsilon = AngleFromDegrees.Create(NumericConstants.GetDouble(6308) / (NumericConstants.GetDouble(6316) * Math.Sqrt(NumericConstants.GetDouble(6324))));
        /// <summary>
        /// Read once. When true, GetEndPt writes its inputs to the debug writer each time its sigma
        /// iteration reaches the cap.
        /// </summary>
        private static readonly bool log = NumericConstants.GetInt32(6332) != 0;

        #endregion

        #region Values

        /// <summary>
        /// Assigned only in the constructors and exposed unchanged as MinPoint and MaxPoint.
        /// Nothing else is cached, so bearings, length and bounds always reflect this pair.
        /// </summary>
        private GeoPoint mStart;
        private GeoPoint mEnd;

        #endregion

        /// <summary>
        /// Stores the pair exactly as given, with no validation and no reordering; HasValidEnds can
        /// be used to check the ends afterwards.
        /// </summary>
        public GeodesicSegment(GeoPoint start, GeoPoint end)
        {
            mStart = start;
            mEnd = end;
        }

        /// <summary>
        /// The end is solved with GetEndPt, which hands back start unchanged for a zero distance,
        /// so in that case both ends coincide.
        /// </summary>
        public GeodesicSegment(GeoPoint start, Bearing bearing, Distance distance)
        {
            mStart = start;
            mEnd = GetEndPt(mStart, bearing, distance);
        }

        /// <summary>
        /// Finds an end point by walking along pathTo from its MinPoint. Each pass takes a signed
        /// step sized by how far mStart lies off the path's current direction. The step is damped,
        /// the walk moves along pathTo, and it stops once the step falls below a shrinking
        /// threshold or the walk enters a polar band. There is no pass limit, so termination
        /// depends on those tests. Reflect uses this with the segment itself as the path.
        /// </summary>
        public GeodesicSegment(GeoPoint start, GeoCell pathTo)
        {
            mStart = start;

            // A path of zero length has no direction to follow, so its MinPoint becomes the end at
            // once and the walk is never entered.
            if (DistanceEqual.Test(pathTo.ComputeLength(), Distance.Zero))
            {
                mEnd = pathTo.MinPoint;
                return;
            }

            // pathStart is the current point on the path and oldPath is a lookahead point that
            // defines the path's direction there. delta is one candidate for the stop threshold.
            // iters is a damping multiplier that carries over from pass to pass rather than a pass
            // count.
            Distance delta = DistanceFromMeters.Create(NumericConstants.GetDouble(6044));
            GeoPoint pathStart = pathTo.MinPoint;
            GeoPoint oldPath = pathTo.MaxPoint;
            double iters = NumericConstants.GetDouble(6052);

            while (true)
            {
                // The path's direction at pathStart, toward the lookahead, is compared with the
                // direction from pathStart to mStart. dB is the sine of that difference, and it
                // sets both the size and the sign of the step.
                Bearing startB = pathTo.BearingBetween(pathStart, oldPath);
                Bearing endB = BearingBetween(pathStart, mStart);
                Bearing difference = BearingDifference.Of(startB, endB);
                double dB = BearingSine.Of(ref difference);
                Distance dBLength = ComputeEllipsoidalDistance(pathStart, mStart);
                Distance hypo;
                Distance maxDist;
                GeoPoint oldStart;
                Angle tmp;

                // Beyond a table distance the flat product is not used. The distance to mStart is
                // converted into an angle, ArcSine of (Sine of that angle times dB) gives an
                // angular correction, and that is turned back into a distance using a fixed
                // radius.
                if (DistanceGreater.Test(dBLength, DistanceFromMeters.Create(NumericConstants.GetDouble(6060))))
                {
                    tmp = AngleFromDegrees.Create(DistanceInUnits.Get(ref dBLength, (Distance.Units)NumericConstants.GetInt32(6068)) / NumericConstants.GetDouble(6072));
                    double correction = ArcSine.Of(Sine.Of(AngleRadians.Get(ref tmp)) * dB);
                    // Each flag compares a value with a table threshold. When the flag for dB and
                    // the flag for the correction disagree, the correction is multiplied by a
                    // table factor, which ties the sign choice of the long-range step to dB.
                    bool bearingSide = (!(dB >= NumericConstants.GetDouble(6080)) ? 1 : 0) == NumericConstants.GetInt32(6088);
                    bool correctionSide = (!(correction >= NumericConstants.GetDouble(6092)) ? 1 : 0) == NumericConstants.GetInt32(6100);
                    if (bearingSide != correctionSide)
                    {
                        correction *= NumericConstants.GetDouble(6104);
                    }

                    double radius = NumericConstants.GetDouble(6112);
                    tmp = AngleFromRadians.Create(correction);
                    hypo = new Distance(radius * AngleDegrees.Get(ref tmp), (Distance.Units)NumericConstants.GetInt32(6120));
                }
                else
                {
                    // For short distances the step is just dB applied to the distance from
                    // pathStart to mStart.
                    hypo = FactorTimesDistance.Of(dB, dBLength);
                }

                // minDist is the smaller of delta and a table fraction of the distance to mStart,
                // so the stop threshold shrinks as the walk closes in. Above a separate table
                // distance it is overridden with a fixed value.
                Distance[] distances = new Distance[NumericConstants.GetInt32(6124)];
                distances[NumericConstants.GetInt32(6128)] = delta;
                distances[NumericConstants.GetInt32(6132)] = FactorTimesDistance.Of(NumericConstants.GetDouble(6136), dBLength);
                Distance minDist = DistanceArrayMin.Of(distances);

                if (DistanceGreater.Test(dBLength, DistanceFromMeters.Create(NumericConstants.GetDouble(6144))))
                {
                    minDist = DistanceFromMeters.Create(NumericConstants.GetDouble(6152));
                }

                // Convergence test. It runs before the damping below, so it compares the raw step
                // with minDist, and the current path point becomes the end.
                if (DistanceLess.Test(DistanceAbsolute.Of(ref hypo), minDist))
                {
                    mEnd = pathStart;
                    return;
                }

                // When both pathStart and the lookahead lie beyond a table latitude, the walk ends
                // at a fixed latitude on mStart's meridian instead of stepping further. The block
                // after it applies the same rule on the other side with its own thresholds.
                tmp = GeoPointLatitude.Get(ref pathStart);
                if (AngleDegrees.Get(ref tmp) > NumericConstants.GetDouble(6160))
                {
                    tmp = GeoPointLatitude.Get(ref oldPath);
                    if (AngleDegrees.Get(ref tmp) > NumericConstants.GetDouble(6168))
                    {
                        mEnd = GeoPointFromAngles.Create(AngleFromDegrees.Create(NumericConstants.GetDouble(6176)), GeoLongitude.Get(ref mStart));
                        return;
                    }
                }

                tmp = GeoPointLatitude.Get(ref pathStart);
                if (AngleDegrees.Get(ref tmp) < NumericConstants.GetDouble(6184))
                {
                    tmp = GeoPointLatitude.Get(ref oldPath);
                    if (AngleDegrees.Get(ref tmp) < NumericConstants.GetDouble(6192))
                    {
                        mEnd = GeoPointFromAngles.Create(AngleFromDegrees.Create(NumericConstants.GetDouble(6200)), GeoLongitude.Get(ref mStart));
                        return;
                    }
                }

                // The damping multiplier is rescaled according to the sign of the step. Each
                // direction has its own table bound beyond which it is left alone, and the new
                // value persists into later passes.
                if (DistanceGreater.Test(hypo, Distance.Zero))
                {
                    if (iters > NumericConstants.GetDouble(6208))
                    {
                        iters *= NumericConstants.GetDouble(6216);
                    }
                }
                else if (iters < NumericConstants.GetDouble(6224))
                {
                    iters *= NumericConstants.GetDouble(6232);
                }

                // The damped step sets the lookahead distance maxDist as a table multiple of it. A
                // step below a table distance gets a fixed pad added to maxDist, and the pad's
                // value depends on whether maxDist is positive.
                hypo = DistanceTimesFactor.Of(hypo, iters);
                maxDist = FactorTimesDistance.Of(NumericConstants.GetDouble(6240), hypo);
                if (DistanceLess.Test(DistanceAbsolute.Of(ref hypo), new Distance(NumericConstants.GetDouble(6248), (Distance.Units)NumericConstants.GetInt32(6256))))
                {
                    maxDist = DistanceSum.Of(maxDist, DistanceFromMeters.Create(DistanceGreater.Test(maxDist, Distance.Zero) ? NumericConstants.GetDouble(6268) : NumericConstants.GetDouble(6260)));
                }

                // oldStart keeps the point from before the step. That lets the retry loops below,
                // and the lookahead placement, all start from the same origin and bearing.
                oldStart = pathStart;
                pathStart = pathTo.Destination(oldStart, startB, hypo);

                // If the new point fails the GeoPointValid test, the step is scaled and
                // retried from the same oldStart. Both distances are scaled so the lookahead keeps
                // its proportion to the step.
                while (!GeoPointValid.Test(ref pathStart))
                {
                    hypo = DistanceTimesFactor.Of(hypo, NumericConstants.GetDouble(6276));
                    maxDist = DistanceTimesFactor.Of(maxDist, NumericConstants.GetDouble(6284));
                    pathStart = pathTo.Destination(oldStart, startB, hypo);
                }

                // The lookahead is placed from oldStart rather than from the new pathStart, along
                // the same startB. On the next pass the path's direction is read from pathStart
                // toward this point.
                oldPath = pathTo.Destination(oldStart, startB, maxDist);

                // Only maxDist is scaled here, because the step to pathStart has already been
                // accepted by the loop above.
                while (!GeoPointValid.Test(ref oldPath))
                {
                    maxDist = DistanceTimesFactor.Of(maxDist, NumericConstants.GetDouble(6292));
                    oldPath = pathTo.Destination(oldStart, startB, maxDist);
                }
            }
        }

        /// <summary>
        /// True only when both ends pass the GeoPointValid test. Otherwise the result is the
        /// fixed table value.
        /// </summary>
        public override bool HasValidEnds
        {
            get
            {
                if (GeoPointValid.Test(ref mStart))
                {
                    return GeoPointValid.Test(ref mEnd);
                }

                return NumericConstants.GetInt32(4348) != 0;
            }
        }

        /// <summary>
        /// Calculates the distance between start and end points using the Vincenty algorithm.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <returns></returns>
        public static Distance ComputeEllipsoidalDistance(GeoPoint startPoint, GeoPoint endPoint)
        {
            // Both points are taken as Cartesian parametric components. In the formulas below, the
            // horizontal norm serves as cosU and z serves as the sine term in the cross products.
            CartesianParametricCoordinate coord1 = GeoPointCartesian.Get(ref startPoint);
            CartesianParametricCoordinate coord2 = GeoPointCartesian.Get(ref endPoint);

            double b1x = 0.0;
            double b1y = 0.0;
            double b1z = 0.0;

            CartesianComponents.Extract(
                ref coord1,
                ref b1x,
                ref b1y,
                ref b1z,
                (LatitudeType)NumericConstants.GetInt32(4352),
                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(4356));

            double b2x = 0.0;
            double b2y = 0.0;
            double b2z = 0.0;

            CartesianComponents.Extract(
                ref coord2,
                ref b2x,
                ref b2y,
                ref b2z,
                (LatitudeType)NumericConstants.GetInt32(4360),
                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(4364));

            // The longitudes come straight from the x and y components. Their difference is the
            // first guess for lambda.
            double lon1 = Math.Atan2(b1y, b1x);
            double lon2 = Math.Atan2(b2y, b2x);
            double semiMajorAxis = WgsMajorAxis.Get();
            // f is derived from the two WGS axes. tolerance is the lambda-change threshold that
            // ends the iteration.
            double f = (WgsMajorAxis.Get() - WgsMinorAxis.Get()) / WgsMajorAxis.Get();
            double tolerance = NumericConstants.GetDouble(4368);
            double oneMinusF = NumericConstants.GetDouble(4376) - f;
            double cosU1 = Math.Sqrt(Math.Pow(b1x, NumericConstants.GetDouble(4384)) + Math.Pow(b1y, NumericConstants.GetDouble(4392)));
            double tanU1 = b1z / cosU1;
            double cosU2 = Math.Sqrt(Math.Pow(b2x, NumericConstants.GetDouble(4400)) + Math.Pow(b2y, NumericConstants.GetDouble(4408)));
            double tanU2 = b2z / cosU2;
            // These products are reused on every pass. cosU1TimesSinU2 is cosU1 times cosU2 times
            // tanU2, and sinU1TimesSinU2 is that value times tanU1, so no separate sines are
            // taken.
            double cosU1TimesCosU2 = cosU1 * cosU2;
            double cosU1TimesSinU2 = cosU1TimesCosU2 * tanU2;
            double sinU1TimesSinU2 = cosU1TimesSinU2 * tanU1;

            double lambda = lon2 - lon1;

            int iters = NumericConstants.GetInt32(4416);
            double sinLambda;
            double cosLambda;
            double sinSigma;
            double cosSigma;
            double sigma;
            double aa;
            double cc;
            double cosSqAlpha;
            double cosTwoSigmaM;
            double cosTwoSigmaMTerm;
            double lastLambda;

            // Each pass rebuilds sigma and its sine and cosine from lambda, then computes a new
            // lambda from them. The loop ends when two successive lambdas differ by no more than
            // tolerance, or when the iteration cap is reached. Reaching the cap is not reported,
            // and the last pass's values go into the distance as they stand.
            do
            {
                sinLambda = Math.Sin(lambda);
                cosLambda = Math.Cos(lambda);
                double crossY = cosU2 * sinLambda;
                double crossX = cosU1TimesSinU2 - b1z * cosU2 * cosLambda;
                sinSigma = Math.Sqrt(Math.Pow(crossY, NumericConstants.GetDouble(4420)) + Math.Pow(crossX, NumericConstants.GetDouble(4428)));
                cosSigma = cosU1TimesCosU2 * cosLambda + sinU1TimesSinU2;
                sigma = Math.Atan2(sinSigma, cosSigma);
                aa = NumericConstants.GetDouble(4436);
                // aa keeps its table default when sinLambda equals the table value, which skips
                // the division by sinSigma in that case.
                if (sinLambda != NumericConstants.GetDouble(4444))
                {
                    aa = cosU1TimesCosU2 * sinLambda / sinSigma;
                }

                cosSqAlpha = -Math.Pow(aa, NumericConstants.GetDouble(4452)) + NumericConstants.GetDouble(4460);
                // cosTwoSigmaM first holds a table multiple of sinU1TimesSinU2. Only when
                // cosSqAlpha exceeds a table threshold is that value divided by cosSqAlpha and
                // taken from cosSigma; otherwise the table multiple is used as is.
                cosTwoSigmaM = NumericConstants.GetDouble(4468) * sinU1TimesSinU2;
                if (cosSqAlpha > NumericConstants.GetDouble(4476))
                {
                    cosTwoSigmaM = -cosTwoSigmaM / cosSqAlpha + cosSigma;
                }

                cosTwoSigmaMTerm = Math.Pow(cosTwoSigmaM, NumericConstants.GetDouble(4484)) * NumericConstants.GetDouble(4492) - NumericConstants.GetDouble(4500);
                cc = ((NumericConstants.GetDouble(4508) * cosSqAlpha + NumericConstants.GetDouble(4516)) * f + NumericConstants.GetDouble(4524)) * cosSqAlpha * f / NumericConstants.GetDouble(4532);

                // The previous lambda is kept only for the convergence test in the while
                // condition.
                lastLambda = lambda;
                // The update has two steps. The series in sigma and cosTwoSigmaM is first scaled
                // by aa, then weighted by f and by a table value minus cc, and the plain longitude
                // difference is added back.
                lambda = ((cosTwoSigmaMTerm * cosSigma * cc + cosTwoSigmaM) * sinSigma * cc + sigma) * aa;
                lambda = (NumericConstants.GetDouble(4540) - cc) * lambda * f + lon2 - lon1;

                iters += NumericConstants.GetInt32(4548);
                if (iters >= NumericConstants.GetInt32(4552))
                {
                    break;
                }
            }
            while (Math.Abs(lastLambda - lambda) > tolerance);

            // After the loop, the final cosSqAlpha gives k1, and the A and B coefficients come
            // from k1. The distance d is the series in sinSigma, cosTwoSigmaM and
            // cosTwoSigmaMTerm, multiplied by A, the semi-major axis and oneMinusF.
            double k1 = Math.Sqrt((NumericConstants.GetDouble(4564) / Math.Pow(oneMinusF, NumericConstants.GetDouble(4572)) - NumericConstants.GetDouble(4580)) * cosSqAlpha + NumericConstants.GetDouble(4588)) + NumericConstants.GetDouble(4596);
            k1 = (k1 - NumericConstants.GetDouble(4604)) / k1;
            double aCoefficient = NumericConstants.GetDouble(4612) - k1;
            aCoefficient = (Math.Pow(k1, NumericConstants.GetDouble(4620)) / NumericConstants.GetDouble(4628) + NumericConstants.GetDouble(4636)) / aCoefficient;
            double bCoefficient = (NumericConstants.GetDouble(4644) * Math.Pow(k1, NumericConstants.GetDouble(4652)) - NumericConstants.GetDouble(4660)) * k1;
            double term = cosTwoSigmaMTerm * cosSigma;
            double term2 = NumericConstants.GetDouble(4668) - cosTwoSigmaMTerm - cosTwoSigmaMTerm;
            double d = ((((Math.Pow(sinSigma, NumericConstants.GetDouble(4676)) * NumericConstants.GetDouble(4684) - NumericConstants.GetDouble(4692)) * term2 * cosTwoSigmaM * bCoefficient / NumericConstants.GetDouble(4700) - term) * bCoefficient / NumericConstants.GetDouble(4708) + cosTwoSigmaM) * sinSigma * bCoefficient + sigma) * aCoefficient * semiMajorAxis * oneMinusF;

            return new Distance(d, (Distance.Units)NumericConstants.GetInt32(4716));
        }

        /// <summary>
        /// Routes the base class's distance hook to the static ellipsoidal solver, so this segment
        /// measures the same way callers of ComputeEllipsoidalDistance do.
        /// </summary>
        protected override Distance ComputeDistance(GeoPoint start, GeoPoint end)
        {
            return ComputeEllipsoidalDistance(start, end);
        }

        /// <summary>
        /// MinPoint is mStart and MaxPoint is mEnd regardless of coordinates; no sorting by
        /// latitude or longitude takes place.
        /// </summary>
        public override GeoPoint MinPoint => mStart;

        public override GeoPoint MaxPoint => mEnd;

        /// <summary>
        /// Builds the segment's bounding rectangle in degrees. The corner rectangle of the two ends
        /// is used when the latitude span dominates or the longitude span is tiny. When both spans
        /// are small, the north and south edges are pushed out by a probed latitude excess.
        /// Otherwise north and south come from a box around the centre, and east and west come from
        /// the corners.
        /// </summary>
        protected override CylRect ComputeBounds()
        {
            double startLatitude;
            double startLongitude;
            double endLatitude;
            double endLongitude;
            double dLongMinMax;
            double dLatMinMax;

            CylRect rect = default(CylRect);

            GeoPoint point = MinPoint;
            Angle angle = GeoPointLatitude.Get(ref point);
            startLatitude = AngleDegrees.Get(ref angle);
            point = MinPoint;
            angle = GeoLongitude.Get(ref point);
            startLongitude = AngleDegrees.Get(ref angle);

            point = MaxPoint;
            angle = GeoPointLatitude.Get(ref point);
            endLatitude = AngleDegrees.Get(ref angle);
            point = MaxPoint;
            angle = GeoLongitude.Get(ref point);
            endLongitude = AngleDegrees.Get(ref angle);

            // Longitude span of the ends. For example, 10° and 30° give 20°. A span above a table
            // value is folded back by subtracting it from another table value.
            dLongMinMax = Math.Abs(startLongitude - endLongitude);
            if (dLongMinMax > NumericConstants.GetDouble(4720))
            {
                dLongMinMax = NumericConstants.GetDouble(4728) - dLongMinMax;
            }

            dLatMinMax = Math.Abs(startLatitude - endLatitude);

            // The plain corner rectangle is returned by the early exit and also supplies the east
            // and west edges of the fallback at the end.
            CylRectFromGeoCorners.Assign(ref rect, MinPoint, MaxPoint);

            // If the latitude span exceeds the longitude span, or the longitude span is below a
            // table value, the corners alone are returned.
            if (dLatMinMax > dLongMinMax || dLongMinMax < NumericConstants.GetDouble(4736))
            {
                return rect;
            }

            if (dLatMinMax < NumericConstants.GetDouble(4744))
            {
                if (dLongMinMax < NumericConstants.GetDouble(4752))
                {
                    // The higher end's latitude is the starting north edge. Above one table
                    // latitude it is clamped to a fixed value. Between the two thresholds it is
                    // raised by a probed excess.
                    double maxZ = Math.Max(startLatitude, endLatitude);
                    if (maxZ > NumericConstants.GetDouble(4760))
                    {
                        if (maxZ > NumericConstants.GetDouble(4768))
                        {
                            maxZ = NumericConstants.GetDouble(4776);
                        }
                        else
                        {
                            // startPt is whichever end has the higher latitude and oldEnd is the
                            // other. The probe is built from startPt's components plus an offset
                            // that points toward oldEnd horizontally.
                            GeoPoint startPt = startLatitude > endLatitude ? MinPoint : MaxPoint;
                            CartesianParametricCoordinate startPtCart = GeoPointCartesian.Get(ref startPt);

                            GeoPoint oldEnd = startLatitude > endLatitude ? MaxPoint : MinPoint;
                            CartesianParametricCoordinate oldEndCart = GeoPointCartesian.Get(ref oldEnd);

                            double startX = 0.0;
                            double startY = 0.0;
                            double startZ = 0.0;
                            double oldEndX = 0.0;
                            double oldEndY = 0.0;
                            double oldEndZ = 0.0;

                            CartesianComponents.Extract(
                                ref startPtCart,
                                ref startX,
                                ref startY,
                                ref startZ,
                                (LatitudeType)NumericConstants.GetInt32(4784),
                                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(4788));

                            CartesianComponents.Extract(
                                ref oldEndCart,
                                ref oldEndX,
                                ref oldEndY,
                                ref oldEndZ,
                                (LatitudeType)NumericConstants.GetInt32(4792),
                                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(4796));

                            // scale stretches oldEnd's horizontal components by the square root of
                            // a table value minus the square of startZ, divided by oldEnd's
                            // horizontal norm squared. The offset's z is startZ itself.
                            double scale = Math.Sqrt((NumericConstants.GetDouble(4800) - Square(startZ)) / (Square(oldEndX) + Square(oldEndY)));
                            Vector3D offset = default(Vector3D);
                            Vector3DFromXYZ.Assign(ref offset, oldEndX * scale, oldEndY * scale, startZ);
                            GeoPoint probe = GeoPointFromCartesian.Create(startX + VectorX.Get(ref offset), startY + VectorY.Get(ref offset), startZ + VectorZ.Get(ref offset));
                            angle = GeoPointLatitude.Get(ref probe);
                            // excess is how far the probe's latitude lies above the current edge.
                            // A table fraction of it is added, and the result is clamped again.
                            double excess = AngleDegrees.Get(ref angle) - maxZ;
                            maxZ += excess * NumericConstants.GetDouble(4808);
                            if (maxZ > NumericConstants.GetDouble(4816))
                            {
                                maxZ = NumericConstants.GetDouble(4824);
                            }
                        }
                    }

                    // Mirror of the north-edge logic for the south edge. It uses the lower end,
                    // its own table thresholds and its own fraction of the excess.
                    double minZ = Math.Min(startLatitude, endLatitude);
                    if (minZ < NumericConstants.GetDouble(4832))
                    {
                        if (minZ < NumericConstants.GetDouble(4840))
                        {
                            minZ = NumericConstants.GetDouble(4848);
                        }
                        else
                        {
                            GeoPoint startPt = startLatitude < endLatitude ? MinPoint : MaxPoint;
                            CartesianParametricCoordinate startPtCart = GeoPointCartesian.Get(ref startPt);

                            GeoPoint oldEnd = startLatitude < endLatitude ? MaxPoint : MinPoint;
                            CartesianParametricCoordinate oldEndCart = GeoPointCartesian.Get(ref oldEnd);

                            double startX = 0.0;
                            double startY = 0.0;
                            double startZ = 0.0;
                            double oldEndX = 0.0;
                            double oldEndY = 0.0;
                            double oldEndZ = 0.0;

                            CartesianComponents.Extract(
                                ref startPtCart,
                                ref startX,
                                ref startY,
                                ref startZ,
                                (LatitudeType)NumericConstants.GetInt32(4856),
                                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(4860));

                            CartesianComponents.Extract(
                                ref oldEndCart,
                                ref oldEndX,
                                ref oldEndY,
                                ref oldEndZ,
                                (LatitudeType)NumericConstants.GetInt32(4864),
                                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(4868));

                            double scale = Math.Sqrt((NumericConstants.GetDouble(4872) - Square(startZ)) / (Square(oldEndX) + Square(oldEndY)));
                            Vector3D offset = default(Vector3D);
                            Vector3DFromXYZ.Assign(ref offset, oldEndX * scale, oldEndY * scale, startZ);
                            GeoPoint probe = GeoPointFromCartesian.Create(startX + VectorX.Get(ref offset), startY + VectorY.Get(ref offset), startZ + VectorZ.Get(ref offset));
                            angle = GeoPointLatitude.Get(ref probe);
                            double excess = AngleDegrees.Get(ref angle) - minZ;
                            minZ += excess * NumericConstants.GetDouble(4880);
                            if (minZ < NumericConstants.GetDouble(4888))
                            {
                                minZ = NumericConstants.GetDouble(4896);
                            }
                        }
                    }

                    // The rectangle is built from two corners: the north edge at the start
                    // longitude and the south edge at the end longitude, not a min/max of the
                    // longitudes.
                    return new CylRect(
                        GeoPointFromAngles.Create(AngleFromDegrees.Create(maxZ), AngleFromDegrees.Create(startLongitude)),
                        GeoPointFromAngles.Create(AngleFromDegrees.Create(minZ), AngleFromDegrees.Create(endLongitude)));
                }
            }

            // Fallback box. Its half-size is a table multiple of the segment length plus a fixed
            // distance around the centre; only its north and south edges are kept, combined with
            // the corners' east and west.
            GeoPoint closest = Center();
            Distance distance = DistanceSum.Of(
                DistanceTimesFactor.Of(ComputeLength(), NumericConstants.GetDouble(4904)),
                new Distance(NumericConstants.GetDouble(4912), (Distance.Units)NumericConstants.GetInt32(4920)));
            CylRect closestRect = default(CylRect);
            CylRectFromCenter.Assign(ref closestRect, new SPoint(closest), distance);

            return new CylRect(
                CylRectNorthDegrees.Get(ref closestRect),
                CylRectSouthDegrees.Get(ref closestRect),
                CylRectEastDegrees.Get(ref rect),
                CylRectWestDegrees.Get(ref rect),
                (AngleUnits)NumericConstants.GetInt32(4924));
        }

        /// <summary>
        /// Forward bearing at the start, taken from the inverse solution from mStart to mEnd.
        /// </summary>
        public override Bearing NorthBearing
        {
            get
            {
                return BearingBetween(mStart, mEnd);
            }
        }

        public override Bearing SouthBearing
        {
            get
            {
                // Solved in the end-to-start direction, so it uses the inverse solution's start
                // bearing at mEnd.
                Bearing outBearing = BearingBetween(mEnd, mStart);
                // The reverse bearing from end to start is passed through OppositeBearing before
                // it is returned.
                return OppositeBearing.Of(ref outBearing);
            }
        }

        /// <summary>
        /// Sealed so every caller, including PointAt and the path constructor when the path is a
        /// segment, gets this class's inverse solution.
        /// </summary>
        public sealed override Bearing BearingBetween(GeoPoint a, GeoPoint b)
        {
            return GetCurrentBearing(a, b);
        }

        /// <summary>
        /// Sealed so that destinations along a segment always go through GetEndPt. A zero distance
        /// therefore returns the given point itself.
        /// </summary>
        public sealed override GeoPoint Destination(GeoPoint a, Bearing b, Distance c)
        {
            return GetEndPt(a, b, c);
        }

        /// <summary>
        /// Returns a point between start and end. Far-apart points are handled with the direct
        /// solution at a table fraction of the distance. Near points start from the averaged
        /// Cartesian coordinates and are moved along a direction across the chord by the offset
        /// that a one-dimensional minimum search picks.
        /// </summary>
        public static GeoPoint ComputeMidpoint(GeoPoint start, GeoPoint end)
        {
            double startX = 0.0;
            double startY = 0.0;
            double startZ = 0.0;
            double endX = 0.0;
            double endY = 0.0;
            double endZ = 0.0;

            CartesianParametricCoordinate coordinate = GeoPointCartesian.Get(ref start);
            CartesianComponents.Extract(
                ref coordinate,
                ref startX,
                ref startY,
                ref startZ,
                (LatitudeType)NumericConstants.GetInt32(4928),
                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(4932));

            coordinate = GeoPointCartesian.Get(ref end);
            CartesianComponents.Extract(
                ref coordinate,
                ref endX,
                ref endY,
                ref endZ,
                (LatitudeType)NumericConstants.GetInt32(4936),
                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(4940));

            // The squared chord length decides the method. Above a table value, the midpoint is
            // found by travelling a table fraction of the ellipsoidal distance along the start
            // bearing.
            if (Square(startX - endX) + Square(startY - endY) + Square(startZ - endZ) > NumericConstants.GetDouble(4944))
            {
                return GetEndPt(start, GetCurrentBearing(start, end), FactorTimesDistance.Of(NumericConstants.GetDouble(4952), ComputeEllipsoidalDistance(start, end)));
            }

            // Averaged coordinates, each divided by a table value. The result is not normalised
            // here; the later offset is what moves it.
            double midX = (startX + endX) / NumericConstants.GetDouble(4960);
            double midY = (startY + endY) / NumericConstants.GetDouble(4968);
            double midZ = (startZ + endZ) / NumericConstants.GetDouble(4976);
            double length = Math.Sqrt(Square(midX) + Square(midY) + Square(midZ));

            // When the chord midpoint fails the DoubleIsNaN test, the midpoint direction is replaced by
            // a cross product of start with an adjusted start-to-end difference. The offsets added
            // to dx and dy keep that vector from being zero for nearly identical coordinates.
            if (DoubleIsNaN.Test(midZ / length))
            {
                double dy = endY - startY;
                double dx = startX - endX;
                double dz = NumericConstants.GetDouble(4984);
                dy += dy > NumericConstants.GetDouble(4992) ? NumericConstants.GetDouble(5008) : NumericConstants.GetDouble(5000);
                dx += dx > NumericConstants.GetDouble(5016) ? NumericConstants.GetDouble(5032) : NumericConstants.GetDouble(5024);
                midX = startY * dz - startZ * dx;
                midY = startZ * dy - startX * dz;
                midZ = startX * dx - startY * dy;
            }

            // Identical inputs skip the search. The averaged coordinates then go straight to
            // GeoPointFromCartesian.
            if (startX != endX || startY != endY || startZ != endZ)
            {
                // dir is the cross product of the start-to-end difference with the midpoint
                // vector, so it is perpendicular to both. The search below chooses how much of it
                // to blend in.
                double dirX = (endY - startY) * midZ - (endZ - startZ) * midY;
                double dirY = (endZ - startZ) * midX - (endX - startX) * midZ;
                double dirZ = (endX - startX) * midY - (endY - startY) * midX;

                // Three trial parameters with their GetCosX values. The search minimises the
                // length of the offset that ApplyOffset would later add.
                double lower = NumericConstants.GetDouble(5040);
                double lowerValue = GetCosX(midX, midY, midZ, dirX, dirY, dirZ, lower);
                double middle = NumericConstants.GetDouble(5048);
                double middleValue = GetCosX(midX, midY, midZ, dirX, dirY, dirZ, middle);
                double upper = NumericConstants.GetDouble(5056);
                double upperValue = GetCosX(midX, midY, midZ, dirX, dirY, dirZ, upper);

                // While the values fall from lower to upper, the triple shifts upward. For
                // example, 0, 1, 2 becomes lower 1, middle 2, with the new upper computed from
                // them using a table divisor. The next loop shifts downward while the values rise.
                while (lowerValue > middleValue && middleValue > upperValue)
                {
                    lower = middle;
                    middle = upper;
                    upper = lower + (middle - lower) / NumericConstants.GetDouble(5064);
                    lowerValue = middleValue;
                    middleValue = upperValue;
                    upperValue = GetCosX(midX, midY, midZ, dirX, dirY, dirZ, upper);
                }

                while (lowerValue < middleValue && middleValue < upperValue)
                {
                    upper = middle;
                    middle = lower;
                    lower = upper + (middle - upper) / NumericConstants.GetDouble(5072);
                    upperValue = middleValue;
                    middleValue = lowerValue;
                    lowerValue = GetCosX(midX, midY, midZ, dirX, dirY, dirZ, lower);
                }

                double probe;
                double probeValue;

                // Narrowing loop. A probe is placed a table fraction into the wider side of
                // middle. If the probe is lower than middle it becomes the new middle; otherwise
                // it replaces the bound on its side. The loop stops when the bounds are within a
                // table width.
                do
                {
                    if (middle - lower < upper - middle)
                    {
                        probe = middle + NumericConstants.GetDouble(5088) * (upper - middle);
                        probeValue = GetCosX(midX, midY, midZ, dirX, dirY, dirZ, probe);
                        if (probeValue < middleValue)
                        {
                            lower = middle;
                            middle = probe;
                            lowerValue = middleValue;
                            middleValue = probeValue;
                        }
                        else
                        {
                            upper = probe;
                            upperValue = probeValue;
                        }
                    }
                    else
                    {
                        probe = middle + NumericConstants.GetDouble(5096) * (lower - middle);
                        probeValue = GetCosX(midX, midY, midZ, dirX, dirY, dirZ, probe);
                        if (probeValue < middleValue)
                        {
                            upper = middle;
                            middle = probe;
                            upperValue = middleValue;
                            middleValue = probeValue;
                        }
                        else
                        {
                            lower = probe;
                            lowerValue = probeValue;
                        }
                    }
                }
                while (Math.Abs(lower - upper) > NumericConstants.GetDouble(5104));

                // Vertex step of a parabola through the three final points. Example: lower 0,
                // middle 1, upper 2 with values 1, 0, 1 gives leftTerm −1, rightTerm 1 and
                // numerator 0.
                double leftTerm = (middle - lower) * (middleValue - upperValue);
                double rightTerm = (middle - upper) * (middleValue - lowerValue);
                double numerator = leftTerm * (middle - lower) - rightTerm * (middle - upper);
                double denominator = leftTerm - rightTerm;

                // A zero numerator, as in the symmetric example, keeps middle; this also avoids
                // using the denominator in that case.
                if (numerator != NumericConstants.GetDouble(5112))
                {
                    probe = middle + NumericConstants.GetDouble(5120) * numerator / denominator;
                }
                else
                {
                    probe = middle;
                }

                // Moves the midpoint by the offset for the chosen parameter. The same quantity was
                // minimised in the search, since ApplyOffset repeats GetCosX's computation.
                ApplyOffset(ref midX, ref midY, ref midZ, dirX, dirY, dirZ, probe);
            }

            return GeoPointFromCartesian.Create(midX, midY, midZ);
        }

        /// <summary>
        /// The base class's interpolation hook gives the same result as ComputeMidpoint.
        /// </summary>
        internal override GeoPoint Interpolate(GeoPoint a, GeoPoint b)
        {
            return ComputeMidpoint(a, b);
        }

        /// <summary>
        /// New segments for sub-ranges are created through the two-point constructor, so they store
        /// their points unchecked.
        /// </summary>
        public override GeoCell CellBetween(GeoPoint start, GeoPoint end)
        {
            return new GeodesicSegment(start, end);
        }

        /// <summary>
        /// Depth, Kind, IsDegenerate and IsValid are fixed table values that do not depend on the
        /// stored points.
        /// </summary>
        internal override int Depth => NumericConstants.GetInt32(5128);

        public override Toggle Kind => (Toggle)NumericConstants.GetInt32(5132);

        protected override bool IsDegenerate => NumericConstants.GetInt32(5136) != 0;

        /// <summary>
        /// Recomputes the length on every call and compares it with a table distance in meters.
        /// </summary>
        protected override bool CrossesPole => DistanceGreater.Test(ComputeLength(), DistanceFromMeters.Create(NumericConstants.GetDouble(5140)));

        /// <summary>
        /// Projects a point using the path-following constructor with this segment as the path, and
        /// returns the end that walk settles on.
        /// </summary>
        protected override GeoPoint Reflect(GeoPoint point)
        {
            return new GeodesicSegment(point, this).MaxPoint;
        }

        protected override bool IsValid()
        {
            return NumericConstants.GetInt32(5148) != 0;
        }

        /// <summary>
        /// Returns the point of the segment at the given longitude. If either end's longitude is
        /// within VincentyEpsilon, that end is returned. Otherwise the method searches by distance
        /// from MinPoint along NorthBearing.
        /// </summary>
        protected override GeoPoint PointAt(Angle longitude)
        {
            GeoPoint point = MinPoint;
            if (AngleLess.Test(GeoCell.AngleDifference(GeoLongitude.Get(ref point), longitude), VincentyEpsilon))
            {
                return MinPoint;
            }

            point = MaxPoint;
            if (AngleLess.Test(GeoCell.AngleDifference(GeoLongitude.Get(ref point), longitude), VincentyEpsilon))
            {
                return MaxPoint;
            }

            int iters = NumericConstants.GetInt32(5152);
            // heading records which side of a table bearing the segment points. Comparing it with
            // past decides whether the next move is forward or backward.
            bool heading = BearingBelow.Test(NorthBearing, BearingFromDegrees.Create(NumericConstants.GetDouble(5156)));
            // The search starts at a table fraction of the length, with a step that is another
            // table fraction. Each pass divides the step by a table value, so the moves shrink
            // like a bisection.
            Distance distance = FactorTimesDistance.Of(NumericConstants.GetDouble(5164), ComputeLength());
            Distance step = FactorTimesDistance.Of(NumericConstants.GetDouble(5172), ComputeLength());
            GeoPoint current;

            do
            {
                current = Destination(MinPoint, NorthBearing, distance);
                bool past = AngleLess.Test(GeoCell.SubtractAngles(GeoLongitude.Get(ref current), longitude), Angle.Zero);
                // The step's sign comes from two table integers, chosen by whether the overshoot
                // flag matches heading.
                distance = DistanceSum.Of(distance, FactorTimesDistance.Of(past == heading ? NumericConstants.GetInt32(5184) : NumericConstants.GetInt32(5180), step));
                step = DistanceDividedBy.Of(step, NumericConstants.GetDouble(5188));
                iters += NumericConstants.GetInt32(5196);
            }
            // The loop stops at the iteration cap or once the longitude is within VincentyEpsilon.
            // On the cap, the last point is returned without any signal.
            while (iters <= NumericConstants.GetInt32(5200)
                && AngleGreater.Test(GeoCell.AngleDifference(GeoLongitude.Get(ref current), longitude), VincentyEpsilon));

            return current;
        }

        /// <summary>
        /// A segment is a leaf only when both the horizontal and vertical angles of its bounds are
        /// under RectangleEpsilon. A wide segment returns a table value instead.
        /// </summary>
        protected override bool IsLeaf()
        {
            CylRect bounds = Bounds;
            if (AngleLess.Test(CylRectHorizontalAngle.Get(ref bounds), RectangleEpsilon))
            {
                bounds = Bounds;
                return AngleLess.Test(CylRectVerticalAngle.Get(ref bounds), RectangleEpsilon);
            }

            return NumericConstants.GetInt32(5204) != 0;
        }

        /// <summary>
        /// Runs the full inverse solution and keeps only the start bearing; the distance and end
        /// bearing are discarded.
        /// </summary>
        private static Bearing GetCurrentBearing(GeoPoint start, GeoPoint end)
        {
            return FindBearingDistancePair(start, end).StartBearing;
        }

        /// <summary>
        /// Solves for the point reached from start along fwdAzimuth after the given distance,
        /// working on parametric Cartesian components. It iterates sigma to a tolerance or a cap,
        /// then converts the resulting latitude and longitude back to Cartesian.
        /// </summary>
        private static GeoPoint GetEndPt(GeoPoint start, Bearing fwdAzimuth, Distance distance)
        {
            double x1 = 0.0;
            double y1 = 0.0;
            double z1 = 0.0;

            // An exact zero distance returns start itself. This is why zero-distance destinations
            // and the matching constructor yield coincident ends.
            if (DistanceEqual.Test(distance, Distance.Zero))
            {
                return start;
            }

            double dst = DistanceMeters.Get(ref distance);
            double rad;

            // A distance below the table threshold is negated, and the azimuth is turned by a
            // table bearing. The rest of the method then works with the flipped distance and
            // azimuth.
            if (dst < NumericConstants.GetDouble(5208))
            {
                dst = -dst;
                Bearing travelBy = BearingSum.Of(fwdAzimuth, new Bearing(NumericConstants.GetDouble(5216), (AngleUnits)NumericConstants.GetInt32(5224)));
                rad = BearingInUnits.Get(ref travelBy, (AngleUnits)NumericConstants.GetInt32(5228));
            }
            else
            {
                rad = BearingInUnits.Get(ref fwdAzimuth, (AngleUnits)NumericConstants.GetInt32(5232));
            }

            CartesianParametricCoordinate coord1 = GeoPointCartesian.Get(ref start);

            CartesianComponents.Extract(
                ref coord1,
                ref x1,
                ref y1,
                ref z1,
                (LatitudeType)NumericConstants.GetInt32(5236),
                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(5240));

            double lon1 = Math.Atan2(y1, x1);
            double semiMajorAxis = WgsMajorAxis.Get();
            double f = (WgsMajorAxis.Get() - WgsMinorAxis.Get()) / WgsMajorAxis.Get();
            double oneMinusF = NumericConstants.GetDouble(5244) - f;
            // As in the inverse solver, the horizontal norm is cosU1 and tanU1 is z1 over it. z1
            // later stands for the sine term directly.
            double cosU1 = Math.Sqrt(Square(x1) + Square(y1));
            double tanU1 = z1 / cosU1;
            double sinR = Math.Sin(rad);
            double cosR = Math.Cos(rad);

            // sigma1 keeps its table default when cosR equals the table value. Otherwise it is
            // Atan2 of tanU1 and cosR, scaled by a table factor.
            double sigma1 = NumericConstants.GetDouble(5252);
            if (cosR != NumericConstants.GetDouble(5260))
            {
                sigma1 = Math.Atan2(tanU1, cosR) * NumericConstants.GetDouble(5268);
            }

            // sinAlpha and cosSqAlpha depend only on the start and azimuth, so k1 and the A and B
            // coefficients are computed once, before the loop.
            double sinAlpha = cosU1 * sinR;
            double cosSqAlpha = -Square(sinAlpha) + NumericConstants.GetDouble(5276);
            double k1 = Math.Sqrt((NumericConstants.GetDouble(5284) / Square(oneMinusF) - NumericConstants.GetDouble(5292)) * cosSqAlpha + NumericConstants.GetDouble(5300)) + NumericConstants.GetDouble(5308);
            k1 = (k1 - NumericConstants.GetDouble(5316)) / k1;
            double aCoefficient = NumericConstants.GetDouble(5324) - k1;
            aCoefficient = (Square(k1) / NumericConstants.GetDouble(5332) + NumericConstants.GetDouble(5340)) / aCoefficient;
            double bCoefficient = (NumericConstants.GetDouble(5348) * Square(k1) - NumericConstants.GetDouble(5356)) * k1;
            // sigmaZero is the first guess: the distance divided by oneMinusF, the semi-major axis
            // and A. The loop adds the series correction to it on every pass.
            double sigmaZero = dst / (oneMinusF * semiMajorAxis * aCoefficient);
            double sigma = sigmaZero;
            int iters = NumericConstants.GetInt32(5364);

            double sinSigma;
            double cosSigma;
            double cosTwoSigmaM;
            double cosTwoSigmaMTerm;

            while (true)
            {
                sinSigma = Math.Sin(sigma);
                cosSigma = Math.Cos(sigma);
                // Uses sigma1 plus the current sigma; sigma1 already carries its table scaling.
                cosTwoSigmaM = Math.Cos(sigma1 + sigma);
                cosTwoSigmaMTerm = Square(cosTwoSigmaM) * NumericConstants.GetDouble(5368) - NumericConstants.GetDouble(5376);
                double lastSigma = sigma;
                double term = cosTwoSigmaMTerm * cosSigma;
                double term2 = cosTwoSigmaMTerm + cosTwoSigmaMTerm - NumericConstants.GetDouble(5384);
                sigma = (((Square(sinSigma) * NumericConstants.GetDouble(5392) - NumericConstants.GetDouble(5400)) * term2 * cosTwoSigmaM * bCoefficient / NumericConstants.GetDouble(5408) + term) * bCoefficient / NumericConstants.GetDouble(5416) - cosTwoSigmaM) * sinSigma * bCoefficient + sigmaZero;

                iters += NumericConstants.GetInt32(5424);
                // On reaching the cap the loop exits with the last sigma. If log is set, the start
                // components, the azimuth in radians and the distance are first written through a
                // resource format string.
                if (iters >= NumericConstants.GetInt32(5428))
                {
                    if (log)
                    {
                        string format = ResourceLookup.GetString(659);
                        object[] args = new object[NumericConstants.GetInt32(5440)];
                        args[NumericConstants.GetInt32(5444)] = x1;
                        args[NumericConstants.GetInt32(5448)] = y1;
                        args[NumericConstants.GetInt32(5452)] = z1;
                        args[NumericConstants.GetInt32(5456)] = rad;
                        args[NumericConstants.GetInt32(5460)] = dst;
                        string message = string.Format(InvariantFormat.Get(), format, args);
                        DebugCategoryWriter.Write(ResourceLookup.GetString(748), message);
                    }

                    break;
                }

                // Normal exit, taken when successive sigmas differ by no more than the table
                // tolerance.
                if (!(Math.Abs(sigma - lastSigma) > NumericConstants.GetDouble(5432)))
                {
                    break;
                }
            }

            // lat2 comes from Atan2 of the z-like numerator over the hypotenuse of sinAlpha and
            // tmp. lambda is the longitude change measured at the sigma found by the loop.
            double tmp = cosU1 * cosSigma * cosR - z1 * sinSigma;
            double hypot = Math.Sqrt(Square(sinAlpha) + Square(tmp));
            double numerator = z1 * cosSigma + cosU1 * sinSigma * cosR;
            double lat2 = Math.Atan2(numerator, hypot);
            hypot = cosU1 * cosSigma - z1 * sinSigma * cosR;
            double lambda = Math.Atan2(sinSigma * sinR, hypot);
            double cc = ((NumericConstants.GetDouble(5464) * cosSqAlpha + NumericConstants.GetDouble(5472)) * f + NumericConstants.GetDouble(5480)) * cosSqAlpha * f / NumericConstants.GetDouble(5488);
            double lambdaTerm = ((cosTwoSigmaMTerm * cosSigma * cc + cosTwoSigmaM) * sinSigma * cc + sigma) * sinAlpha;
            // The longitude is corrected by the same cc-weighted series used in the inverse
            // solution, then added to the start longitude.
            double lon2 = lon1 + lambda - (NumericConstants.GetDouble(5496) - cc) * lambdaTerm * f;
            double cosLat2 = Math.Cos(lat2);

            // Built from latitude and longitude as cosLat·cosLon, cosLat·sinLon, sinLat.
            return GeoPointFromCartesian.Create(cosLat2 * Math.Cos(lon2), cosLat2 * Math.Sin(lon2), Math.Sin(lat2));
        }

        /// <summary>
        /// Plain product, for example Square(3) = 9. A negative input gives the same result as its
        /// magnitude.
        /// </summary>
        private static double Square(double value)
        {
            return value * value;
        }

        /// <summary>
        /// Inverse solution that returns the distance and both bearings. Its lambda iteration and
        /// distance series match ComputeEllipsoidalDistance, so a change to one should be mirrored
        /// in the other. Unlike that method, this one squares with Square rather than Math.Pow.
        /// </summary>
        private static InverseSolution FindBearingDistancePair(GeoPoint a, GeoPoint b)
        {
            double x1 = 0.0;
            double y1 = 0.0;
            double z1 = 0.0;
            double x2 = 0.0;
            double y2 = 0.0;
            double z2 = 0.0;

            CartesianParametricCoordinate coordinate = GeoPointCartesian.Get(ref a);
            CartesianComponents.Extract(
                ref coordinate,
                ref x1,
                ref y1,
                ref z1,
                (LatitudeType)NumericConstants.GetInt32(5504),
                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(5508));

            coordinate = GeoPointCartesian.Get(ref b);
            CartesianComponents.Extract(
                ref coordinate,
                ref x2,
                ref y2,
                ref z2,
                (LatitudeType)NumericConstants.GetInt32(5512),
                (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(5516));

            double lon1 = Math.Atan2(y1, x1);
            double lon2 = Math.Atan2(y2, x2);
            double semiMajorAxis = WgsMajorAxis.Get();
            double f = (WgsMajorAxis.Get() - WgsMinorAxis.Get()) / WgsMajorAxis.Get();
            double tolerance = NumericConstants.GetDouble(5520);
            double oneMinusF = NumericConstants.GetDouble(5528) - f;
            double cosU1 = Math.Sqrt(Square(x1) + Square(y1));
            double tanU1 = z1 / cosU1;
            double cosU2 = Math.Sqrt(Square(x2) + Square(y2));
            double tanU2 = z2 / cosU2;
            double cosU1TimesCosU2 = cosU1 * cosU2;
            double cosU1TimesSinU2 = cosU1TimesCosU2 * tanU2;
            double sinU1TimesSinU2 = cosU1TimesSinU2 * tanU1;

            double lambda = lon2 - lon1;
            int iters = NumericConstants.GetInt32(5536);

            double sinLambda;
            double cosLambda;
            double crossY;
            double crossX;
            double sinSigma;
            double cosSigma;
            double sigma;
            double aa;
            double cosSqAlpha;
            double cosTwoSigmaM;
            double cosTwoSigmaMTerm;
            double cc;
            double lastLambda;

            // Same convergence rule as the distance solver: the loop stops when the lambda change
            // is within tolerance, or at the cap with no report.
            do
            {
                sinLambda = Math.Sin(lambda);
                cosLambda = Math.Cos(lambda);
                crossY = cosU2 * sinLambda;
                crossX = cosU1TimesSinU2 - z1 * cosU2 * cosLambda;
                sinSigma = Math.Sqrt(Square(crossY) + Square(crossX));
                cosSigma = cosU1TimesCosU2 * cosLambda + sinU1TimesSinU2;
                sigma = Math.Atan2(sinSigma, cosSigma);
                aa = NumericConstants.GetDouble(5540);
                if (sinLambda != NumericConstants.GetDouble(5548))
                {
                    aa = cosU1TimesCosU2 * sinLambda / sinSigma;
                }

                cosSqAlpha = -Square(aa) + NumericConstants.GetDouble(5556);
                cosTwoSigmaM = NumericConstants.GetDouble(5564) * sinU1TimesSinU2;
                if (cosSqAlpha > NumericConstants.GetDouble(5572))
                {
                    cosTwoSigmaM = -cosTwoSigmaM / cosSqAlpha + cosSigma;
                }

                cosTwoSigmaMTerm = Square(cosTwoSigmaM) * NumericConstants.GetDouble(5580) - NumericConstants.GetDouble(5588);
                cc = ((NumericConstants.GetDouble(5596) * cosSqAlpha + NumericConstants.GetDouble(5604)) * f + NumericConstants.GetDouble(5612)) * cosSqAlpha * f / NumericConstants.GetDouble(5620);

                lastLambda = lambda;
                lambda = ((cosTwoSigmaMTerm * cosSigma * cc + cosTwoSigmaM) * sinSigma * cc + sigma) * aa;
                lambda = (NumericConstants.GetDouble(5628) - cc) * lambda * f + lon2 - lon1;

                iters += NumericConstants.GetInt32(5636);
                if (iters >= NumericConstants.GetInt32(5640))
                {
                    break;
                }
            }
            while (Math.Abs(lastLambda - lambda) > tolerance);

            // The start azimuth reuses crossY and crossX from the final pass. It is therefore
            // consistent with the lambda that ended the loop, not with a recomputed one.
            double startAzimuth = Math.Atan2(crossY, crossX);
            // End azimuth from the final lambda, shifted by a table angle and then brought back
            // into range by the conditional that adds or subtracts table angles.
            double endAzimuth = Math.Atan2(cosU1 * sinLambda, cosU1TimesSinU2 * cosLambda - z1 * cosU2) + NumericConstants.GetDouble(5644);
            double k1 = Math.Sqrt((NumericConstants.GetDouble(5652) / Square(oneMinusF) - NumericConstants.GetDouble(5660)) * cosSqAlpha + NumericConstants.GetDouble(5668)) + NumericConstants.GetDouble(5676);
            k1 = (k1 - NumericConstants.GetDouble(5684)) / k1;
            double aCoefficient = NumericConstants.GetDouble(5692) - k1;
            aCoefficient = (Square(k1) / NumericConstants.GetDouble(5700) + NumericConstants.GetDouble(5708)) / aCoefficient;
            double bCoefficient = (NumericConstants.GetDouble(5716) * Square(k1) - NumericConstants.GetDouble(5724)) * k1;
            double term = cosTwoSigmaMTerm * cosSigma;
            double term2 = NumericConstants.GetDouble(5732) - cosTwoSigmaMTerm - cosTwoSigmaMTerm;
            double d = ((((Square(sinSigma) * NumericConstants.GetDouble(5740) - NumericConstants.GetDouble(5748)) * term2 * cosTwoSigmaM * bCoefficient / NumericConstants.GetDouble(5756) - term) * bCoefficient / NumericConstants.GetDouble(5764) + cosTwoSigmaM) * sinSigma * bCoefficient + sigma) * aCoefficient * semiMajorAxis * oneMinusF;

            // Packs the three results. GetCurrentBearing reads StartBearing only.
            InverseSolution p = new InverseSolution();
            p.Distance = new Distance(d, (Distance.Units)NumericConstants.GetInt32(5772));
            p.StartBearing = new Bearing(startAzimuth, (AngleUnits)NumericConstants.GetInt32(5776));
            p.EndBearing = new Bearing(
                endAzimuth < NumericConstants.GetDouble(5780) ? endAzimuth + NumericConstants.GetDouble(5796) : endAzimuth - NumericConstants.GetDouble(5788),
                (AngleUnits)NumericConstants.GetInt32(5804));

            return p;
        }

        /// <summary>
        /// Blends the direction (x, y, z) with the point (a, b, c), using a k-dependent weight on
        /// the point. It then solves a quadratic in the scale so that the scaled vector meets a
        /// surface defined by table coefficients. The return value is the length of that vector
        /// after the z component is weighted by the squared axis ratio.
        /// </summary>
        private static double GetCosX(double a, double b, double c, double x, double y, double z, double k)
        {
            double vX = k * x + (NumericConstants.GetDouble(5852) - k) * (NumericConstants.GetDouble(5860) + k) * a;
            double vY = k * y + (NumericConstants.GetDouble(5868) - k) * (NumericConstants.GetDouble(5876) + k) * b;
            double vZ = k * z + (NumericConstants.GetDouble(5884) - k) * (NumericConstants.GetDouble(5892) + k) * c;

            double magv = Square(vX) + Square(vY) + Square(vZ);
            double dot = NumericConstants.GetDouble(5900) * (a * vX + b * vY + c * vZ);
            double maglen = Square(a) + Square(b) + Square(c) - NumericConstants.GetDouble(5908);

            // A negative discriminant is replaced by a table value, so the square root below is
            // always taken on the substituted value.
            double discriminant = Square(dot) - NumericConstants.GetDouble(5916) * magv * maglen;
            if (discriminant < NumericConstants.GetDouble(5924))
            {
                discriminant = NumericConstants.GetDouble(5932);
            }

            // Takes the root with the positive square root. magv is the squared length of the
            // blended vector, so a zero blended vector would make this a division by zero.
            double scale = (-dot + Math.Sqrt(discriminant)) / (NumericConstants.GetDouble(5940) * magv);
            vX *= scale;
            vY *= scale;
            vZ *= scale * WgsAxisRatioSquared.Get();
            return Math.Sqrt(Square(vX) + Square(vY) + Square(vZ));
        }

        /// <summary>
        /// Same computation as GetCosX. The scaled vector is added to the point in place instead of
        /// its length being returned, so ComputeMidpoint minimises exactly the move applied here.
        /// </summary>
        private static void ApplyOffset(ref double a, ref double b, ref double c, double x, double y, double z, double k)
        {
            double vX = k * x + (NumericConstants.GetDouble(5948) - k) * (NumericConstants.GetDouble(5956) + k) * a;
            double vY = k * y + (NumericConstants.GetDouble(5964) - k) * (NumericConstants.GetDouble(5972) + k) * b;
            double vZ = k * z + (NumericConstants.GetDouble(5980) - k) * (NumericConstants.GetDouble(5988) + k) * c;

            double magv = Square(vX) + Square(vY) + Square(vZ);
            double dot = NumericConstants.GetDouble(5996) * (a * vX + b * vY + c * vZ);
            double maglen = Square(a) + Square(b) + Square(c) - NumericConstants.GetDouble(6004);

            double discriminant = Square(dot) - NumericConstants.GetDouble(6012) * magv * maglen;
            if (discriminant < NumericConstants.GetDouble(6020))
            {
                discriminant = NumericConstants.GetDouble(6028);
            }

            double scale = (-dot + Math.Sqrt(discriminant)) / (NumericConstants.GetDouble(6036) * magv);
            vX *= scale;
            vY *= scale;
            vZ *= scale * WgsAxisRatioSquared.Get();
            a = a + vX;
            b = b + vY;
            c = c + vZ;
        }

        public override string ToString()
        {
            // Formats a resource string with MinPoint and MaxPoint as its two arguments.
            return string.Format(ResourceLookup.GetString(882), (object)MinPoint, (object)MaxPoint);
        }

        /// <summary>
        /// Result holder for FindBearingDistancePair, with settable properties and no validation.
        /// </summary>
        sealed class InverseSolution
        {
            public Bearing StartBearing { get; set; }
            public Bearing EndBearing { get; set; }
            public Distance Distance { get; set; }
        }
    }
}
