/*
 * Models a line on the ellipsoid between two stored points, _start and _end. The end point is set
 * in one of three ways: it is given directly, it is projected from a start point along a bearing
 * for a distance with CalculateEndPoint, or it is found by walking along another GeoCell until a
 * correction toward the start point falls below a tolerance. The GeoCell overrides send bearings
 * to CalculateAzimuth, destinations to CalculateEndPoint, distances to ComputeDistance2 and
 * interpolation to ComputeMidpoint, so base-class algorithms run through these helpers. Most
 * numeric limits, unit selectors and flags are read by index from NumericConstants.
 */
using System.Text;
using Zalvedor.Core.Geo;

namespace Geodesy
{
    /// <summary>
    /// Obiektem GeodesicLine jest linia geodezyjna tj. linia, która leży na obwodzie elipsoidy po najkrótszej drodze pomiędzy jej
    /// końcami. W geodezji nazywana jest też linia ortodroma.
    /// </summary>
    public sealed class GeodesicLine : GeoCell
    {
        #region Konstruktory GeodesicLine

        /// <summary>
        /// Konstruktor GeodesicLine umożliwiający uzyskanie linii geodezyjnej z punktu a do punktu b.
        /// </summary>
        /// <param name="a">Punkt początkowy linii</param>
        /// <param name="b">Punkt końcowy linii</param>
        public GeodesicLine(GeoPoint a, GeoPoint b)
        {
            // Both points are stored as given with no check; HasValidEnds reports their validity
            // later.
            _start = a;
            _end = b;
        }

        /// <summary>
        /// Konstruktor GeodesicLine umożliwiaący utworzenie obiektu GeodesicLine z ZADANEGO punktu, w ZADANYM azymucie i długości przekazanych w obiektach typu Bearing oraz Distance.
        /// </summary>
        /// <param name="start">Punkt startowy linii.</param>
        /// <param name="azimuth">Azymut linii.</param>
        /// <param name="dist">Długość linii.</param>
        public GeodesicLine(GeoPoint start, Bearing azimuth, Distance dist)
        {
            _start = start;
            // The end is computed once, here. A flag read from the constant table decides whether
            // an invalid start or an out-of-range result throws or yields an invalid point.
            _end = CalculateEndPoint(start, azimuth, dist, NumericConstants.GetInt32(6760) != 0);
        }

