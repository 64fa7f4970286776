/*
 * Turns touch manipulation events into pans and zooms on a listener control. The constructor fixes
 * the map point under the gesture origin. One-finger deltas pan and two-finger deltas scale. Once
 * two fingers are seen, _singleMove stops panning and lets completion snap the zoom level.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using Zalvedor.Draw;

namespace App.Core
{
	internal sealed class ZoomGestureHandler
	{
		ISelectionListener _cntr;
		SPoint _center;
		bool _singleMove;
		bool _singleVertical;
		double _prevDist;
		Point _pt;
		double _newScale = 1;

		public ZoomGestureHandler(ManipulationStartedEventArgs e, ISelectionListener cntr)
		{
			_cntr = cntr;
			// The origin pixel is converted to map coordinates in _center, so later pans keep that
			// map point under the finger.
			var pt = e.ManipulationOrigin;
			var pf = new PixelPointF((float)pt.X, (float)pt.Y);
			((MapProjection)_cntr.Projection).Convert(ref _center, ref pf);
			_singleMove = false;
			_singleVertical = false;
			_prevDist = 0;
		}

		public void OnManipulationDelta(ManipulationDeltaEventArgs e)
		{
			Vector veloc = e.DeltaManipulation.Translation;
			// Translations shorter than 5 units are treated as jitter and swallowed.
			if (veloc.Length < 5)
			{
				e.Handled = true; // no resizing or movement
				return;
			}

			if (e.Manipulators.Count() == 1) // Single finger
			{
				HandleSingleTouch(e.Manipulators.First());
				return;
			}
			HandleMultiTouch(e.Manipulators.ToList());
		}

		public void HandleSingleTouch(IManipulator manip)
		{
			if (_singleMove)
				return; // single moves are ignored

			var cpt = manip.GetPosition(_cntr);
			var pf = new PixelPointF((float)cpt.X, (float)cpt.Y);
			// The stored map point's current pixel is found again on each call, so the move is the
			// offset from it to the finger.
			PixelPointF center = ((MapProjection)_cntr.Projection).Convert(ref _center);
			var move = new PixelSize(new PixelPoint(center), new PixelPoint(pf));
			_cntr.MovePixelPoint(move);
		}

		public void HandleMultiTouch(List<IManipulator> manips)
		{
			if (manips.Count == 2)
			{
				_singleMove = true;
				var pt1 = manips[0].GetPosition(_cntr);
				var pt2 = manips[1].GetPosition(_cntr);
				var pixelDist = Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2));
				// The first two-finger delta only records the spread. For example, fingers 100
				// apart and then 150 apart give a scale of 1.5 around their midpoint.
				if (_prevDist < 20) {
					_prevDist = pixelDist;
					return;
				}

				_pt = new Point((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
				_newScale = pixelDist / _prevDist;
				_cntr.Scale(_newScale, _pt);
				_singleVertical = true;
				_prevDist = pixelDist;
			}
		}

		internal void OnManipulationCompleted(ManipulationCompletedEventArgs e)
		{
			if (_singleMove)
			{
				if (_singleVertical)
					return; // already handled in the manipulation delta.

				// This point is reached only when two fingers touched but no scale step ran. The
				// zoom ratio against 1.334 chooses the snapped-up or snapped-down level.
				int zoom = _cntr.ZoomLevel;
				int exactD = ZoomLevelCalculator.Snap(zoom, ZoomLevelCalculator.SnapMode.Down);
				int modd = ZoomLevelCalculator.Snap(zoom, ZoomLevelCalculator.SnapMode.Up);
				if (_newScale > 1) // rounding for end of operation
				{
					if ((double)zoom / (double)modd > 1.334)
						_cntr.RoundToFullDistance(modd, _pt);
					else
						_cntr.RoundToFullDistance(exactD, _pt);
				}
				else
				{
					if ((double)exactD / (double)zoom > 1.334)
						_cntr.RoundToFullDistance(exactD, _pt);
					else
						_cntr.RoundToFullDistance(modd, _pt);
				}
			}
		}
	}
}
