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

            // A source line of zero length has no direction to follow, so the end is taken as the
            // source's start point and the search loop is never entered.
            if(InstanceHolder113.Invoke(bP.ComputeLength(), Distance.Zero))
            {
                _end = bP.MinPoint;
            }
            else
            {
                Distance dist = InstanceHolder42.Invoke(NumericConstants.GetDouble(6764));


                GeoPoint actPosition = bP.MinPoint;
                GeoPoint previousPosition = bP.MaxPoint;
                double oldDist = NumericConstants.GetDouble(6772);

                // This loop has no counter or exit condition of its own. It ends only through one
                // of the returns inside it: the correction falls within the tolerance, or both
                // tracked points lie past the same latitude limit.
                do
                {
                    // The azimuth is measured along the source line (bP) from the current point
                    // back toward the previous one. Every later step along the line uses this same
                    // azimuth, so the search stays on the source line.
                    Bearing azimuthActualToPrevioust = bP.BearingBetween(actPosition, previousPosition);
                    // Unlike the azimuth above, this one uses this line's own azimuth formula,
                    // because it points at _start, which may lie off the source line.
                    Bearing azimuthToDest = BearingBetween(actPosition, _start);
                    Bearing diffAzimuth = InstanceHolder046.Invoke(azimuthActualToPrevioust, azimuthToDest);
                    // The sign taken from the azimuth difference sets which way the correction
                    // moves along the source line, toward or away from the previous point.
                    double sign = Vesicle.Invoke(ref diffAzimuth);
                    Distance distToDest = new GeodesicLine(actPosition, _start).ComputeLength();

                    Distance corr;

                    // Two ways of computing the correction are chosen by the distance to _start.
                    // One goes through an arc angle and a fixed radius. The other scales that
                    // distance by the sign.
                    if(InstanceHolder1052.Invoke(distToDest, InstanceHolder42.Invoke(NumericConstants.GetDouble(6780))))
                    {
                        Angle arc = InstanceHolder051.Invoke(InstanceHolder003.Invoke(ref distToDest, (Distance.Units)NumericConstants.GetInt32(6788)) / NumericConstants.GetDouble(6792));
                        double value = Epidote.Invoke(InstanceHolder015.Invoke(InstanceHolder01.Invoke(ref arc)) * sign);
                        // This compares the sign of "sign" with the sign of "value" and rescales
                        // "value" only when they differ. The intent is that the correction keeps
                        // the direction chosen from the azimuth difference.
                        if(((!(sign >= NumericConstants.GetDouble(6800)) ? 1 : 0) == NumericConstants.GetInt32(6808)) != ((!(value >= NumericConstants.GetDouble(6812)) ? 1 : 0) == NumericConstants.GetInt32(6820)))
                        {
                            value *= NumericConstants.GetDouble(6824);
                        }
                        double radius = NumericConstants.GetDouble(6832);
                        arc = Fluorite.Invoke(value);
                        corr = new Distance(radius * Zeolite.Invoke(ref arc), (Distance.Units)NumericConstants.GetInt32(6840));
                    }
                    else
                    {
                        corr = InstanceHolder96.Invoke(sign, distToDest);
                    }

                    // The tolerance is built from two parts: the fixed distance set before the
                    // loop and a scaled distance to _start. It is replaced by a fixed value when
                    // the distance to _start passes the threshold tested below.
                    Distance[] newDist = DistanceArrayFactory.Create(NumericConstants.GetInt32(6844));
                    newDist[NumericConstants.GetInt32(6848)] = dist;
                    newDist[NumericConstants.GetInt32(6852)] = InstanceHolder96.Invoke(NumericConstants.GetDouble(6856), distToDest);

                    Distance combineDist = InstanceHolder137.Invoke(newDist);
                    if(InstanceHolder1052.Invoke(distToDest, InstanceHolder42.Invoke(NumericConstants.GetDouble(6864))))
                    {
                        combineDist = InstanceHolder42.Invoke(NumericConstants.GetDouble(6872));
                    }

                    // The search stops here when the size of the correction is within the combined
                    // tolerance. The current point then becomes this line's end point.
                    if(SingletonHolder13.Invoke(InstanceHolder24.Invoke(ref corr), combineDist))
                    {
                        _end = actPosition;
                        return;
                    }

                    Angle lat = Velvet.Invoke(ref actPosition);

                    // If both the current and the previous point lie past the same latitude limit,
                    // the search is stopped. The end is set at a fixed latitude on _start's
                    // longitude instead.
                    if(Zeolite.Invoke(ref lat) > NumericConstants.GetDouble(6880))
                    {
                        lat = Velvet.Invoke(ref previousPosition);

                        if(Zeolite.Invoke(ref lat) > NumericConstants.GetDouble(6888))
                        {
                            _end = Vermeil.Invoke(InstanceHolder051.Invoke(NumericConstants.GetDouble(6896)), Dolomite.Invoke(ref _start));
                            return;
                        }
                    }

                    lat = Velvet.Invoke(ref actPosition);

                    // This is the same cut-off as above, applied at the opposite latitude limit.
                    if(Zeolite.Invoke(ref lat) < NumericConstants.GetDouble(6904))
                    {
                        lat = Velvet.Invoke(ref previousPosition);

                        if(Zeolite.Invoke(ref lat) < NumericConstants.GetDouble(6912))
                        {
                            _end = Vermeil.Invoke(InstanceHolder051.Invoke(NumericConstants.GetDouble(6920)), Dolomite.Invoke(ref _start));
                            return;
                        }
                    }

                    // The damping factor oldDist changes only within its bounds. It is rescaled
                    // one way when the correction passes the threshold and the other way
                    // otherwise, which keeps the step size from running away.
                    if(InstanceHolder1052.Invoke(corr, Distance.Zero))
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

                    // The correction is damped before it is used as a step. newDist2 is derived
                    // from the damped step and places the new "previous" point.
                    corr = InstanceHolder043.Invoke(corr, oldDist);
                    Distance newDist2 = InstanceHolder96.Invoke(NumericConstants.GetDouble(6960), corr);

                    // When the damped step falls under a fixed minimum, newDist2 is adjusted by a
                    // fixed amount whose choice depends on the sign of newDist2, so the two
                    // tracked points do not coincide.
                    if(SingletonHolder13.Invoke(InstanceHolder24.Invoke(ref corr), new Distance(NumericConstants.GetDouble(6968), (Distance.Units)NumericConstants.GetInt32(6976))))
                    {
                        newDist2 = Willow.Invoke(newDist2, InstanceHolder42.Invoke(InstanceHolder1052.Invoke(newDist2, Distance.Zero) ? NumericConstants.GetDouble(6988) : NumericConstants.GetDouble(6980)));
                    }

                    GeoPoint prev = actPosition;
                    // Both new points are stepped from the same origin (prev) along the same
                    // azimuth. Only the distances differ.
                    actPosition = bP.Destination(prev, azimuthActualToPrevioust, corr);

                    // When the stepped point fails the check, the step is shrunk and retried from
                    // prev. These loops end only once a step yields a point that passes.
                    while(!InstanceHolder085.Invoke(ref actPosition))
                    {
                        corr = InstanceHolder043.Invoke(corr, NumericConstants.GetDouble(6996));
                        newDist2 = InstanceHolder043.Invoke(newDist2, NumericConstants.GetDouble(7004));
                        actPosition = bP.Destination(prev, azimuthActualToPrevioust, corr);
                    }
                    // This point becomes previousPosition for the next pass, so the next azimuth
                    // is taken between the two new points.
                    previousPosition = bP.Destination(prev, azimuthActualToPrevioust, newDist2);

                    while(!InstanceHolder085.Invoke(ref previousPosition))
                    {
                        newDist2 = InstanceHolder043.Invoke(newDist2, NumericConstants.GetDouble(7012));
                        previousPosition = bP.Destination(prev, azimuthActualToPrevioust, newDist2);
                    }
                } while(true);
            }
        } //Konstruktor


        #endregion

        #region Private methods

        private static Bearing CalculateAzimuth(GeoPoint a, GeoPoint b)
        {
            Angle l = InstanceHolder053.Invoke(ref a);
            double laA = InstanceHolder01.Invoke(ref l);
            l = Dolomite.Invoke(ref a);
            double lonA = InstanceHolder01.Invoke(ref l);
            l = InstanceHolder053.Invoke(ref b);
            double laB = InstanceHolder01.Invoke(ref l);
            l = Dolomite.Invoke(ref b);
            double lonB = InstanceHolder01.Invoke(ref l);

            double deltaLat = laB - laA;
            double deltaLon = lonB - lonA;

            // The longitude difference is wrapped into a single range before the angle is
            // computed, so a pair of points across the wrap line gives the short-way azimuth.
            if(deltaLon > NumericConstants.GetDouble(6632))
            {
                deltaLon -= NumericConstants.GetDouble(6640);
            }
            else if(deltaLon < NumericConstants.GetDouble(6648))
            {
                deltaLon += NumericConstants.GetDouble(6656);
            }

            // The first argument is the longitude difference and the second is the latitude
            // difference, so the argument order fixes which axis the bearing is measured from.
            return new Bearing((InstanceHolder25.Invoke(deltaLon, deltaLat)), (AngleUnits)NumericConstants.GetInt32(6664));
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
            // An input point that fails the check gives either an exception or a fallback point,
            // depending on throwException. The same choice applies to the range check below.
            if(!InstanceHolder085.Invoke(ref a))
            {
                if(throwException)
                {
                    throw InstanceHolder101.Invoke(ResourceLookup.GetString(945));
                }
                return InstanceHolder070.Invoke();
            }
            Angle o = Velvet.Invoke(ref a);
            double lonA = InstanceHolder01.Invoke(ref o);
            o = Dolomite.Invoke(ref a);
            double laA = InstanceHolder01.Invoke(ref o);
            Distance RadiusEarthForLine = InstanceHolder043.Invoke(dist, Vesicle.Invoke(ref azimuth));
            Distance PRadiusEarththLine = Willow.Invoke(InstanceHolder60.Invoke(ref a), RadiusEarthForLine);
            double RadEarthForLine = Vine.Invoke((AngleUnits)NumericConstants.GetInt32(6668), PRadiusEarththLine);
            Distance Dist = InstanceHolder043.Invoke(dist, InstanceHolder090.Invoke(ref azimuth));

            Distance ft = InstanceHolder24.Invoke(ref RadiusEarthForLine);
            double l0A;
            GeoPoint qA;
            // One branch is used when the lateral part of the distance is large enough. For
            // smaller values the other branch uses an averaged position, which avoids dividing by
            // a near-zero difference.
            if(InstanceHolder16.Invoke(ref ft) > NumericConstants.GetDouble(6672))
            {
                qA = InstanceHolder1192.Invoke(RadEarthForLine, NumericConstants.GetDouble(6680), (AngleUnits)NumericConstants.GetInt32(6688));
                o = InstanceHolder053.Invoke(ref qA);
                double laB = InstanceHolder01.Invoke(ref o);
                o = InstanceHolder053.Invoke(ref a);
                double lonB = InstanceHolder01.Invoke(ref o);
                l0A = laB - lonB;
                l0A = InstanceHolder129.Invoke(InstanceHolder043.Invoke(Dist, l0A), RadiusEarthForLine);
            }
            else
            {
                double lonC = (lonA + RadEarthForLine) / NumericConstants.GetDouble(6692);
                Distance Distt = Dist;
                qA = InstanceHolder1192.Invoke(lonC, NumericConstants.GetDouble(6700), (AngleUnits)NumericConstants.GetInt32(6708));
                l0A = InstanceHolder129.Invoke(Distt, InstanceHolder078.Invoke(ref qA, (AngleUnits)NumericConstants.GetInt32(6712)));
            }
            // A longitude step that is too large is treated as a failure, not wrapped.
            if(InstanceHolder062.Invoke(l0A) > NumericConstants.GetDouble(6716))
            {
                if(throwException)
                {
                    throw InstanceHolder101.Invoke(ResourceLookup.GetString(1018));
                }
                return InstanceHolder070.Invoke();
            }

            // The result longitude is wrapped back into range once. A step that overshoots by more
            // than one full turn is not fully wrapped.
            double min = laA + l0A;

            if(min < (NumericConstants.GetDouble(6724)))
            {
                min += (NumericConstants.GetDouble(6732));
            }
            else if(min > (NumericConstants.GetDouble(6740)))
            {
                min -= (NumericConstants.GetDouble(6748));
            }

            return InstanceHolder1192.Invoke(RadEarthForLine, min, (AngleUnits)NumericConstants.GetInt32(6756));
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
            double xa, ya, xb, yb;

            Angle aa = Velvet.Invoke(ref a);
            xa = InstanceHolder01.Invoke(ref aa);

            aa = Dolomite.Invoke(ref a);
            ya = InstanceHolder01.Invoke(ref aa);

            aa = Velvet.Invoke(ref b);
            xb = InstanceHolder01.Invoke(ref aa);

            aa = Dolomite.Invoke(ref b);
            yb = InstanceHolder01.Invoke(ref aa);

            Distance aC = InstanceHolder60.Invoke(ref a);
            Distance bC = InstanceHolder98.Invoke(InstanceHolder60.Invoke(ref b), aC);

            // Compute longitude difference.
            double xDelt = yb - ya;

            // This is the same longitude wrap as in CalculateAzimuth, so a short crossing of the
            // wrap line is not measured the long way round.
            if(xDelt > NumericConstants.GetDouble(6340))
            {
                xDelt -= NumericConstants.GetDouble(6348);
            }
            else if(xDelt < NumericConstants.GetDouble(6356))
            {
                xDelt += NumericConstants.GetDouble(6364);
            }

            Distance r;
            // When the two latitudes are nearly equal, the first branch would divide by a
            // near-zero difference. The second branch scales the longitude difference at the mean
            // latitude instead.
            if(InstanceHolder062.Invoke(xb - xa) > NumericConstants.GetDouble(6372))
            {
                aa = InstanceHolder053.Invoke(ref b);
                double yB = InstanceHolder01.Invoke(ref aa);

                aa = InstanceHolder053.Invoke(ref a);
                double xA = InstanceHolder01.Invoke(ref aa);

                double dy = (yB - xA);

                r = InstanceHolder78.Invoke(InstanceHolder96.Invoke(xDelt, bC), dy);
            }
            else
            {
                GeoPoint GDS = InstanceHolder1192.Invoke((xa + xb) / NumericConstants.GetDouble(6380), NumericConstants.GetDouble(6388), (AngleUnits)NumericConstants.GetInt32(6396));
                r = InstanceHolder043.Invoke(InstanceHolder078.Invoke(ref GDS, (AngleUnits)NumericConstants.GetInt32(6400)), xDelt);
            }

            // The result combines the two components, the distance difference (bC) and r, into a
            // single length.
            return new Distance(SingletonHolder14.Invoke(SingletonHolder21.Invoke(InstanceHolder16.Invoke(ref bC), NumericConstants.GetDouble(6404)) + SingletonHolder21.Invoke(InstanceHolder16.Invoke(ref r), NumericConstants.GetDouble(6412))), (Distance.Units)NumericConstants.GetInt32(6420));
        }

        #endregion

        #region Overrides

        public override bool IsEmpty
        {
            get
            {
                // The line counts as empty only when both end points pass the check. If _start
                // fails, _end is not examined.
                if(InstanceHolder085.Invoke(ref _start))
                {
                    return InstanceHolder085.Invoke(ref _end);
                }
                return NumericConstants.GetInt32(6336) != 0;
            }
        }

        protected override Distance ComputeDistance(GeoPoint a, GeoPoint b)
        {
            return ComputeDistance2(a, b);
        }

        protected override CylRect ComputeBounds()
        {
            // The bounds span exactly the two end points. Any bulge of the geodesic between them
            // is not included.
            return new CylRect(new SPoint(_start), new SPoint(_end));
        }

        public override GeoPoint MinPoint
        {
            get
            {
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
                return BearingBetween(_start, _end);
            }
        }

        public override Bearing SouthBearing
        {
            get
            {
                Bearing b = BearingBetween(_end, _start);
                // The south bearing is derived from the reverse azimuth, from _end to _start, and
                // then adjusted, rather than from NorthBearing.
                return InstanceHolder104.Invoke(ref b);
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
            return CalculateEndPoint(point, bearing,
                                     distance, NumericConstants.GetInt32(6424) != 0);
        }

        internal override GeoPoint Interpolate(GeoPoint a, GeoPoint
                                                           b)
        {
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
            double xa = 0, ya = 0, za = 0, xb = 0, yb = 0, zb = 0;

            CartesianParametricCoordinate c = InstanceHolder38.Invoke(ref a);
            InstanceHolder1042.Invoke(ref c, ref xa, ref ya, ref za, (LatitudeType)NumericConstants.GetInt32(6428), (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(6432));

            c = InstanceHolder38.Invoke(ref b);
            InstanceHolder1042.Invoke(ref c, ref xb, ref yb, ref zb, (LatitudeType)NumericConstants.GetInt32(6436), (CartesianParametricCoordinate.NormalisationType)NumericConstants.GetInt32(6440));

            double zdif = za - zb;
            double xdif = xa * yb - ya * xb;
            double xp, yp;

            // if z is very close, there is a bit instability in this function
            // so try another test to see if we should instead use the simple
            // average of two spherical lat-lon points to calculate the target

            if(InstanceHolder062.Invoke(zdif) < NumericConstants.GetDouble(6444) || InstanceHolder062.Invoke(xdif) < NumericConstants.GetDouble(6452))
            {
                // Sphere formulas assume a spherical earth, so we will
                // calculate the Z value as a simple average
                double zp = (za + zb) / NumericConstants.GetDouble(6460);
                if(InstanceHolder062.Invoke(zp) < NumericConstants.GetDouble(6468))
                {
                    // normalize the xy values
                    xp = SingletonHolder14.Invoke(SingletonHolder21.Invoke(xa, NumericConstants.GetDouble(6476)) + SingletonHolder21.Invoke(ya, NumericConstants.GetDouble(6484)));
                    yp = SingletonHolder14.Invoke(SingletonHolder21.Invoke(xb, NumericConstants.GetDouble(6492)) + SingletonHolder21.Invoke(yb, NumericConstants.GetDouble(6500)));

                    // using a spherical coordinate system, solve for x and y
                    // assuming those components are pointing in the right direction.
                    double xq = xa * yp + xb * xp;
                    double yq = ya * yp + yb * xp;

                    // f rescales the combined x,y components so that, together with zp, the point
                    // comes back to unit length.
                    double f = SingletonHolder14.Invoke((NumericConstants.GetDouble(6508) - SingletonHolder21.Invoke(zp, NumericConstants.GetDouble(6516))) / (SingletonHolder21.Invoke(xq, NumericConstants.GetDouble(6524)) + SingletonHolder21.Invoke(yq, NumericConstants.GetDouble(6532))));

                    xq *= f;
                    yq *= f;

                    return InstanceHolder007.Invoke(xq, yq, zp);
                }
            }

            Angle latToRad = InstanceHolder053.Invoke(ref a);
            double lonA = InstanceHolder01.Invoke(ref latToRad);

            latToRad = Dolomite.Invoke(ref a);
            double laA = InstanceHolder01.Invoke(ref latToRad);

            latToRad = InstanceHolder053.Invoke(ref b);
            double lonB = InstanceHolder01.Invoke(ref latToRad);

            latToRad = Dolomite.Invoke(ref b);
            double laB = InstanceHolder01.Invoke(ref latToRad);

            // using normalized spherical coordinates on the earth's surface,
            // find the Lat-Lon that is on a plane crossing the earth through
            // the two normalized x,y,z points
            GeoPoint mGDS = InstanceHolder118.Invoke((lonA + lonB) / NumericConstants.GetDouble(6540), NumericConstants.GetDouble(6548), (AngleUnits)NumericConstants.GetInt32(6556));

            latToRad = Velvet.Invoke(ref mGDS);
            double latMid = InstanceHolder01.Invoke(ref latToRad);

            double mLat = (laA + laB) / NumericConstants.GetDouble(6560);

            // If clat is closer to 180 than to 0, use that as the resulting mean.
            if(InstanceHolder062.Invoke(laA - laB) > NumericConstants.GetDouble(6568))
            {
                mLat += mLat < NumericConstants.GetDouble(6576) ? NumericConstants.GetDouble(6592) : NumericConstants.GetDouble(6584);
            }

            return InstanceHolder1192.Invoke(latMid, mLat, (AngleUnits)NumericConstants.GetInt32(6600));
        }

        /// <summary>
        /// Metoda tworząca nowy obiekt GeodesicLine pomiędzy punktami
        /// a i b
        /// </summary>
        /// <returns>GeodesicLine, który zawiera współrzędne punktu a i b</returns>
        public override GeoCell CellBetween(GeoPoint a, GeoPoint b)
        {
            return new GeodesicLine(a, b);
        }

        internal override int Depth
        {
            get
            {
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
                GeoPoint st = MinPoint;
                Angle p1 = Dolomite.Invoke(ref st);
                st = MaxPoint;

                // The line is treated as crossing the pole when the angular difference between its
                // end points, compared with a right angle, passes this test.
                return (InstanceHolder122.Invoke(GeoCell.AngleDifference(p1, Dolomite.Invoke(ref st)), GeoCell.RightAngle));
            }
        }

        protected override GeoPoint Reflect(GeoPoint point)
        {
            // The point is projected onto this line by building a new line from the point with
            // this line as the source. The projection is that line's end point.
            GeodesicLine l = new GeodesicLine(point, (GeoCell)this);

            return l.MaxPoint;
        }

        protected override bool IsValid()
        {
            return (NumericConstants.GetInt32(6616) != 0);
        }

        protected override GeoPoint PointAt(Angle angle)
        {
            GeoPoint st = MinPoint;
            // p is the fraction of the way from MinPoint to MaxPoint that "angle" represents. For
            // example, a difference of 30 out of 120 gives p = 0.25, so the start's value is
            // weighted 0.75 and the end's 0.25. If the two end points give a zero difference, the
            // division has no finite result.
            Angle az = GeoCell.AngleDifference(Dolomite.Invoke(ref st), angle);
            double a = Zeolite.Invoke(ref az);
            st = MinPoint;
            Angle la1 = Dolomite.Invoke(ref st);
            st = MaxPoint;
            az = GeoCell.AngleDifference(la1, Dolomite.Invoke(ref st));
            double p = a / Zeolite.Invoke(ref az);
            double q = (NumericConstants.GetDouble(6620) - p);
            st = MinPoint;
            Angle lo1 = InstanceHolder36.Invoke(q, InstanceHolder053.Invoke(ref st));
            double t = p;
            st = MaxPoint;
            Angle lo2 = InstanceHolder36.Invoke(t, InstanceHolder053.Invoke(ref st));
            return Diorite.Invoke(SingletonHolder26.Invoke(lo1, lo2), angle);
        }

        protected override bool IsLeaf()
        {
            return (NumericConstants.GetInt32(6628) != 0);
        }

        #endregion

        public override string ToString()
        {
            return InstanceHolder009.Invoke(ResourceLookup.GetString(1194), _start, _end);
        }


        #region FieldVariables

        private GeoPoint _end;
        private GeoPoint _start;

        #endregion

    }
}
