using System;
using System.Collections.Generic;
using Zalvedor.Core.Geo;
using JetBrains.Annotations;

namespace Zalvedor.Core.Enc {
 /// <summary>
 /// Factory for <see cref="ICoordinates{TPoint}"/> instances 
 /// </summary>
 [PublicAPI]
 public abstract class Coordinates: ICoordinates, IEncGeometry {
 /// <summary>
 /// Create a single coordinate instance of the given type
 /// </summary>
 /// <param name="point">The coordinate of a given type</param>
 /// <typeparam name="T">The type of the coordinate</typeparam>
 /// <returns>A coordinates instance with the given bounding box</returns>
 public static ICoordinates<T> Create<T>(T point) where T : struct => 
 new OneCoordinate<T>(point);

 /// <summary>
 /// Create a multiple coordinate instance of the given type from an array of coordinates
 /// </summary>
 /// <param name="array">The array of coordinates</param>
 /// <param name="bbox">A geometry bounding box</param>
 /// <typeparam name="T">The type of the coordinate</typeparam>
 /// <returns>A coordinates instance with the given bounding box</returns>
 public static ICoordinates<T> Create<T>(T[] array, CylRect bbox) where T : struct =>
 array.Length == 1? new OneCoordinate<T>(array[0]) : new Coordinates<T>(array, bbox);

 /// <summary>
 /// Return the number of points in this feature
 /// </summary>
 public abstract int Count { get; }

 /// <summary>
 /// A bounding box for this feature
 /// </summary>
 public abstract CylRect BoundingBox { get; }
 }
 
 /// <summary>
 /// An array of coordinates
 /// </summary>
 /// <typeparam name="T">The type of coordinate</typeparam>
 [PublicAPI]
 public sealed class Coordinates<T> : Coordinates, ICoordinates<T> where T : struct {
 /// <summary>
 /// The caller's array is held without copying, so later changes to it show through this instance.
 /// </summary>
 private readonly T[] items;
 /// <summary>
 /// The bounding box is stored as given and never checked against the items.
 /// </summary>
 private readonly CylRect bounds;

 /// <summary>
 /// Create a coordinate instance from an array of coordinates and a bounding box
 /// </summary>
 /// <param name="array">The array of coordinates</param>
 /// <param name="bbox">A geometry bounding box</param>
 public Coordinates(T[] array, CylRect bbox) {
 items = array;
 bounds = bbox;
 }

 /// <summary>
 /// A boundary box for this geometry
 /// </summary>
 public override CylRect BoundingBox => bounds;
 
 /// <summary>
 /// Return the only coordinate. Will throw an exception if there are more than one.
 /// </summary>
 public T Single() => throw new InvalidOperationException();

 /// <summary>
 /// Return the first coordinate. Will throw an exception if there is none.
 /// </summary>
 public T First() => items[0];

 /// <summary>
 /// The number of coordinates
 /// </summary>
 public override int Count => items.Length;
 
 /// <summary>
 /// Enumerate all coordinates in this array in the given orientation
 /// </summary>
 public IEnumerable<T> EnumerateCoordinates(Orientation orient) {
 // Forward enumeration returns the array itself, which a caller could cast back and modify.
 if (orient == Orientation.Reverse)
 return EnumerateReverse();
 return items;
 }

 /// <summary>
 /// Lazy iterator; it reads items at iteration time, not when EnumerateCoordinates is called.
 /// </summary>
 private IEnumerable<T> EnumerateReverse() {
 for (var i = items.Length - 1; i >= 0; i--)
 yield return items[i];
 }

 /// <summary>
 /// The type and number of the coordinates as a string
 /// </summary>
 /// <returns>The string</returns>
 public override string ToString() => $"{typeof(T)}/{Count}";

 /// <summary>
 /// Enumerate the coordinates in the given orientation
 /// </summary>
 /// <param name="reader">The coordinate reader</param>
 /// <param name="orientation">The required orientation</param>
 /// <typeparam name="T1">The type of the coordinate reader</typeparam>
 public void EnumerateCoordinates<T1>(ref T1 reader, Orientation orientation) where T1 : struct, ICoordinateReceiver<T> {
 // Reverse order cannot be a single forward span, so points go one at a time; the receiver must
 // accept both Add overloads.
 if (orientation == Orientation.Reverse) {
 EnumerateCoordinatesReverse(ref reader);
 return;
 }

 // Forward order hands the whole array as one span, so a receiver may get no per-point Add calls
 // at all; an empty array gives one empty span.
 reader.Add((ReadOnlySpan<T>) items);
 }

 /// <summary>
 /// Enumerate the coordinates in reversed order
 /// </summary>
 /// <param name="reader">The coordinate reader</param>
 /// <typeparam name="T1">The type of the coordinate reader</typeparam>
 public void EnumerateCoordinatesReverse<T1>(ref T1 reader) where T1 : struct, ICoordinateReceiver<T> {
 // For an empty array the loop runs zero times and the receiver gets no call.
 for (var i = items.Length - 1; i >= 0; i--)
 reader.Add(items[i]);
 }

 /// <summary>
 /// Always succeeds, since the backing store is one contiguous array.
 /// </summary>
 public bool TryGetSpan(out ReadOnlySpan<T> span) {
 span = items.AsSpan();
 return true;
 }
 }
}
