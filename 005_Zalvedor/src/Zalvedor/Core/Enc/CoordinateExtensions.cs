using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;
using JetBrains.Annotations;

namespace Zalvedor.Core.Enc {
 /// <summary>
 /// Extension methods for enumeration over coordinates
 /// </summary>
 [PublicAPI]
 public static class CoordinateExtensions {
 /// <summary>
 /// Return the coordinate of a geometry
 /// </summary>
 public static SPoint AsSPoint(this ICoordinates coords) {
 // A geometry stored as SPoint must hold exactly one point; Single throws for an array instance,
 // so only one-point instances pass this branch.
 if (coords is ICoordinates<SPoint> spoints)
 return spoints.Single();
 // Sounding geometries yield the position of their first sounding only; the depth part is dropped.
 if (coords is ICoordinates<SoundingPoint> pts) 
 return pts.First()._point;
 // Any other coordinate type, or a non-generic ICoordinates, has no SPoint form.
 throw new InvalidOperationException();
 }
 
 /// <summary>
 /// Enumerate coordinates in a coordinate array
 /// </summary>
 public static IEnumerable<T> EnumerateCoordinates<T>(this ICoordinates<T> coords) 
 where T:struct 
 => coords.EnumerateCoordinates(Orientation.Forward);

 /// <summary>
 /// Enumerate the coordinates in a coordinate array using the given point acceptor
 /// </summary>
 /// <param name="coords"></param>
 /// <param name="acceptor">The acceptor to add individual points with</param>
 /// <param name="spanAcceptor"></param>
 /// <param name="orientation"></param>
 /// <typeparam name="T">The type of the coordinates</typeparam>
 public static void EnumerateCoordinates<T>(this ICoordinates<T> coords, Action<T> acceptor, CoordinateSpanReceiver<T> spanAcceptor, 
 Orientation orientation = Orientation.Forward) 
 where T:struct {
 // The receiver is a struct passed by ref, so the generic call is specialised per receiver type
 // and no interface boxing happens.
 var reader = new SpanAndActionReceiver<T>(acceptor, spanAcceptor);
 coords.EnumerateCoordinates(ref reader, orientation);
 }

 /// <summary>
 /// Enumerate the coordinates in a coordinate array using the given point acceptor
 /// </summary>
 /// <param name="coords"></param>
 /// <param name="acceptor">The acceptor to add individual points with</param>
 /// <param name="orientation"></param>
 /// <typeparam name="T">The type of the coordinates</typeparam>
 public static void EnumerateCoordinates<T>(this ICoordinates<T> coords, Action<T> acceptor, Orientation orientation = Orientation.Forward) 
 where T:struct {
 // Span batches are unrolled into single calls, so the caller's acceptor sees every point once,
 // whether the source delivers spans or points.
 coords.EnumerateCoordinates(acceptor, (span) => {
 for(var i=0; i < span.Length; i++)
 acceptor(span[i]);
 }, orientation);
 }

 /// <summary>
 /// Adapts two caller delegates to ICoordinateReceiver so one ref-based enumeration path serves
 /// both point and span callbacks.
 /// </summary>
 private struct SpanAndActionReceiver<T>:ICoordinateReceiver<T> { 
 private readonly Action<T> _acceptor;
 private readonly CoordinateSpanReceiver<T> _spanReceiver;
 
 public SpanAndActionReceiver(Action<T> acceptor, CoordinateSpanReceiver<T> spanReceiver) {
 _acceptor = acceptor;
 _spanReceiver = spanReceiver;
 }
 
 public void Add(T point) =>
 _acceptor(point);

 /// <summary>
 /// The span is only valid during this call; a receiver must copy points it wants to keep.
 /// </summary>
 public void Add(ReadOnlySpan<T> points) => _spanReceiver(points);
 }
 
 /// <summary>
 /// Enumerate the coordinates in a coordinate array using the given transform
 /// </summary>
 /// <param name="coords"></param>
 /// <param name="transform"></param>
 /// <typeparam name="T">The type of the coordinates</typeparam>
 public static IEnumerable<T2> EnumerateCoordinates<T,T2>(this ICoordinates<T> coords, 
 Func<T, T2> transform
 ) 
 where T:struct 
 => coords.EnumerateCoordinates(Orientation.Forward).Select(transform);   
 
 /// <summary>
 /// Callback to process a span of coordinates
 /// </summary>
 public delegate void CoordinateSpanReceiver<TPoint>(ReadOnlySpan<TPoint> points);
 }
}
