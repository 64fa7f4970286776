/*
 * Turns sequences of geographic points into clipped screen paths and bounds. Each public method
 * projects points into ProjectedPoint2 values against the longitude of origin. It then feeds
 * consecutive pairs, with a clip setting (clipMode, endSide or horizontalWrap), to a crossing
 * helper, and a PolylineClipper or path writer gathers the result. Outputs are reset before any
 * work, so early returns hand back reset values. TryGetNearest and ComputeBounds both go through
 * AppendPoints, while TryGetBounds builds its own clipper loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;

namespace Geodesy
{
	internal sealed partial class ContourTracer : IGeoPixelTransform, IPixelConverter, IPixelConverter2<SPoint>
	{
		/// <summary>
		/// Sampling step used by TryGetNearest: a fixed distance multiplied by the scale field, so
		/// the samples get farther apart or closer together as scale changes.
		/// </summary>
		public Distance Spacing
		{
			get
			{
				return DistanceTimesFactor.Of(DistanceFromMeters.Create(NumericConstants.GetDouble(7868)), scale);
			}
		}

		public Boolean TryGetRange(out IPathWriter output, IRectEnumerable<SPoint> source)
		{
			output = default;
			// Output is reset before enumeration, so both early returns below still yield a reset
			// writer.
			PathWriterResetter.Reset(ref output);
			var pEnumerator = source.EnumerateInRect(clipMode.Cylinder);
			if (pEnumerator == null)
				return NumericConstants.GetInt32(7876) != 0;
			if (!pEnumerator.MoveNext())
				return NumericConstants.GetInt32(7880) != 0;

			var pointsL = new List<SPoint>();
			var pOld = new ProjectedPoint2(pEnumerator.Current, SPointLongitude.Get(ref origin), clipMode);
			// The opening point is kept only when its direction is 0. Later points reach pointsL
			// through AppendClipped, which sees each consecutive pair.
			if (pOld.GetDirection() == 0)
				pointsL.Add(pOld.GetPoint());
			while (pEnumerator.MoveNext())
			{
				var pNew = new ProjectedPoint2(pEnumerator.Current, SPointLongitude.Get(ref origin), clipMode);
				AppendClipped(ref output, pointsL, pOld, pNew, clipMode);
				pOld = pNew;
			}

			// Collected points become a polygon only when their count passes a threshold.
			if (pointsL.Count > NumericConstants.GetInt32(7884))
				EmitPolygon(ref output, pointsL);
			// A last line too short to draw is dropped; the result tells whether any point remains.
			output.TrimLastSegment();
			return (!output.HasSinglePoint ? 1 : 0) == NumericConstants.GetInt32(7888);
		}

		public Boolean TryGetBounds(out CustomStruct result, ICylRectCombiner<SPoint> combiner)
		{
			IPathWriter writer = default;
			result = default;
			CustomStructResetter.Reset(ref result);
			// Both cylinder ranges are merged with ViewBounds. A null or empty union returns early
			// with result already reset.
			var sequence = combiner.Union(ViewBounds, endSide.Cylinder, horizontalWrap.Cylinder);
			if (sequence == null)
				return NumericConstants.GetInt32(7892) != 0;
			var pEnumerator = sequence.GetEnumerator();
			if (!pEnumerator.MoveNext())
				return NumericConstants.GetInt32(7896) != 0;

			var first = new ProjectedPoint2(pEnumerator.Current, SPointLongitude.Get(ref origin), endSide);
			var clipper = new PolylineClipper(endSide.Bounds, pixelSize);
			// The clipper starts at the first projected point, and both branches end by joining
			// the last point back to first, so the outline is closed even for open sequences.
			clipper.MoveTo(ProjectPoint(ref first));
			var pOld = first;
			// Closed sequences go through GetRectCrossEW with ref arguments; open ones use
			// GetRectCrossEW_alt with values.
			if (sequence.IsClosed)
			{
				while (pEnumerator.MoveNext())
				{
					var pNew = new ProjectedPoint2(pEnumerator.Current, SPointLongitude.Get(ref origin), endSide);
					GetRectCrossEW(ref clipper, ref pOld, ref pNew, ref endSide);
					pOld = pNew;
				}
				GetRectCrossEW(ref clipper, ref pOld, ref first, ref endSide);
			}
			else
			{
				while (pEnumerator.MoveNext())
				{
					var pNew = new ProjectedPoint2(pEnumerator.Current, SPointLongitude.Get(ref origin), endSide);
					GetRectCrossEW_alt(ref clipper, pOld, pNew, endSide);
					pOld = pNew;
				}
				GetRectCrossEW_alt(ref clipper, pOld, first, endSide);
			}

			PathWriterResetter.Reset(ref writer);
			// A freshly reset writer is passed, and the return value depends only on whether
			// result ended up a single point.
			clipper.Clip(ref result, writer);
			return (!result.IsSingleton ? 1 : 0) == NumericConstants.GetInt32(7900);
		}

		public Boolean TryGetNearest(out CustomStruct result, CircleIntersection circle)
		{
			result = default;
			CustomStructResetter.Reset(ref result);
			// Split reports how many pieces the circle forms across the horizontal wrap. Each
			// piece is sampled at Spacing and appended to the same result, and any count above two
			// throws.
			var iCn = circle.Split(out var fP, out var lp, horizontalWrap.Cylinder);

			switch (iCn)
			{
				case 0:
					return NumericConstants.GetInt32(7904) != 0;
				case 1:
					var newRects = fP.GetSampledPoints(Spacing);
					AppendPoints(ref result, newRects);
					break;
				case 2:
					var newRectsA = fP.GetSampledPoints(Spacing);
					AppendPoints(ref result, newRectsA);
					var newRectsB = lp.GetSampledPoints(Spacing);
					AppendPoints(ref result, newRectsB);
					break;
				default:
					throw new Exception(ResourceLookup.GetString(108));
			}
			return (!result.IsSingleton ? 1 : 0) == NumericConstants.GetInt32(7908);
		}

		public CustomStruct ComputeBounds(List<SPoint> points)
		{
			CustomStruct result = default;
			CustomStructResetter.Reset(ref result);
			AppendPoints(ref result, points);
			return result;
		}

		/// <summary>
		/// Builds a flag mask. x is tested against the cylinder's north and south limits and tile
		/// against MinTileY and MinTileX. Each failed test ORs in its own constant, so a point
		/// beyond two limits carries both.
		/// </summary>
		private static int ComputeOutcode(int x, long tile, ClipFlags flags)
		{
			int code = NumericConstants.GetInt32(7912);
			if (x > CylRectNorth.Get(ref flags.Cylinder))
				code |= NumericConstants.GetInt32(7916);
			if (x < CylRectSouth.Get(ref flags.Cylinder))
				code |= NumericConstants.GetInt32(7920);
			if (tile > flags.MinTileY)
				code |= NumericConstants.GetInt32(7924);
			if (tile < flags.MinTileX)
				code |= NumericConstants.GetInt32(7928);
			return code;
		}

		private void AppendPoints(ref CustomStruct result, List<SPoint> points)
		{
			// Too few points return at once and leave result as the caller had it.
			if (points.Count < NumericConstants.GetInt32(7932)) return;
			var first = new ProjectedPoint2(points.First(), SPointLongitude.Get(ref origin), horizontalWrap);
			var cPoint = new ProjectedPoint2(first);
			// cPoint is a separate copy of first, so first stays unchanged for the closing edge
			// after the loop.
			var clipper = new PolylineClipper(horizontalWrap.Bounds, pixelSize, ProjectPoint(ref first));

			var j = NumericConstants.GetInt32(7936);
			while (j < points.Count)
			{
				var cPointb = new ProjectedPoint2(points[j], SPointLongitude.Get(ref origin), horizontalWrap);
				GetRectCrossEW(ref clipper, ref cPoint, ref cPointb, ref horizontalWrap);
				cPoint = cPointb;
				j += NumericConstants.GetInt32(7940);
			}
			GetRectCrossEW(ref clipper, ref cPoint, ref first, ref horizontalWrap);

			IPathWriter writer = default;
			PathWriterResetter.Reset(ref writer);
			clipper.Clip(ref result, writer);
		}

		private Boolean IsSameTile(SPoint first, SPoint second, int tileSize)
		{
			long firstIndex = ComputeTileIndex(SPointLongitude.Get(ref first), tileSize);
			long secondIndex = ComputeTileIndex(SPointLongitude.Get(ref second), tileSize);
			// Returns true when the two tile indices lie more than HalfCircumferenceUnits apart.
			return LongMagnitude.Of(firstIndex - secondIndex) > HalfCircumferenceUnits.Get();
		}
	}
}
