using Zalvedor.Core.Geo.GeoPix;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

namespace Geodesy
{
	/// <summary>
	/// Stores a number of lines made of points in pixel space
	/// </summary>
	[Obsolete("Don't use this in new code")]
	public struct IPathWriter
	{
		/// <summary>
		/// Lines share this flat list in order. _lines holds each line's point count, so the counts
		/// sum to the point count. The lists are created on first use, so a struct copy made
		/// earlier does not see them.
		/// </summary>
		List<PixelPointF> _pixelPoints;
		List<int> _lines;

		/// <summary>
		/// Instantiates a pixel polygon with the designated PixelPointFs and line lengths
		/// </summary>
		/// <param name="points">Points shared by the lines in the polygon</param>
		/// <param name="lines">Number of points in each line of the polygon</param>
		public IPathWriter(List<PixelPointF> points, List<int> lines)
		{
			_pixelPoints = points;
			_lines = lines;
		}

		/// <summary>
		/// The pixel points in the polygon/lines
		/// </summary>
		public IList<PixelPointF> Points
		{
			get
			{
				return _pixelPoints;
			}
		}

		/// <summary>
		/// The number of points in each line of the polygon
		/// </summary>
		[Obsolete("Use the Lines property instead of iterating this yourself. This property will be made internal soon")]
		public IList<int> LineBreaks
		{
			get
			{
				return _lines;
			}
		}

		/// <summary>
		/// Gets the lines within this polygon as a sequence of collections of PixelPointF
		/// </summary>
		public IEnumerable<IList<PixelPointF>> Lines
		{
			get
			{
				if (HasSinglePoint)
					yield break;
				// Each line starts where the previous one ended, so counts {2,3} give points 0–1
				// and 2–4.
				var start = 0;
				foreach (var count in _lines)
				{
					yield return new ListSegment<PixelPointF>(_pixelPoints, start, count);
					start += count;
				}
			}
		}

		internal void AddSegment(PixelPointF p1, PixelPointF p2)
		{
			if (_pixelPoints == null)
			{
				_pixelPoints = new List<PixelPointF>();
				_lines = new List<int>();
			}
			if (!_pixelPoints.Any())
			{
				_pixelPoints.Add(p1);
				_pixelPoints.Add(p2);
				_lines.Add(2);
				return;
			}
			// p1 does not meet the current end, so a new line starts.
			if (NotNear(_pixelPoints.Last(), p1))
			{
				// A last line of two coincident points is overwritten rather than kept.
				if (_lines.Last() == 2 && !NotNear(_pixelPoints[_pixelPoints.Count - 2], _pixelPoints.Last()))
				{
					_pixelPoints[_pixelPoints.Count - 2] = p1;
					_pixelPoints[_pixelPoints.Count - 1] = p2;
					return;
				}
				_pixelPoints.Add(p1);
				_pixelPoints.Add(p2);
				_lines.Add(2);
				return;
			}
			// p2 extends the line unless it equals the end too, in which case the zero-length
			// segment is dropped.
			if (NotNear(_pixelPoints.Last(), p2))
			{
				_pixelPoints.Add(p2);
				var _li = _lines;
				var _c = _lines.Count - 1;
				var _ll = _lines[_c] + 1;
				_li[_c] = _ll;
			}
		}

		/// <summary>
		/// Axes are compared separately, so (0,0) and (0.0005,0.0005) count as near.
		/// </summary>
		private static bool NotNear(PixelPointF p1, PixelPointF p2)
		{
			var dx = p1._x - p2._x;
			var dy = p1._y - p2._y;
			if (Math.Abs(dx) > 0.001)
				return true;
			return Math.Abs(dy) > 0.001;
		}

		internal void TrimLastSegment()
		{
			if (_lines != null && _lines.Any())
			{
				// Drops a last line with under two points or one zero-length segment.
				if (_lines.Last() < 2 || _lines.Last() == 2 && !NotNear(_pixelPoints[_pixelPoints.Count - 2], _pixelPoints.Last()))
				{
					_pixelPoints.RemoveRange(_pixelPoints.Count - _lines.Last(), _lines.Last());
					_lines.RemoveAt(_lines.Count - 1);
				}
			}
		}

		/// <summary>
		/// Indicates whether the polygon is unconstructed
		/// </summary>
		public bool HasSinglePoint
		{
			get
			{
				if (_pixelPoints != null)
					return _pixelPoints.Count == 0;
				return true;
			}
		}

		/// <summary>
		/// Only reserves room for more points and adds none.
		/// </summary>
		internal void ExtendLast(int count)
		{
			if (_pixelPoints == null)
			{
				_pixelPoints = new List<PixelPointF>(count);
				_lines = new List<int>();
			}
			else
			{
				_pixelPoints.Capacity = _pixelPoints.Capacity + count;
			}
		}

		/// <summary>
		/// Returns a human-readable string of the data
		/// </summary>
		/// <returns>The human readable data</returns>
		public override string ToString()
		{
			var _lines = Lines.ToList();
			var str = new StringBuilder();
			str.AppendFormat("Polygon with {0} lines", _lines.Count);
			var z = 0;
			foreach (var line in _lines)
			{
				str.AppendFormat("\r\nLine {0}:", z++);
				foreach (var p in line)
				{
					str.Append(p.ToString());
				}
			}
			return str.ToString();
		}
	}
}