        /// <summary>
        /// Konstruktor GeodesicLine umożliwiający utworzenie obiektu linii na podstawie jej początku i linii źródłowej. Azymut przyjmowany jest taki sam jak azymut linii źródłowej.
        /// </summary>
        /// <param name="start">Punkt od którego zaczynamy tworzenie linii - będzie to punkt początkowy linii.</param>
        /// <param name="bP">Obiekt linii, który będziemy kontynuwać - azymut linii będzie przyjęty jako azymut linii żródłowej.</param>
        public GeodesicLine(GeoPoint start, GeoCell bP)
        {
            _start = start;

            // A source cell of zero length has no direction to follow, so its MinPoint becomes the
            // end and the search is skipped.
            if(DistanceEqual.Test(bP.ComputeLength(), Distance.Zero))
            {
                _end = bP.MinPoint;
            }
            else
            {
                // Fixed tolerance in meters; each pass compares it with a fraction of the
                // remaining distance to the start.
                Distance dist = DistanceFromMeters.Create(NumericConstants.GetDouble(6764));


                // The walk begins at the source's MinPoint, and MaxPoint serves as the second
                // point that gives the direction of travel along the source.
                GeoPoint actPosition = bP.MinPoint;
                GeoPoint previousPosition = bP.MaxPoint;
                // oldDist is a step-scaling factor carried between passes and adjusted according
                // to the sign of each correction.
                double oldDist = NumericConstants.GetDouble(6772);

                // This loop can end only through one of the return statements: convergence, or the
                // two latitude-limit exits below.
                do
                {
                    // The source cell's own BearingBetween is used, so the walk follows the
                    // source's geometry rather than this line's azimuth formula.
                    Bearing azimuthActualToPrevioust = bP.BearingBetween(actPosition, previousPosition);
                    // Resolves to this instance's CalculateAzimuth. It points from the current
                    // position back toward the start of the line being built.
                    Bearing azimuthToDest = BearingBetween(actPosition, _start);
                    Bearing diffAzimuth = BearingDifference.Of(azimuthActualToPrevioust, azimuthToDest);
                    // The sine of the bearing difference sets both the direction and the relative
                    // size of the along-track correction.
                    double sign = BearingSine.Of(ref diffAzimuth);
                    // The remaining distance is measured with a temporary GeodesicLine, which
                    // means ComputeDistance2 through the base class.
                    Distance distToDest = new GeodesicLine(actPosition, _start).ComputeLength();

                    Distance corr;

                    // Beyond a distance threshold the correction is computed on a sphere. The
                    // distance is turned into an arc angle, arcsine(sin(arc) * sign) gives the
                    // angular offset, and radius times that angle in degrees gives a distance.
                    // Nearer than the threshold, sign * distance is used as a planar
                    // approximation.
                    if(DistanceGreater.Test(distToDest, DistanceFromMeters.Create(NumericConstants.GetDouble(6780))))
                    {
                        Angle arc = AngleFromDegrees.Create(DistanceInUnits.Get(ref distToDest, (Distance.Units)NumericConstants.GetInt32(6788)) / NumericConstants.GetDouble(6792));
                        double value = ArcSine.Of(Sine.Of(AngleRadians.Get(ref arc)) * sign);
                        // When sign and value fall on different sides of their thresholds, value
                        // is rescaled by a constant factor.
                        if(((!(sign >= NumericConstants.GetDouble(6800)) ? 1 : 0) == NumericConstants.GetInt32(6808)) != ((!(value >= NumericConstants.GetDouble(6812)) ? 1 : 0) == NumericConstants.GetInt32(6820)))
                        {
                            value *= NumericConstants.GetDouble(6824);
                        }
                        double radius = NumericConstants.GetDouble(6832);
                        arc = AngleFromRadians.Create(value);
                        corr = new Distance(radius * AngleDegrees.Get(ref arc), (Distance.Units)NumericConstants.GetInt32(6840));
                    }
                    else
                    {
                        corr = FactorTimesDistance.Of(sign, distToDest);
                    }

                    // The array holds two candidate tolerances: the fixed one and a multiple of
                    // the remaining distance. The smaller of the two is used.
                    Distance[] newDist = DistanceArrayFactory.Create(NumericConstants.GetInt32(6844));
                    newDist[NumericConstants.GetInt32(6848)] = dist;
                    newDist[NumericConstants.GetInt32(6852)] = FactorTimesDistance.Of(NumericConstants.GetDouble(6856), distToDest);

                    Distance combineDist = DistanceArrayMin.Of(newDist);
                    // Beyond this distance the tolerance is replaced by a fixed value.
                    if(DistanceGreater.Test(distToDest, DistanceFromMeters.Create(NumericConstants.GetDouble(6864))))
                    {
                        combineDist = DistanceFromMeters.Create(NumericConstants.GetDouble(6872));
                    }

                    // Convergence: once the absolute correction is below the tolerance, the
                    // current position on the source becomes the end point.
                    if(DistanceLess.Test(DistanceAbsolute.Of(ref corr), combineDist))
                    {
                        _end = actPosition;
                        return;
                    }

                    // If both the current and the previous position lie beyond the upper latitude
                    // limit, the end is snapped to a fixed latitude at the start's longitude and
                    // the search stops.
                    Angle lat = GeoPointLatitude.Get(ref actPosition);

                    if(AngleDegrees.Get(ref lat) > NumericConstants.GetDouble(6880))
                    {
                        lat = GeoPointLatitude.Get(ref previousPosition);

                        if(AngleDegrees.Get(ref lat) > NumericConstants.GetDouble(6888))
                        {
                            _end = GeoPointFromAngles.Create(AngleFromDegrees.Create(NumericConstants.GetDouble(6896)), GeoLongitude.Get(ref _start));
                            return;
                        }
                    }

                    // The same two-position test and snap is applied at the lower latitude limit.
                    lat = GeoPointLatitude.Get(ref actPosition);

                    if(AngleDegrees.Get(ref lat) < NumericConstants.GetDouble(6904))
                    {
                        lat = GeoPointLatitude.Get(ref previousPosition);

                        if(AngleDegrees.Get(ref lat) < NumericConstants.GetDouble(6912))
                        {
                            _end = GeoPointFromAngles.Create(AngleFromDegrees.Create(NumericConstants.GetDouble(6920)), GeoLongitude.Get(ref _start));
                            return;
                        }
                    }

                    // oldDist is scaled by one constant after a positive correction and by another
                    // after a non-positive one. Each change is applied only while oldDist is past
                    // its limit.
                    if(DistanceGreater.Test(corr, Distance.Zero))
                    {
                        if(oldDist > NumericConstants.GetDouble(6928))
                        {
                            oldDist *= NumericConstants.GetDouble(6936);
                        }
                    }
                    else if(oldDist < NumericConstants.GetDouble(6944))
                    {
                        oldDist *= NumericConstants.GetDouble(6952);
                    }

                    // newDist2 is a multiple of the scaled correction and places the
                    // direction-giving point for the next pass.
                    corr = DistanceTimesFactor.Of(corr, oldDist);
                    Distance newDist2 = FactorTimesDistance.Of(NumericConstants.GetDouble(6960), corr);

                    // When the correction is small in the selected units, a fixed offset is added
                    // to newDist2. Its value depends on the sign of newDist2.
                    if(DistanceLess.Test(DistanceAbsolute.Of(ref corr), new Distance(NumericConstants.GetDouble(6968), (Distance.Units)NumericConstants.GetInt32(6976))))
                    {
                        newDist2 = DistanceSum.Of(newDist2, DistanceFromMeters.Create(DistanceGreater.Test(newDist2, Distance.Zero) ? NumericConstants.GetDouble(6988) : NumericConstants.GetDouble(6980)));
                    }

                    GeoPoint prev = actPosition;
                    // The next position is taken along the source cell from prev, in the bearing
                    // toward the previous point, by the signed correction.
                    actPosition = bP.Destination(prev, azimuthActualToPrevioust, corr);

                    // While the source returns an invalid point, the correction and newDist2 are
                    // rescaled together and the step is retried. The loop ends only when a valid
                    // point comes back.
                    while(!GeoPointValid.Test(ref actPosition))
                    {
                        corr = DistanceTimesFactor.Of(corr, NumericConstants.GetDouble(6996));
                        newDist2 = DistanceTimesFactor.Of(newDist2, NumericConstants.GetDouble(7004));
                        actPosition = bP.Destination(prev, azimuthActualToPrevioust, corr);
                    }
                    // previousPosition is recomputed from the same prev and bearing, so the next
                    // pass again has two points on the source to take a direction from.
                    previousPosition = bP.Destination(prev, azimuthActualToPrevioust, newDist2);

                    while(!GeoPointValid.Test(ref previousPosition))
                    {
                        newDist2 = DistanceTimesFactor.Of(newDist2, NumericConstants.GetDouble(7012));
                        previousPosition = bP.Destination(prev, azimuthActualToPrevioust, newDist2);
                    }
                } while(true);
            }
        } //Konstruktor


