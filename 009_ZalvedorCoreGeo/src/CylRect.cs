/*
 * Holds a latitude/longitude box as four integer edges and does the box arithmetic for it:
 * building one from points, a centre and distance, or angle values; uniting, testing overlap,
 * cutting out overlaps, containment, shifting and growing. Longitude is treated as a circle:
 * HorizontalLength measures eastward from West and adds one Circumference when West is above East,
 * and the union, overlap and containment tests compare eastward offsets from a west edge against
 * that length. Latitudes are clamped to ±MaxLat by the distance constructor, Translate and
 * BufferedRect. Any longitude span reaching a full Circumference is stored as -MaxLon..MaxLon.
 * Only UnionWith and Compute change a rectangle in place; the other combining methods return new
 * values.
 */
using System;
using System.Collections.Generic;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Latitude/longitude ("cylindrical") rectangle in integer coordinate units (see
    /// <see cref="WgsPrimitives"/>). A West greater than East means the rectangle crosses the
    /// 180° meridian. An empty rectangle has South above North.
    /// The same edges are offered under the names callers use: North/South/East/West,
    /// MaxLat/MinLat/MaxLon/MinLon, YMax/YMin/XMax/XMin and Y2/Y1/X2/X1.
    /// </summary>
    public struct CylRect : IEquatable<CylRect>
    {
        /// <summary>
        /// Edges in the integer units of WgsPrimitives; no invariant ties them together, so West
        /// above East means a meridian crossing and South above North means empty.
        /// </summary>
        private int _north, _south, _east, _west;

        public CylRect(int north, int south, int east, int west)
        {
            _north = north;
            _south = south;
            _east = east;
            _west = west;
        }

        /// <summary>
        /// Latitudes are converted but neither clamped nor normalized; only the two longitudes pass
        /// through NormalizeLon.
        /// </summary>
        public CylRect(double north, double south, double east, double west, AngleUnits u)
            : this(
                WgsPrimitives.ToUnits(ConvertAngle.ToDeg(u, north)),
                WgsPrimitives.ToUnits(ConvertAngle.ToDeg(u, south)),
                (int)WgsPrimitives.NormalizeLon(WgsPrimitives.ToUnits(ConvertAngle.ToDeg(u, east))),
                (int)WgsPrimitives.NormalizeLon(WgsPrimitives.ToUnits(ConvertAngle.ToDeg(u, west))))
        {
        }

        /// <summary>
        /// A rectangle holding a single point.
        /// </summary>
        public CylRect(SPoint p) : this(p.Latitude, p.Latitude, p.Longitude, p.Longitude)
        {
        }

        /// <summary>
        /// The GeoPoint is first turned into an SPoint, so both point types end up in the
        /// single-point constructor.
        /// </summary>
        public CylRect(GeoPoint p) : this(new SPoint(p))
        {
        }

        /// <summary>
        /// The smallest rectangle holding both points (the shorter way round in longitude).
        /// </summary>
        public CylRect(SPoint a, SPoint b) : this(a)
        {
            // Starting from a alone and uniting it with b lets Union pick the shorter way round,
            // which may cross the 180° meridian.
            UnionWith(ref this, new CylRect(b));
        }

        public CylRect(GeoPoint a, GeoPoint b) : this(new SPoint(a), new SPoint(b))
        {
        }

        /// <summary>
        /// A rectangle reaching <paramref name="margin"/> from <paramref name="centre"/> in each
        /// direction; the longitude margin widens with the latitude.
        /// </summary>
        public CylRect(SPoint centre, Distance margin)
        {
            // The distance becomes degrees of arc along a meridian, so one value serves as the
            // latitude margin and as the base of the longitude margin.
            double marginDegs = margin.Meters / GeoPoint.ArcLengthOfOneDegreeLatitudeAtEquator;
            int dLat = WgsPrimitives.ToUnits(marginDegs);
            _north = (int)Math.Min((long)centre.Latitude + dLat, WgsPrimitives.MaxLat);
            _south = (int)Math.Max((long)centre.Latitude - dLat, -WgsPrimitives.MaxLat);
            // The cosine is taken at whichever edge lies nearer a pole, where a degree of
            // longitude is shortest, so the margin holds along the whole height; for example a 1°
            // margin whose poleward edge sits at 61° gives about 1° / 0.485 ≈ 2.06° of longitude.
            double cos = Math.Cos(ConvertAngle.ToRad(WgsPrimitives.ToDegrees(Math.Max(Math.Abs(_north), Math.Abs(_south)))));
            // At a pole the cosine is zero or below, so the longitude margin is made infinite and
            // the box takes every longitude.
            double lonDegs = cos > 0 ? marginDegs / cos : double.PositiveInfinity;
            // A margin of 180° or more each way already covers the whole circle, so the full
            // -MaxLon..MaxLon range is used instead of wrapped edges.
            if (lonDegs >= 180)
            {
                _west = -WgsPrimitives.MaxLon;
                _east = WgsPrimitives.MaxLon;
            }
            else
            {
                int dLon = WgsPrimitives.ToUnits(lonDegs);
                _west = (int)WgsPrimitives.NormalizeLon((long)centre.Longitude - dLon);
                _east = (int)WgsPrimitives.NormalizeLon((long)centre.Longitude + dLon);
            }
        }

        #region Statics

        /// <summary>
        /// Empty puts South at int.MaxValue and North at int.MinValue, so it is empty and, in
        /// Union, gives way to any other rectangle.
        /// </summary>
        public static CylRect Empty => NewEmpty();
        /// <summary>
        /// Zero has all edges at 0; it is not empty, since South equals North, but is a single
        /// point at the origin.
        /// </summary>
        public static CylRect Zero => default;
        public static CylRect WholeWorld => new CylRect(WgsPrimitives.MaxLat, -WgsPrimitives.MaxLat, WgsPrimitives.MaxLon, -WgsPrimitives.MaxLon);
        public static CylRect Coverage => WholeWorld;
        public static long FullHorizontalLength => WgsPrimitives.Circumference;

        public static CylRect NewEmpty() => new CylRect(int.MinValue, int.MaxValue, int.MinValue, int.MaxValue);

        public static CylRect Union(ref CylRect a, ref CylRect b)
        {
            if (a.IsEmpty) return b;
            if (b.IsEmpty) return a;

            // fromA is the width needed to cover both spans when going east from a's west edge,
            // never less than a's own width; fromB is the same measured from b's west edge. For
            // example a at 10..20 and b at 15..30 give fromA = max(10, 5 + 15) = 20, while fromB
            // wraps almost the whole way round, so the result is 10..30.
            long la = a.HorizontalLength, lb = b.HorizontalLength;
            // Going east from either west edge, take the shorter cover of both spans.
            long fromA = Math.Max(la, WgsPrimitives.EastwardOffset(a._west, b._west) + lb);
            long fromB = Math.Max(lb, WgsPrimitives.EastwardOffset(b._west, a._west) + la);
            long start = fromA <= fromB ? a._west : b._west;
            long length = Math.Min(fromA, fromB);

            var result = new CylRect(Math.Max(a._north, b._north), Math.Min(a._south, b._south), 0, 0);
            // A cover of a full Circumference or more is stored as the whole longitude range, not
            // as wrapped edges.
            if (length >= WgsPrimitives.Circumference)
            {
                result._west = -WgsPrimitives.MaxLon;
                result._east = WgsPrimitives.MaxLon;
            }
            else
            {
                result._west = (int)start;
                result._east = (int)WgsPrimitives.NormalizeLon(start + length);
            }
            return result;
        }

        public static void UnionWith(ref CylRect a, CylRect b) => a = Union(ref a, ref b);

        public static bool Intersects(ref CylRect a, ref CylRect b)
        {
            // Latitudes are checked first; the longitude test then asks whether either west edge
            // lies within the other rectangle's eastward span.
            if (a.IsEmpty || b.IsEmpty) return false;
            if (a._south > b._north || b._south > a._north) return false;
            return WgsPrimitives.EastwardOffset(a._west, b._west) <= a.HorizontalLength
                || WgsPrimitives.EastwardOffset(b._west, a._west) <= b.HorizontalLength;
        }

        #endregion

        #region Edges

        public int North => _north;
        public int South => _south;
        public int East => _east;
        public int West => _west;

        public int MaxLat => _north;
        public int MinLat => _south;
        public int MaxLon => _east;
        public int MinLon => _west;

        public int YMax => _north;
        public int YMin => _south;
        public int XMax => _east;
        public int XMin => _west;

        public int X1 => _west;
        public int Y1 => _south;
        public int X2 => _east;
        public int Y2 => _north;

        /// <summary>
        /// Emptiness depends only on latitude, so the longitude edges of an empty rectangle carry
        /// no meaning.
        /// </summary>
        public bool IsEmpty => _south > _north;

        /// <summary>
        /// Longitude extent in integer units, across the 180° meridian where West is above East.
        /// </summary>
        public long HorizontalLength => _east >= _west ? (long)_east - _west : (long)_east - _west + WgsPrimitives.Circumference;
        public long VerticalLength => (long)_north - _south;
        public long Width => HorizontalLength;
        public long Height => VerticalLength;

        public SPoint Min => new SPoint(_south, _west);
        public SPoint Max => new SPoint(_north, _east);
        public SPoint MinSlope => Min;
        public SPoint MaxSlope => Max;

        /// <summary>
        /// The latitude sum goes through long so two large edges cannot overflow; the longitude is
        /// half the span east of West, so a box from 170° to -170° has its centre at 180°.
        /// </summary>
        public SPoint Center => new SPoint(
            (int)(((long)_north + _south) / 2),
            (int)WgsPrimitives.NormalizeLon(_west + HorizontalLength / 2));

        /// <summary>
        /// The corners, south-west first and then clockwise.
        /// </summary>
        public IEnumerable<GeoPoint> Vertices => GetPoints();

        /// <summary>
        /// Runs as an iterator, so each enumeration builds four new points.
        /// </summary>
        public IEnumerable<GeoPoint> GetPoints()
        {
            yield return new SPoint(_south, _west).ToGeoPoint();
            yield return new SPoint(_north, _west).ToGeoPoint();
            yield return new SPoint(_north, _east).ToGeoPoint();
            yield return new SPoint(_south, _east).ToGeoPoint();
        }

        #endregion

        #region Tests and combinations

        public bool Intersects(CylRect other) => Intersects(ref this, ref other);
        public bool Intersects(ref CylRect other) => Intersects(ref this, ref other);
        public bool IsOverlapping(CylRect other) => Intersects(ref this, ref other);

        /// <summary>
        /// The overlap with <paramref name="other"/>: no rectangle, one, or two where the two
        /// longitude ranges meet at both of their ends.
        /// </summary>
        public List<CylRect> Intersection(CylRect other)
        {
            var parts = new List<CylRect>();
            if (Intersects(ref this, ref other) == false) return parts;
            int north = Math.Min(_north, other._north), south = Math.Max(_south, other._south);
            long la = HorizontalLength, lb = other.HorizontalLength;
            // A full-width span overlaps everything in longitude, so the narrower rectangle's
            // longitude edges give the overlap.
            if (la >= WgsPrimitives.Circumference || lb >= WgsPrimitives.Circumference)
            {
                CylRect narrower = la <= lb ? this : other;
                parts.Add(new CylRect(north, south, narrower._east, narrower._west));
                return parts;
            }
            long fromThis = WgsPrimitives.EastwardOffset(_west, other._west);
            // First piece: other's west edge lies inside this span, and the piece runs east from
            // there until either span ends.
            if (fromThis <= la)
                parts.Add(new CylRect(north, south, (int)WgsPrimitives.NormalizeLon(other._west + Math.Min(lb, la - fromThis)), other._west));
            long fromOther = WgsPrimitives.EastwardOffset(other._west, _west);
            // The fromThis != 0 test stops the second piece when both west edges coincide, as it
            // would repeat the first. Two pieces arise when, say, this runs east from 100° to
            // -100° and other from -120° to 120°, giving -120°..-100° and 100°..120°.
            if (fromThis != 0 && fromOther <= lb)
                parts.Add(new CylRect(north, south, (int)WgsPrimitives.NormalizeLon(_west + Math.Min(la, lb - fromOther)), _west));
            return parts;
        }

        /// <summary>
        /// All bounds are inclusive, and an empty rectangle contains no point.
        /// </summary>
        public bool Contains(SPoint p) =>
            IsEmpty == false &&
            p.Latitude >= _south && p.Latitude <= _north &&
            WgsPrimitives.EastwardOffset(_west, p.Longitude) <= HorizontalLength;

        public CylRect Union(CylRect other) => Union(ref this, ref other);

        public CylRect Union(SPoint p) => Expand(p);

        public CylRect Expand(SPoint p)
        {
            var point = new CylRect(p);
            return Union(ref this, ref point);
        }

        /// <summary>
        /// Grows this rectangle in place to take in the point, by the same shorter-way union.
        /// </summary>
        public void Compute(SPoint p) => this = Expand(p);

        /// <summary>
        /// Moves the rectangle by the step from <paramref name="from"/> to <paramref name="to"/>;
        /// latitudes stop at the poles.
        /// </summary>
        public CylRect Translate(SPoint from, SPoint to)
        {
            long dLat = (long)to.Latitude - from.Latitude;
            long dLon = (long)to.Longitude - from.Longitude;
            var result = this;
            result._north = ClampLat(_north + dLat);
            result._south = ClampLat(_south + dLat);
            // A full-width rectangle keeps its longitude edges, since a shift would only wrap them
            // and change nothing. Each latitude edge is clamped on its own, so a rectangle pushed
            // into a pole loses height.
            if (HorizontalLength < WgsPrimitives.Circumference)
            {
                result._west = (int)WgsPrimitives.NormalizeLon(_west + dLon);
                result._east = (int)WgsPrimitives.NormalizeLon(_east + dLon);
            }
            return result;
        }

        /// <summary>
        /// Grows the rectangle by <paramref name="horizontal"/> units east and west and by
        /// <paramref name="vertical"/> units north and south.
        /// </summary>
        public CylRect BufferedRect(int horizontal, int vertical)
        {
            var result = this;
            result._north = ClampLat((long)_north + vertical);
            result._south = ClampLat((long)_south - vertical);
            // Growing both sides until the width reaches one Circumference covers every longitude,
            // so the whole range is used rather than letting the edges wrap past each other.
            if (HorizontalLength + 2L * horizontal >= WgsPrimitives.Circumference)
            {
                result._west = -WgsPrimitives.MaxLon;
                result._east = WgsPrimitives.MaxLon;
            }
            else
            {
                result._west = (int)WgsPrimitives.NormalizeLon((long)_west - horizontal);
                result._east = (int)WgsPrimitives.NormalizeLon((long)_east + horizontal);
            }
            return result;
        }

        /// <summary>
        /// Takes a long so that sums from Translate and BufferedRect can go past int range before
        /// they are clamped to ±MaxLat.
        /// </summary>
        private static int ClampLat(long lat) => (int)Math.Max(-WgsPrimitives.MaxLat, Math.Min(WgsPrimitives.MaxLat, lat));

        #endregion

        /// <summary>
        /// Compares the four stored edges exactly, so two empty rectangles with different edge
        /// values are not equal.
        /// </summary>
        public bool Equals(CylRect other) =>
            _north == other._north && _south == other._south && _east == other._east && _west == other._west;
        public override bool Equals(object obj) => obj is CylRect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(_north, _south, _east, _west);

        public override string ToString() => string.Concat("N ", _north.ToString(), " S ", _south.ToString(), " E ", _east.ToString(), " W ", _west.ToString());
    }
}
