/*
 * Supplies nested helpers for CircleIntersection: two enums for point roles and containment, a
 * point-with-role holder, a nine-field struct, and private routines over the polygon's vertices.
 * MeasureAlongRoute runs a bounded iterative search along a bearing, IsBetweenBearings tests
 * angular order seen from one point, and BuildSegments closes the vertex ring into geodesic lines.
 * Each small class holds one field and exposes one method, acting as captured state for predicates
 * and comparers; ContainsChecker builds a fresh TargetClosure per call and passes its method to
 * Any over the vertices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Geodesy {
    public sealed partial class CircleIntersection {
        public enum PointRole {
            Primary,
            Secondary,
            Exterior,
            Interior
        }

        public enum Containment {
            North,
            East,
            South,
            West,
            Unknown,
            OutOfBounds,
            Exterior,
            Interior
        }

        /// <summary>
        /// Both properties are set only in the constructor, so an instance keeps its point and role
        /// after creation.
        /// </summary>
        public sealed class SidedPoint : GeoCell.IHasPoint {
            public GeoPoint Point { get; private set; }

            public PointRole Type { get; private set; }

            public SidedPoint(
                GeoPoint point,
                PointRole type
                ) {
                Point = point;

                Type = type;
            }
        }

        private struct ClipBounds {
            internal double M11;
            internal double M12;
            internal double M13;
            internal double M21;
            internal double M22;
            internal double M23;
            internal double M31;
            internal double M32;
            internal double M33;
        }

        /// <summary>
        /// Searches along startBearing for a coordinate whose geodesic distance to point equals
        /// fieldOfView, taking at most 20 steps from interval and returning null if none falls
        /// within tolerance.
        /// </summary>
        private double? MeasureAlongRoute(
            GeoPoint point,
            Distance fieldOfView,
            double startBearing,
            double interval
            ) {
            Angle latitude = point.Latitude;
            double angle = latitude.Degrees;

            Distance radiusInM = point.Altitude;
            // Direction and bounds depend on interval against the point's latitude in degrees; for
            // interval 10 and latitude 30, forward is true, upperBound is 10 + (10 - 30) = -10 and
            // lowerBound is (30 + 10) * 0.5 = 20.
            bool forward = interval < angle;
            double start = 
                interval,
                upperBound = 
                    forward ? interval + (interval - angle) 
                        : (angle + interval) * 0.5f,
                lowerBound = 
                    forward ? (angle + interval) * 0.5f 
                        : interval + (interval - angle);

            for (
                int i = 0;
                i < 20;
                i += 1
                ) {
                GeoPoint advancedTo =
                    new GeoPoint(start, startBearing, AngleUnits.Circle360);

                Distance advancedDistance =
                    new GeodesicLine(advancedTo, point).ComputeLength() - fieldOfView;

                // The tolerance is 3.16 / 1000 / 1000 / 1000 = 3.16e-9 distance units.
                if(
                    advancedDistance.Abs() <
                    new Distance(
                        3.16 /
                        1000 /
                        1000 / 
                        1000
                    )
                    ) {
                    return start;
                }

                Distance altitudeDifference =
                    advancedTo.Altitude - radiusInM;

                Distance absoluteAltitudeDifference =
                    altitudeDifference.Abs();

                // The step scales fieldOfView by the distance error relative to the altitude gap,
                // then divides by the arc length in degrees, so a larger error gives a larger
                // step.
                double step =
                    (fieldOfView * (advancedDistance / absoluteAltitudeDifference))
                    /
                    advancedTo.ArcLength(AngleUnits.Degree);

                if (forward) {
                    start += step;
                } else {
                    start -= step;
                }

                // Each new trial is passed through the bounds computed before the loop.
                start =
                    UpperLowerClamp.Of(
                        start,
                        upperBound,
                        lowerBound
                        );
            }

            return null;
        }

        /// <summary>
        /// True when test's bearing from from lies in the half-open arc from start's bearing up to
        /// end's bearing; inclusive false inverts the result.
        /// </summary>
        private static bool IsBetweenBearings(
            GeoPoint from,
            GeoPoint start,
            GeoPoint end,
            bool inclusive,
            GeoPoint test
            ) {
            GeodesicLine startLine = new GeodesicLine(
                from,
                start
                );

            GeodesicLine endLine = new GeodesicLine(
                from,
                end
                );

            GeodesicLine testLine = new GeodesicLine(
                from,
                test
                );

            Bearing startBearing = startLine.NorthBearing;

            Bearing endBearing = endLine.NorthBearing;

            Bearing testBearing = testLine.NorthBearing;

            double startBearingAngle = startBearing.Degrees;

            double endBearingAngle = endBearing.Degrees;

            double testBearingAngle = testBearing.Degrees;

            // When end is not greater than start the arc wraps past north: with start 350 and end
            // 10, test 5 passes since 5 < 10. Equal start and end bearings put every test inside.
            return ((
                (
                    endBearingAngle > startBearingAngle ? 
                    testBearingAngle >= startBearingAngle &&
                    testBearingAngle < endBearingAngle :
                    testBearingAngle >= startBearingAngle ||
                    testBearingAngle < endBearingAngle
                )
            ) ==
            inclusive);
        }

        /// <summary>
        /// With no vertices the loop never runs, so the modulo by zero is not reached and the list
        /// is empty; one vertex yields a single segment back to itself.
        /// </summary>
        private List<GeodesicLine> BuildSegments() {
            List<GeodesicLine> segments = new List<GeodesicLine>();

            // Pairs vertex j with vertex j+1 for every vertex, so each vertex starts one segment;
            // the modulo closes the last vertex onto vertex 0.
            for (
                int i = vertices.Count,
            j = 0;
                j < i;
                j += 1
                ) {
                GeoPoint start =
                    vertices[j].End;

                GeoPoint end =
                    vertices[(j + 1) % i].End;

                segments.Add(new GeodesicLine(start, end));
            }

            return segments;
        }

        [Serializable]
        internal sealed class Selectors {
            public static Func<SPoint, GeoPoint> ToGeoPoint;

            public static Func<GeoCorridor, GeoPoint> VertexPoint;

            public static Func<GeoCorridor, bool> VertexFlag;

            public static readonly Selectors Instance = new Selectors();

            internal GeoPoint ConvertSPoint(
                SPoint point
                ) {
                return point.ToGeoPoint();
            }

            internal GeoPoint SelectPoint(
                GeoCorridor corridor
                ) {
                return corridor.End;
            }

            internal bool SelectFlag(
                GeoCorridor corridor
                ) {
                return corridor.HasMidPoint;
            }
        }

        /// <summary>
        /// Accepts indices from 0 up to Limit minus one; Limit itself and negatives fail.
        /// </summary>
        private sealed class IndexRange {
            public int Limit;

            internal bool IsInRange(
                int index
                ) {
                return index >= 0 && index < Limit;
            }
        }

        private sealed class BoundaryClosure {
            public GeoCell Source;

            internal bool MatchesSource(
                GeodesicLine line
                ) {
                return line.Overlaps(Source);
            }
        }

        /// <summary>
        /// Orders two points by the length of the cell from Origin's MinPoint to each, returning
        /// the CompareTo result in the shape of a Comparison delegate.
        /// </summary>
        private sealed class DistanceSorter {
            public GeoCell Origin;

            internal int CompareDistance(
                GeoPoint first,
                GeoPoint second
                ) {
                Distance firstLength =
                    Origin.CellBetween(Origin.MinPoint, first).ComputeLength();

                return firstLength.CompareTo(
                    Origin.CellBetween(Origin.MinPoint, second).ComputeLength()
                    );
            }
        }

        /// <summary>
        /// True when any vertex of Polygon ends near other's end; an empty vertex list gives false.
        /// </summary>
        private sealed class ContainsChecker {
            public CircleIntersection Polygon;

            internal bool ContainsVertex(
                GeoCorridor other
                ) {
                TargetClosure closure = new TargetClosure();
                closure.Target = other;

                return Polygon.vertices.Any(closure.MatchesTarget);
            }
        }

        private sealed class TargetClosure {
            public GeoCorridor Target;

            internal bool MatchesTarget(
                GeoCorridor vertex
                ) {
                GeoPoint end = vertex.End;

                // Matches vertices whose end lies within one distance unit of the target's
                // end.
                return end.IsNear(Target.End, new Distance(1.0));
            }
        }
    }
}