        #endregion

        #region Private methods

        /// <summary>
        /// Planar bearing from the latitude and longitude differences in radians.
        /// ArcTangent2(deltaLon, deltaLat) measures from the latitude axis toward the longitude
        /// axis. For example, b one degree north and one degree east of a gives equal deltas of
        /// about 0.01745 and an angle of pi/4.
        /// </summary>
        private static Bearing CalculateAzimuth(GeoPoint a, GeoPoint b)
        {
            Angle l = GeoLatitude.Get(ref a);
            double laA = AngleRadians.Get(ref l);
            l = GeoLongitude.Get(ref a);
            double lonA = AngleRadians.Get(ref l);
            l = GeoLatitude.Get(ref b);
            double laB = AngleRadians.Get(ref l);
            l = GeoLongitude.Get(ref b);
            double lonB = AngleRadians.Get(ref l);

            double deltaLat = laB - laA;
            double deltaLon = lonB - lonA;

            // deltaLon is wrapped by a constant when it passes either threshold, so crossings near
            // the longitude seam take the short way round.
            if(deltaLon > NumericConstants.GetDouble(6632))
            {
                deltaLon -= NumericConstants.GetDouble(6640);
            }
            else if(deltaLon < NumericConstants.GetDouble(6648))
            {
                deltaLon += NumericConstants.GetDouble(6656);
            }

            // The units of the result are read from the constant table.
            return new Bearing((ArcTangent2.Of(deltaLon, deltaLat)), (AngleUnits)NumericConstants.GetInt32(6664));
        } //CalculateAzimuth

