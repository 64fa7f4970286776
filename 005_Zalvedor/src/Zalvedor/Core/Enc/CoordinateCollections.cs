/*
 * Interfaces that expose ENC geometry as point sequences, each with a bounding box and, for
 * coordinate sets, a count. Points can be read as a span when TryGetSpan succeeds, enumerated in a
 * chosen orientation, or pushed into a receiver. Sounding geometries also group their points into
 * VIs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Zalvedor.Core.Geo;

#pragma warning disable CS0649

namespace Zalvedor.Core.Enc
{
    public interface ICoordinateReceiver<TPoint>
    {
        void Add(TPoint point);
        void Add(ReadOnlySpan<TPoint> points);
    }
    public interface IEncGeometry
    {
        CylRect BoundingBox { get; }
    }
    public interface ICoordinates : IEncGeometry
    {
        int Count { get; }
    }
    public interface ICoordinates<TPoint> : ICoordinates
        where TPoint : struct
    {
        bool TryGetSpan(out ReadOnlySpan<TPoint> span);
        IEnumerable<TPoint> EnumerateCoordinates(Orientation orientation = Orientation.Forward);
        /// <summary>
        /// The struct constraint together with ref lets the receiver run without boxing and keeps
        /// the receiver's state after the call.
        /// </summary>
        void EnumerateCoordinates<T>(ref T reader, Orientation orientation = Orientation.Forward)
            where T : struct, ICoordinateReceiver<TPoint>;
        TPoint Single();
        TPoint First();
    }
    public interface ISoundingGeometry : ICoordinates<SoundingPoint>
    {
        int VICount { get; }
        IEnumerable<ICoordinates<SoundingPoint>> EnumerateVIs();
    }
}
