/*
 * Decides whether this shape can be covered within the rectangle and, if so, returns the covering
 * shape. The rectangle's scaled bounds, longitudes wrapped near mid and slope longitudes are
 * packed into a ClipBounds. The vertex ring is walked edge by edge to get outcodes, merging
 * adjacent top-flagged edges whose bearings barely differ. The combined OR and AND of those
 * outcodes then choose between rejecting, returning this shape unchanged, or clipping and
 * resampling.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Geodesy
{
    public sealed partial class CircleIntersection
    {
        /// <summary>
        /// On every false return, coverRect is left as a fresh empty instance, not null.
        /// </summary>
        private bool TryCover(out CircleIntersection coverRect, CylRect thisRect, double mid)
        {
            coverRect = new CircleIntersection();
            ClipBounds flags = default(ClipBounds);

            if (!thisRect.Intersects(Bounds))
                return false;

            // Rectangle bounds are stored as integers scaled by DblMult, so dividing turns them
            // back into doubles.
            flags.M11 = (double)thisRect.MinLon / GeoConstants.DblMult;
            flags.M12 = (double)thisRect.MaxLon / GeoConstants.DblMult;
            flags.M13 = WrapAngleNear(flags.M11, mid);
            flags.M21 = WrapAngleNear(flags.M12, mid);
            flags.M31 = (double)thisRect.MinLat / GeoConstants.DblMult;
            flags.M32 = (double)thisRect.MaxLat / GeoConstants.DblMult;

            SPoint ms = thisRect.MinSlope;
            GeoPoint minSlopeP = ms.GeoPoint;
            Angle minSlopeLongitude = minSlopeP.Longitude;

            flags.M22 = minSlopeLongitude.Value;

            ms = thisRect.MaxSlope;
            GeoPoint maxSlopeP = ms.GeoPoint;
            Angle maxSlopeLongitude = maxSlopeP.Longitude;

            flags.M23 = maxSlopeLongitude.Value;

            flags.M33 = mid;

            int nn = vertices.Count;
            var allPoints = new List<GeoCorridor>();
            var allFlags = new List<int>();

            for (int i = GeoConstants.IntZero; i < nn; i += GeoConstants.IntOne)
            {
                // The last vertex pairs with the first so the ring closes; with nn = 4, i = 3
                // gives j = 0.
                int j = i == nn - GeoConstants.IntOne ? GeoConstants.IntZero : i + GeoConstants.IntOne;

                GeoCorridor p = vertices[i];
                GeoPoint ll = vertices[j].End;

                int outcode = ComputeOutcode(flags, p, ll);

                // Merging needs more than one kept edge. When this edge and the previous one both
                // carry PFTop and their bearings differ by less than SimplDist, the previous
                // edge's outcode is recomputed against ll and this edge is dropped.
                if (allPoints.Count > GeoConstants.IntOne && (outcode & allFlags.Last() & GeoConstants.PFTop) != GeoConstants.IntZero)
                {
                    if (BearingDelta(allPoints.Last().End, ll, mid) < GeoConstants.SimplDist)
                    {
                        allFlags[allFlags.Count - GeoConstants.IntOne] = ComputeOutcode(flags, allPoints.Last(), ll);
                        continue;
                    }
                }

                // When PFEqualUpper is set, the kept edge is rebuilt from p.End to ll and its
                // outcode is recomputed.
                if ((outcode & GeoConstants.PFEqualUpper) > GeoConstants.IntZero)
                {
                    allPoints.Add(new GeoCorridor(p.End, ll));
                    allFlags.Add(ComputeOutcode(flags, allPoints.Last(), ll));
                }
                else
                {
                    allPoints.Add(p);
                    allFlags.Add(outcode);
                }
            }

            if (allPoints.Count > GeoConstants.IntTwo)
            {
                // The same merge is applied across the seam: the last edge takes slot zero and the
                // duplicate tail entry is removed from both lists, keeping them the same length.
                if ((allFlags.First() & allFlags.Last() & GeoConstants.PFTop) != GeoConstants.IntZero)
                {
                    GeoPoint geoPointIndexOne = allPoints[GeoConstants.IntOne].End;

                    GeoPoint geoPointLast = allPoints.Last().End;
                    if (BearingDelta(geoPointLast, geoPointIndexOne, mid) < GeoConstants.SimplDist)
                    {
                        allPoints[GeoConstants.IntZero] = allPoints.Last();
                        allFlags[GeoConstants.IntZero] = ComputeOutcode(flags, allPoints.First(), allPoints[GeoConstants.IntOne].End);
                        allPoints.RemoveAt(allPoints.Count - GeoConstants.IntOne);
                        allFlags.RemoveAt(allFlags.Count - GeoConstants.IntOne);
                    }
                }
            }

            if (!HasFlaggedVertex(allPoints))
                return false;

            int allOr = GeoConstants.IntZero;
            // Seeding with -1 (all bits set) keeps the AND from being cleared before any flag is
            // read.
            int allAnd = -1;
            int allNN = allFlags.Count;
            for (int i = GeoConstants.IntZero; i < allNN; i += GeoConstants.IntOne)
            {
                allOr |= allFlags[i];
                allAnd &= allFlags[i];
            }

            if ((allAnd & GeoConstants.PFOverAntiMeridian) > GeoConstants.IntZero)
                return false;

            // If no edge has any outcode bit set, the shape itself is the cover.
            if (allOr == GeoConstants.IntZero)
            {
                coverRect = this;
                return true;
            }

            ClipPolylineToBounds(ref allPoints, allFlags, allOr, flags);
            // Clipping may leave no flagged vertex, so the check is repeated.
            if (!HasFlaggedVertex(allPoints))
                return false;
            // The resample center moves half a DblMult toward zero: positive mid is decreased,
            // while zero or negative mid is increased.
            coverRect = Resample(allPoints, mid > GeoConstants.DblZero ? mid - GeoConstants.DblHalfMult : mid + GeoConstants.DblHalfMult);

            return true;
        }
    }
}