        /// <summary>
        /// Metoda wyznaczająca punkt końcowy wektora w określonym kierunku i odległości.
        /// </summary>
        /// <param name="a">Punkt początkowy wektora.</param>
        /// <param name="azimuth">Azymut wektora.</param>
        /// <param name="dist">Odległość.</param>
        /// <returns>Punkt końcowy.</returns>
        private static GeoPoint CalculateEndPoint(GeoPoint a, Bearing azimuth, Distance dist, bool throwException)
        {
            // An invalid start throws or returns InvalidGeoPoint, depending on throwException.
            if(!GeoPointValid.Test(ref a))
            {
                if(throwException)
                {
                    throw ArgumentErrorFactory.Create(ResourceLookup.GetString(945));
                }
                return InvalidGeoPoint.Get();
            }
            // As read here, lonA receives the latitude of a in radians and laA its longitude.
            Angle o = GeoPointLatitude.Get(ref a);
            double lonA = AngleRadians.Get(ref o);
            o = GeoLongitude.Get(ref a);
            double laA = AngleRadians.Get(ref o);
            // dist is split into a sine part, added to the meridional arc of a and converted back
            // through InverseMeridionalArc, and a cosine part, Dist, that drives the change in
            // longitude.
            Distance RadiusEarthForLine = DistanceTimesFactor.Of(dist, BearingSine.Of(ref azimuth));
            Distance PRadiusEarththLine = DistanceSum.Of(MeridionalArc.Of(ref a), RadiusEarthForLine);
            double RadEarthForLine = InverseMeridionalArc.Of((AngleUnits)NumericConstants.GetInt32(6668), PRadiusEarththLine);
            Distance Dist = DistanceTimesFactor.Of(dist, BearingCosine.Of(ref azimuth));

            Distance ft = DistanceAbsolute.Of(ref RadiusEarthForLine);
            double l0A;
            GeoPoint qA;
            // When the sine part is large enough in meters, the longitude change is Dist times the
            // resulting latitude change divided by that sine part. Otherwise it is Dist divided by
            // the per-part meridional arc at a combined latitude, which avoids dividing by a
            // near-zero component.
            if(DistanceMeters.Get(ref ft) > NumericConstants.GetDouble(6672))
            {
                qA = GeoPointFromNumbers.Create(RadEarthForLine, NumericConstants.GetDouble(6680), (AngleUnits)NumericConstants.GetInt32(6688));
                o = GeoLatitude.Get(ref qA);
                double laB = AngleRadians.Get(ref o);
                o = GeoLatitude.Get(ref a);
                double lonB = AngleRadians.Get(ref o);
                l0A = laB - lonB;
                l0A = DistanceRatio.Of(DistanceTimesFactor.Of(Dist, l0A), RadiusEarthForLine);
            }
            else
            {
                double lonC = (lonA + RadEarthForLine) / NumericConstants.GetDouble(6692);
                Distance Distt = Dist;
                qA = GeoPointFromNumbers.Create(lonC, NumericConstants.GetDouble(6700), (AngleUnits)NumericConstants.GetInt32(6708));
                l0A = DistanceRatio.Of(Distt, MeridionalArcPerPart.Of(ref qA, (AngleUnits)NumericConstants.GetInt32(6712)));
            }
            // A longitude change beyond the limit throws or returns an invalid point, again
            // depending on throwException.
            if(AbsoluteValue.Of(l0A) > NumericConstants.GetDouble(6716))
            {
                if(throwException)
                {
                    throw ArgumentErrorFactory.Create(ResourceLookup.GetString(1018));
                }
                return InvalidGeoPoint.Get();
            }

            // The new longitude is wrapped by a constant when it falls outside either bound.
            double min = laA + l0A;

            if(min < (NumericConstants.GetDouble(6724)))
            {
                min += (NumericConstants.GetDouble(6732));
            }
            else if(min > (NumericConstants.GetDouble(6740)))
            {
                min -= (NumericConstants.GetDouble(6748));
            }

            // The point is built from the converted latitude value and the wrapped longitude.
            return GeoPointFromNumbers.Create(RadEarthForLine, min, (AngleUnits)NumericConstants.GetInt32(6756));
        }

