using System.Windows;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace App
{
	/// <summary>
	/// Handles one drag of the selection rectangle. Disposing it ends the drag: it publishes the
	/// region and redraws the chart.
	/// </summary>
	internal sealed class MapRegionUpdater : IRegionProvider, IDisposable
	{
		string _cId;
		Point _anchorPoint;

		public MapRegionUpdater(string cId, Point anchorPoint)
		{
			_cId = cId;
			_anchorPoint = anchorPoint;
		}

		public void ComputeRegion(Point point, RenderOptions options)
		{
			// The offset is taken from the anchor given at construction, not from the last mouse
			// position. Example: anchor (100,50) and point (130,40) give offset (30,-10).
			var dx = (float)(point.X - _anchorPoint.X);
			var dy = (float)(point.Y - _anchorPoint.Y);
			var offset = new PixelPointF(dx, dy);
			SPoint aPoint = default(SPoint);
			((IGeoConverter)options).PixelToGeo(ref aPoint, ref offset);

			var shape = AppInfo.ChartOverlay.Region as RectangleShape;
			if (shape == null)
			{
				throw new Exception("Geen selectiekader gevonden");
			}

			CylRect view = shape.Rect;
			CylRect nView;
			// "PZ" moves the whole rectangle so its center lands on aPoint. Any other id moves
			// only the edges whose letters it contains.
			if (_cId == "PZ")
			{
				nView = view.Translate(view.Center, aPoint);
			}
			else
			{
				int min = view.XMin, max = view.XMax, smin = view.YMin, smax = view.YMax;

				// L wins over R and U wins over O. An id with neither letter of a pair keeps both
				// of those edges.
				if (_cId.Contains('L'))
				{
					min = aPoint.X;
				}
				else if (_cId.Contains('R'))
				{
					max = aPoint.X;
				}
				if (_cId.Contains("U"))
				{
					smin = aPoint.Y;
				}
				else if (_cId.Contains("O"))
				{
					smax = aPoint.Y;
				}

				if (min < max)
				{
					if (_cId.Contains("L"))
					{
						// The id is renamed along with the swap, so later calls in the same drag
						// move the renamed edge.
						_cId = _cId.Replace('L', 'R');
					}
					else if (_cId.Contains("R"))
					{
						_cId = _cId.Replace('R', 'L');
					}
					var temp = max;
					max = min;
					min = temp;
				}
				nView = new CylRect(min, max, smin, smax);
				if (Math.Abs(nView.Height - view.Height) > Zalvedor.Nautical.FrameworkExt.Constanten.MinViewHeight)
				{
					if (_cId.Contains("O"))
					{
						_cId = _cId.Replace('O', 'U');
					}
					else if (_cId.Contains("U"))
					{
						_cId = _cId.Replace('U', 'O');
					}
					nView = new CylRect(min, max, smax, smin);
				}
			}

			AppInfo.ChartOverlay.Region = new RectangleShape(nView);
		}

		public void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		public void OnPreviewMouseUp(MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Exceptions from publishing or redrawing are logged, not rethrown. Dispose returns before
		/// the background redraw finishes.
		/// </summary>
		public async void Dispose()
		{
			try
			{
				PublishRegion();
				await Task.Run(() => AppInfo.ChartDisplay.Redraw());
			}
			catch (Exception ex)
			{
				AppInfo.LogException(ex, "#61", "", "");
			}
		}

		void PublishRegion()
		{
			AppInfo.EventAggregator.GetEvent<RegionChangedEvent>().Publish(new RegionChange(AppInfo.ChartOverlay.Region.Geometry, true));
		}
	}
}
