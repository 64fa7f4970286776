/*
 * Builds an ordered set of geodesic vertices or points, keeps a cylindrical bounding rectangle
 * made by uniting each vertex's rectangle with its successor's end, and records the longitude of
 * that rectangle's centre. Every public constructor first runs the private one, which sets empty
 * defaults and defers building the segment list to a Lazy. The static Resample overloads walk the
 * input in order and pair each element with its predecessor by wrapping the index. Before an
 * element whose longitude jumps too far from its predecessor's, they insert one or two
 * interpolated points. FromBounds sends a rectangle's points down that path, and GetSampledPoints
 * asks each vertex's predecessor to append sampled positions toward that vertex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace Geodesy
{
	public sealed partial class CircleIntersection
	{
		/// <summary>
		/// The segment list is built on the first read of Value, not in a constructor, and Lazy's
		/// default mode runs the factory at most once even under concurrent reads.
		/// </summary>
		readonly Lazy<List<GeodesicLine>> lazySegments;
		/// <summary>
		/// The list passed to the vertex constructor is stored as that same reference, so changes
		/// the caller makes later show up here.
		/// </summary>
		readonly List<GeoCorridor> vertices;
		/// <summary>
		/// This field is not readonly because the vertex constructor grows it through repeated
		/// Union calls, starting from the empty rectangle set in the private constructor.
		/// </summary>
		CylRect bounds;

		readonly double centerLongitude;

		public CircleIntersection(IList<GeoPoint> points) : this()
		{
			// The chained private constructor has already created vertices, bounds and
			// lazySegments, and the centre is read only after this call returns, so it reflects
			// the bounds the call leaves.
			this.BuildSegments(points);
			var center = this.bounds.Center;
			// centerLongitude is taken from the Lng component of the bounds centre, as written.
			this.centerLongitude = center.Lng;
		}

		public CircleIntersection(IList<GeoPoint> points, IList<int> indices) : this()
		{
			// This follows the same order as the point constructor, and the indices are passed
			// through unchanged.
			this.BuildMiteredSegments(points, indices);
			var center = this.bounds.Center;
			this.centerLongitude = center.Lng;
		}

		public CircleIntersection(List<GeoCorridor> vertices) : this()
		{
			// The stored reference replaces the empty list created by the private constructor.
			this.vertices = vertices;
			// When no vertex is flagged, bounds stays empty from the private constructor and
			// centerLongitude keeps its default value.
			if (!HasFlaggedVertex(this.vertices)) return;
			// Each pass unites the rectangle from a vertex to its successor's End; at the tail
			// position tested here the successor index jumps to a fixed value instead of
			// advancing, which keeps the read inside the list.
			for (int count = this.vertices.Count, i = NumericConstants.GetInt32(3436); i < count; i += NumericConstants.GetInt32(3452))
			{
				var next = this.vertices[i == count - NumericConstants.GetInt32(3440) ? NumericConstants.GetInt32(3448) : i + NumericConstants.GetInt32(3444)].End;
				this.bounds = this.bounds.Union(this.vertices[i].ToCylRect(next));
			}
			var center = this.bounds.Center;
			this.centerLongitude = center.Lng;
		}

		readonly Distance defaultDistance = Distance.Metre;
		readonly Distance snapDistance = Distance.FromMetres(NumericConstants.GetDouble(3456));

		CircleIntersection()
		{
			// A readonly field may still be reassigned in a constructor body, and the public
			// constructors overwrite this value unless they return early.
			centerLongitude = NumericConstants.GetDouble(3464);
			vertices = new List<GeoCorridor>();
			bounds = CylRect.NewEmpty();
			// The method group must resolve to a parameterless BuildSegments overload, because
			// Lazy needs a Func returning List of GeodesicLine.
			lazySegments = new Lazy<List<GeodesicLine>>(BuildSegments);
		}

		static readonly Distance MinimumDistance = Distance.FromMetres(NumericConstants.GetDouble(3472));
		static readonly Distance Epsilon = new Distance(NumericConstants.GetDouble(3480), (Distance.Units)NumericConstants.GetInt32(3488));
		static readonly Distance ClusterRadius = new Distance(NumericConstants.GetDouble(3492), (Distance.Units)NumericConstants.GetInt32(3500));
		static readonly double SmoothingFactor = NumericConstants.GetDouble(3504);
		static readonly double AngleThreshold = NumericConstants.GetDouble(3512);

		public static CircleIntersection FromBounds(CylRect boundingBox)
		{
			double offset;
			var centerLng = boundingBox.Center.Lng;
			// The offset is picked by comparing the centre longitude with a threshold, and the sum
			// becomes the center from which Resample derives its own reference.
			if (centerLng <= NumericConstants.GetDouble(856))
			{ offset = NumericConstants.GetDouble(872); }
			else
			{ offset = NumericConstants.GetDouble(864); }
			return Resample(boundingBox.GetPoints().ToList(), centerLng + offset);
		}

		public static CircleIntersection Resample(IList<GeoCorridor> points, double center)
		{
			// Longitudes below are compared against this shifted reference, not against center
			// itself.
			var reference = center > NumericConstants.GetDouble(880) ? center - NumericConstants.GetDouble(896) : center + NumericConstants.GetDouble(888);
			var result = new List<GeoCorridor>();
			for (int count = points.Count, i = NumericConstants.GetInt32(904); i < count; i += NumericConstants.GetInt32(1068))
			{
				var point = points[i].End;
				// The first corridor whose End is not Normalized aborts the whole call, and
				// nothing built so far is returned.
				if (!point.Normalized)
					throw new ArgumentException(ResourceLookup.GetString(1));
				// Corridors that already carry a midpoint are kept without any interpolation
				// check.
				if (!points[i].HasMidPoint)
				{
					// The predecessor wraps: at the index tested here, count stands in for i.
					var previous = (i > NumericConstants.GetInt32(908) ? i : count) - NumericConstants.GetInt32(912);
					var next = i == count - NumericConstants.GetInt32(916) ? NumericConstants.GetInt32(924) : i + NumericConstants.GetInt32(920);
					double lng = points[i].End.Lng.Rad;
					double lngPrevious = points[previous].End.Lng.Rad;
					var nextPoint = points[next].End;
					// Each longitude farther than a threshold from the reference is moved by a
					// fixed amount, so the current and previous values are differenced in one
					// common range.
					if (Math.Abs(lng - reference) > NumericConstants.GetDouble(928))
					{
						if (lng > NumericConstants.GetDouble(936)) lng -= NumericConstants.GetDouble(944); else lng += NumericConstants.GetDouble(952);
					}
					if (Math.Abs(lngPrevious - reference) > NumericConstants.GetDouble(960))
					{
						if (lngPrevious > NumericConstants.GetDouble(968)) lngPrevious -= NumericConstants.GetDouble(976); else lngPrevious += NumericConstants.GetDouble(984);
					}
					// Only a gap past this first threshold yields new points, and the inner test
					// decides between inserting two points and inserting one.
					if (Math.Abs(lng - lngPrevious) > NumericConstants.GetDouble(992))
					{
						double lat = points[i].End.Lat.Rad;
						double latPrevious = points[previous].End.Lat.Rad;
						if (Math.Abs(lng - lngPrevious) > NumericConstants.GetDouble(1000))
						{
							// Both points lie on the linear blend from the previous to the current
							// coordinates in radians, each ending at the successor's End, and they
							// are added before the current corridor so the output keeps path
							// order.
							var lngFirst = lngPrevious + (lng - lngPrevious) * NumericConstants.GetDouble(1008);
							var latFirst = latPrevious + (lat - latPrevious) * NumericConstants.GetDouble(1016);
							result.Add(new GeoCorridor(new GeoPoint(latFirst, lngFirst, (AngleUnits)NumericConstants.GetInt32(1024)), nextPoint));
							var lngSecond = lngPrevious + (lng - lngPrevious) * NumericConstants.GetDouble(1028);
							var latSecond = latPrevious + (lat - latPrevious) * NumericConstants.GetDouble(1036);
							result.Add(new GeoCorridor(new GeoPoint(latSecond, lngSecond, (AngleUnits)NumericConstants.GetInt32(1044)), nextPoint));
						}
						else
						{
							// A single point is made from the scaled sum of the two coordinates.
							var lngAve = (lng + lngPrevious) * NumericConstants.GetDouble(1048);
							var latAve = (lat + latPrevious) * NumericConstants.GetDouble(1056);
							result.Add(new GeoCorridor(new GeoPoint(latAve, lngAve, (AngleUnits)NumericConstants.GetInt32(1064)), nextPoint));
						}
					}
				}
				// The original element is always kept, placed after any points inserted for it.
				result.Add(points[i]);
			}
			return new CircleIntersection(result);
		}

		/// <summary>
		/// This runs the same gap test as the corridor overload, but with no Normalized or midpoint
		/// check, and it emits bare points.
		/// </summary>
		public static CircleIntersection Resample(IList<GeoPoint> points, double center)
		{
			var reference = center > NumericConstants.GetDouble(1072) ? center - NumericConstants.GetDouble(1088) : center + NumericConstants.GetDouble(1080);
			var result = new List<GeoPoint>();
			for (int count = points.Count, i = NumericConstants.GetInt32(1096); i < count; i += NumericConstants.GetInt32(1248))
			{
				var previous = (i > NumericConstants.GetInt32(1100) ? i : count) - NumericConstants.GetInt32(1104);
				double lng = points[i].Lng.Rad;
				double lngPrevious = points[previous].Lng.Rad;
				if (Math.Abs(lng - reference) > NumericConstants.GetDouble(1108))
				{
					if (lng > NumericConstants.GetDouble(1116)) lng -= NumericConstants.GetDouble(1124); else lng += NumericConstants.GetDouble(1132);
				}
				if (Math.Abs(lngPrevious - reference) > NumericConstants.GetDouble(1140))
				{
					if (lngPrevious > NumericConstants.GetDouble(1148)) lngPrevious -= NumericConstants.GetDouble(1156); else lngPrevious += NumericConstants.GetDouble(1164);
				}
				if (Math.Abs(lng - lngPrevious) > NumericConstants.GetDouble(1172))
				{
					double lat = points[i].Lat.Rad;
					double latPrevious = points[previous].Lat.Rad;
					if (Math.Abs(lng - lngPrevious) > NumericConstants.GetDouble(1180))
					{
						var lngFirst = lngPrevious + (lng - lngPrevious) * NumericConstants.GetDouble(1188);
						var latFirst = latPrevious + (lat - latPrevious) * NumericConstants.GetDouble(1196);
						result.Add(new GeoPoint(latFirst, lngFirst, (AngleUnits)NumericConstants.GetInt32(1204)));
						var lngSecond = lngPrevious + (lng - lngPrevious) * NumericConstants.GetDouble(1208);
						var latSecond = latPrevious + (lat - latPrevious) * NumericConstants.GetDouble(1216);
						result.Add(new GeoPoint(latSecond, lngSecond, (AngleUnits)NumericConstants.GetInt32(1224)));
					}
					else
					{
						var lngAve = (lng + lngPrevious) * NumericConstants.GetDouble(1228);
						var latAve = (lat + latPrevious) * NumericConstants.GetDouble(1236);
						result.Add(new GeoPoint(latAve, lngAve, (AngleUnits)NumericConstants.GetInt32(1244)));
					}
				}
				result.Add(points[i]);
			}
			// The cast routes the result through the point-list constructor and therefore through
			// BuildSegments.
			return new CircleIntersection((IList<GeoPoint>)result);
		}

		public List<SPoint> GetSampledPoints(Distance lengthMax)
		{
			var size = this.vertices.Count;
			// The capacity is only a hint sized from the vertex count, and the list grows past it
			// when needed.
			var points = new List<SPoint>(size * NumericConstants.GetInt32(1252));
			for (int i = NumericConstants.GetInt32(1256); i < size; i += NumericConstants.GetInt32(1272))
			{
				// idx is the predecessor of i with a wrap at the tested index, so each segment
				// runs from the previous vertex to the current vertex's End.
				var idx = i <= NumericConstants.GetInt32(1260) ? size - NumericConstants.GetInt32(1264) : i - NumericConstants.GetInt32(1268);
				var vertex = this.vertices[idx];
				// Passing by ref lets AppendSegment replace the list variable, so the method
				// returns whatever points refers to after the loop.
				vertex.AppendSegment(ref points, this.vertices[i].End, lengthMax);
			}
			return points;
		}
	}
}