        #endregion

        #region MemberMethods

        /// <summary>
        /// Metoda umożliwiająca obliczenie odległości pomiędzy punktami a i b.
        /// </summary>
        /// <param name="a">Punkt a.</param>
        /// <param name="b">Punkt b.</param>
        /// <returns>Odległość.</returns>
        public static Distance ComputeDistance2(GeoPoint a, GeoPoint b)
        {
            // The distance is the root of the summed powers of two parts: bC, the difference of
            // the meridional arcs of b and a, and r, the east-west part derived from the longitude
            // difference.
            double xa, ya, xb, yb;

            Angle aa = GeoPointLatitude.Get(ref a);
            xa = AngleRadians.Get(ref aa);

            aa = GeoLongitude.Get(ref a);
            ya = AngleRadians.Get(ref aa);

            aa = GeoPointLatitude.Get(ref b);
            xb = AngleRadians.Get(ref aa);

            aa = GeoLongitude.Get(ref b);
            yb = AngleRadians.Get(ref aa);

            Distance aC = MeridionalArc.Of(ref a);
            Distance bC = DistanceDifference.Of(MeridionalArc.Of(ref b), aC);

            // Compute longitude difference.
            double xDelt = yb - ya;

            // The longitude difference is wrapped the same way as in CalculateAzimuth.
            if(xDelt > NumericConstants.GetDouble(6340))
            {
                xDelt -= NumericConstants.GetDouble(6348);
            }
            else if(xDelt < NumericConstants.GetDouble(6356))
            {
                xDelt += NumericConstants.GetDouble(6364);
            }

            Distance r;
            // For a clear latitude difference, r is xDelt * bC / dy. For nearly equal latitudes it
            // uses the per-part meridional arc at a combined latitude instead, which avoids
            // division by a tiny dy.
            if(AbsoluteValue.Of(xb - xa) > NumericConstants.GetDouble(6372))
            {
                aa = GeoLatitude.Get(ref b);
                double yB = AngleRadians.Get(ref aa);

                aa = GeoLatitude.Get(ref a);
                double xA = AngleRadians.Get(ref aa);

                double dy = (yB - xA);

                r = DistanceDividedBy.Of(FactorTimesDistance.Of(xDelt, bC), dy);
            }
            else
            {
                GeoPoint GDS = GeoPointFromNumbers.Create((xa + xb) / NumericConstants.GetDouble(6380), NumericConstants.GetDouble(6388), (AngleUnits)NumericConstants.GetInt32(6396));
                r = DistanceTimesFactor.Of(MeridionalArcPerPart.Of(ref GDS, (AngleUnits)NumericConstants.GetInt32(6400)), xDelt);
            }

            // The exponents and the output unit come from the constant table.
            return new Distance(SquareRoot.Of(Power.Of(DistanceMeters.Get(ref bC), NumericConstants.GetDouble(6404)) + Power.Of(DistanceMeters.Get(ref r), NumericConstants.GetDouble(6412))), (Distance.Units)NumericConstants.GetInt32(6420));
        }

