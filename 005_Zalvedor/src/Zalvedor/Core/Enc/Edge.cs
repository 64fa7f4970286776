/*
 * Edge keeps a polyline as its start and end points, an optional run of middle coordinates and a
 * bounding box given by the caller, and yields them in either direction. Reverse orientation swaps
 * the end points and passes the same orientation on to the middle coordinates. EdgeIterator chains
 * a sequence of oriented edges into one point stream. It writes the first edge's leading point
 * once, then only each edge's middle and trailing points, so the node shared by consecutive edges
 * appears once.
 */
using Zalvedor.Core.Enc.Structures;
using Zalvedor.Core.Geo;
using System;
using System.Collections.Generic;

namespace Zalvedor.Core.Enc
{
    public class Edge : IEncGeometry
    {
        SPoint start;
        SPoint end;
        ICoordinates<SPoint> middle;
        CylRect cylRect;
        Name name;

        public Edge(Name name, SPoint start, SPoint end, ICoordinates<SPoint> middle, CylRect boundingBox)
        {
            this.name = name;
            this.start = start;
            this.end = end;
            this.middle = middle;
            this.cylRect = boundingBox;
        }

        public SPoint Start => start;
        public SPoint End => end;
        public ICoordinates<SPoint> Middle => middle;

        public Name Name => name;

        /// <summary>
        /// Counts both end points plus any middle points: with no middle it is 2, and with 3 middle
        /// points it is 5.
        /// </summary>
        public int Count
        {
            get
            {
                switch (middle)
                {
                    case null:
                        return 2;
                    default:
                        return middle.Count + 2;

                }
            }
        }
        public CylRect BoundingBox => cylRect;

        public IEnumerable<SPoint> EnumerateCoordinates(Orientation orientation)
        {
            yield return orientation == Orientation.Reverse ? end : start;
            if (middle != null)
            {
                var enumerator = middle.EnumerateCoordinates(orientation).GetEnumerator();
                while (enumerator.MoveNext())
                    yield return enumerator.Current;
            }
            yield return orientation == Orientation.Reverse ? start : end;
            yield break;
        }


        /// <summary>
        /// The receiver is a struct passed by ref so that points added here and by the middle
        /// coordinates build up in the caller's instance rather than in a copy.
        /// </summary>
        public void EnumerateCoordinates<T>(ref T reader, Orientation orientation) where T : struct, ICoordinateReceiver<SPoint>
        {
            reader.Add(orientation == Orientation.Reverse ? end : start);
            if (middle != null)
                middle.EnumerateCoordinates(ref reader, orientation);
            reader.Add(orientation == Orientation.Reverse ? start : end);
        }

        public SPoint First() => start;

        /// <summary>
        /// An edge always has at least two coordinates, so there is no single one to return.
        /// </summary>
        public SPoint Single() => throw new InvalidOperationException();

        public override string ToString() => $"{Name} #{Count}";
    }

    public static class EdgeIterator
    {
        public static IEnumerable<SPoint> ToPoints(this IEnumerable<OrientedEdge> edges)
        {
            bool first = true;
            foreach (var e in edges)
            {
                var o = e.Orientation == Orientation.Reverse;
                var vectorEdge = e.Edge;
                if (first)
                {
                    first = false;
                    // Only the first edge contributes its leading point; later edges start from
                    // the previous edge's trailing point.
                    yield return !o ? vectorEdge.Start : vectorEdge.End;
                }
                if (vectorEdge.Middle != null)
                {
                    foreach (var p in vectorEdge.Middle.EnumerateCoordinates(e.Orientation))
                        yield return p;
                }
                yield return !o ? vectorEdge.End : vectorEdge.Start;
            }
        }
    }
}