        #endregion

        #region Overrides

        public override bool HasValidEnds
        {
            get
            {
                // The line has valid ends only when both end points pass the check. If _start
                // fails, _end is not examined.
                if(GeoPointValid.Test(ref _start))
                {
                    return GeoPointValid.Test(ref _end);
                }
                // When _start is invalid, the result is a fixed flag from the constant table.
                return NumericConstants.GetInt32(6336) != 0;
            }
        }

        /// <summary>
        /// Routes base-class distance and length calculations to ComputeDistance2.
        /// </summary>
        protected override Distance ComputeDistance(GeoPoint a, GeoPoint b)
        {
            return ComputeDistance2(a, b);
        }

        protected override CylRect ComputeBounds()
        {
            // Bounds come from the two stored end points only.
            return new CylRect(new SPoint(_start), new SPoint(_end));
        }

        public override GeoPoint MinPoint
        {
            get
            {
                // MinPoint is always _start and MaxPoint always _end, in construction order and
                // not by coordinate value.
                return _start;
            }
        }
        public override GeoPoint MaxPoint
        {
            get
            {
                return _end;
            }
        }

        public override Bearing NorthBearing
        {
            get
            {
                // Forward bearing from start to end through CalculateAzimuth.
                return BearingBetween(_start, _end);
            }
        }

        public override Bearing SouthBearing
        {
            get
            {
                // Bearing from end to start, turned to the opposite bearing.
                Bearing b = BearingBetween(_end, _start);
                return OppositeBearing.Of(ref b);
            }
        }

        public sealed override Bearing BearingBetween(GeoPoint a, GeoPoint
                                                                  b)
        {
            return CalculateAzimuth(a, b);
        }

        public sealed override GeoPoint Destination(GeoPoint point, Bearing bearing, Distance
                                                                                      distance)
        {
            // Whether failures throw is decided by a table flag. The iterative constructor's retry
            // loops test the returned point for validity.
            return CalculateEndPoint(point, bearing,
                                     distance, NumericConstants.GetInt32(6424) != 0);
        }

        internal override GeoPoint Interpolate(GeoPoint a, GeoPoint
                                                           b)
        {
            // Interpolation for the base class uses the midpoint calculation.
            return ComputeMidpoint(a, b);
        }

        /// <summary>
        /// Metoda wyznaczająca "punkt podziału" - punkt który znajduje się w połowie łuku pomiędzy punktami a i b.
        /// </summary>
        /// <param name="a">Punkt a.</param>
        /// <param name="b">Punkt b.</param>
        /// <returns>Punkt znajdujący się w połowie odległości pomiędzy punktami a i b.</returns>
        public static GeoPoint ComputeMidpoint(GeoPoint a, GeoPoint b)
        {
            // Two strategies: a cartesian average when the points' z values or planar cross term
            // are close, otherwise an average of latitude and longitude with a fix for the
            // longitude seam.
            double xa = 0, ya = 0, za = 0, xb = 0, yb = 0, zb = 0;

            // The latitude type and normalisation used to extract x, y, z are read from the
            // constant table.
            CartesianParametricCoordinate c = GeoPointCartesian.Get(ref a);
            CartesianComponents.Extract(ref c, ref xa, ref ya, ref za, (LatitudeType)NumericConstants.GetInt32(6428), (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(6432));

            c = GeoPointCartesian.Get(ref b);
            CartesianComponents.Extract(ref c, ref xb, ref yb, ref zb, (LatitudeType)NumericConstants.GetInt32(6436), (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(6440));

            double zdif = za - zb;
            // xdif is the z component of the cross product of the two xy vectors.
            double xdif = xa * yb - ya * xb;
            double xp, yp;

            // if z is very close, there is a bit instability in this function
            // so try another test to see if we should instead use the simple
            // average of two spherical lat-lon points to calculate the target

            if(AbsoluteValue.Of(zdif) < NumericConstants.GetDouble(6444) || AbsoluteValue.Of(xdif) < NumericConstants.GetDouble(6452))
            {
                // Sphere formulas assume a spherical earth, so we will
                // calculate the Z value as a simple average
                double zp = (za + zb) / NumericConstants.GetDouble(6460);
                if(AbsoluteValue.Of(zp) < NumericConstants.GetDouble(6468))
                {
                    // normalize the xy values
                    xp = SquareRoot.Of(Power.Of(xa, NumericConstants.GetDouble(6476)) + Power.Of(ya, NumericConstants.GetDouble(6484)));
                    // xp and yp are the xy lengths of a and b. Each vector is weighted by the
                    // other's length, as a bisector-like combination.
                    yp = SquareRoot.Of(Power.Of(xb, NumericConstants.GetDouble(6492)) + Power.Of(yb, NumericConstants.GetDouble(6500)));

                    // using a spherical coordinate system, solve for x and y
                    // assuming those components are pointing in the right direction.
                    double xq = xa * yp + xb * xp;
                    double yq = ya * yp + yb * xp;

                    // f rescales xq and yq using the averaged zp before the point is rebuilt from
                    // cartesian values.
                    double f = SquareRoot.Of((NumericConstants.GetDouble(6508) - Power.Of(zp, NumericConstants.GetDouble(6516))) / (Power.Of(xq, NumericConstants.GetDouble(6524)) + Power.Of(yq, NumericConstants.GetDouble(6532))));

                    xq *= f;
                    yq *= f;

                    return GeoPointFromCartesian.Create(xq, yq, zp);
                }
            }

            // Fallback path. As read here, lonA and lonB receive latitudes, while laA and laB
            // receive longitudes.
            Angle latToRad = GeoLatitude.Get(ref a);
            double lonA = AngleRadians.Get(ref latToRad);

            latToRad = GeoLongitude.Get(ref a);
            double laA = AngleRadians.Get(ref latToRad);

            latToRad = GeoLatitude.Get(ref b);
            double lonB = AngleRadians.Get(ref latToRad);

            latToRad = GeoLongitude.Get(ref b);
            double laB = AngleRadians.Get(ref latToRad);

            // using normalized spherical coordinates on the earth's surface,
            // find the Lat-Lon that is on a plane crossing the earth through
            // the two normalized x,y,z points
            GeoPoint mGDS = GeoPointFromValues.Create((lonA + lonB) / NumericConstants.GetDouble(6540), NumericConstants.GetDouble(6548), (AngleUnits)NumericConstants.GetInt32(6556));

            latToRad = GeoPointLatitude.Get(ref mGDS);
            double latMid = AngleRadians.Get(ref latToRad);

            // Plain combination of the two longitudes, corrected below when they straddle the
            // seam.
            double mLat = (laA + laB) / NumericConstants.GetDouble(6560);

            // If clat is closer to 180 than to 0, use that as the resulting mean.
            if(AbsoluteValue.Of(laA - laB) > NumericConstants.GetDouble(6568))
            {
                // The shift added depends on the sign of the combined value, moving the mean to
                // the other side of the globe.
                mLat += mLat < NumericConstants.GetDouble(6576) ? NumericConstants.GetDouble(6592) : NumericConstants.GetDouble(6584);
            }

            return GeoPointFromNumbers.Create(latMid, mLat, (AngleUnits)NumericConstants.GetInt32(6600));
        }

        /// <summary>
        /// Metoda tworząca nowy obiekt GeodesicLine pomiędzy punktami
        /// a i b
        /// </summary>
        /// <returns>GeodesicLine, który zawiera współrzędne punktu a i b</returns>
        public override GeoCell CellBetween(GeoPoint a, GeoPoint b)
        {
            // A new independent line on the given points; this instance is not changed.
            return new GeodesicLine(a, b);
        }

        internal override int Depth
        {
            get
            {
                // Depth, Kind, IsDegenerate, IsValid and IsLeaf each return a fixed value read
                // from the constant table.
                return NumericConstants.GetInt32(6604);
            }
        }

        public override Toggle Kind
        {
            get
            {
                return (Toggle)NumericConstants.GetInt32(6608);
            }
        }

        protected override bool IsDegenerate
        {
            get
            {
                return NumericConstants.GetInt32(6612) != 0;
            }
        }

        protected override bool CrossesPole
        {
            get
            {
                // Compares the longitude difference of the two ends with GeoCell.RightAngle.
                GeoPoint st = MinPoint;
                Angle p1 = GeoLongitude.Get(ref st);
                st = MaxPoint;

                return (AngleGreater.Test(GeoCell.AngleDifference(p1, GeoLongitude.Get(ref st)), GeoCell.RightAngle));
            }
        }

        protected override GeoPoint Reflect(GeoPoint point)
        {
            // Builds a line from the point that continues this line, using the iterative
            // constructor, and returns the end point that search found on this line.
            GeodesicLine l = new GeodesicLine(point, (GeoCell)this);

            return l.MaxPoint;
        }

        protected override bool IsValid()
        {
            return (NumericConstants.GetInt32(6616) != 0);
        }

        /// <summary>
        /// Linear interpolation of latitude by longitude: p is the longitude offset of angle from
        /// the start, divided by the start-to-end span.
        /// </summary>
        protected override GeoPoint PointAt(Angle angle)
        {
            GeoPoint st = MinPoint;
            Angle az = GeoCell.AngleDifference(GeoLongitude.Get(ref st), angle);
            double a = AngleDegrees.Get(ref az);
            st = MinPoint;
            Angle la1 = GeoLongitude.Get(ref st);
            st = MaxPoint;
            az = GeoCell.AngleDifference(la1, GeoLongitude.Get(ref st));
            double p = a / AngleDegrees.Get(ref az);
            // q is the complementary weight, so the latitude is q * start latitude + p * end
            // latitude, placed at longitude angle.
            double q = (NumericConstants.GetDouble(6620) - p);
            st = MinPoint;
            Angle lo1 = FactorTimesAngle.Of(q, GeoLatitude.Get(ref st));
            double t = p;
            st = MaxPoint;
            Angle lo2 = FactorTimesAngle.Of(t, GeoLatitude.Get(ref st));
            return GeoPointFromLatLon.Create(AngleSum.Of(lo1, lo2), angle);
        }

        protected override bool IsLeaf()
        {
            return (NumericConstants.GetInt32(6628) != 0);
        }

        #endregion

        public override string ToString()
        {
            // The format string is a resource, filled with both end points.
            return PointPairFormatter.Format(ResourceLookup.GetString(1194), _start, _end);
        }


        #region FieldVariables

        /// <summary>
        /// Assigned only in constructors; the overrides treat them as the line's fixed ends.
        /// </summary>
        private GeoPoint _end;
        private GeoPoint _start;

        #endregion

    }
}
