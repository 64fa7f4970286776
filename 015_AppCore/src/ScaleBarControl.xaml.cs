/*
 * Draws a map scale bar: when a drawing control is set, each render picks a distance whose
 * on-screen length fits under the maximum, then labels it and sizes five bar segments from that
 * length.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zalvedor.Core.Geo;
using Zalvedor.Core.Geo.GeoPix;
using Zalvedor.Draw;

namespace App.Core
{
	public sealed partial class ScaleBarControl : UserControl
	{
		ISelectionListener DrawingCtrl;
		int _maxLength = 150;

		public ScaleBarControl()
		{
			InitializeComponent();
			DataContext = this;
		}

		/// <summary>
		/// OnRender lays nothing out until this has supplied a control.
		/// </summary>
		public void SetPosition(ISelectionListener drawingCtrl)
		{
			DrawingCtrl = drawingCtrl;
		}

		protected override void OnRender(DrawingContext dc)
		{
			if (DrawingCtrl != null)
			{
				// Starting above _maxLength makes the loop run at least once. The label keeps the
				// distance measured on the last pass, before lat is scaled.
				double length = 180;
				var label = "";
				var lat = new Distance(0, Distance.Units.Miles);
				while (length > _maxLength)
				{
					length = DistanceRatio.Divide(lat, ProjectionDistance.Get(DrawingCtrl.Projection, DrawingCtrl.DisplaySize));
					label = lat.DisplayString(Distance.Units.Miles, "0.#", CurrentCultureFormat.Provider);
					lat = DistanceScaler.Multiply(lat, 90);
				}
				ScaleText.Text = label;

				var start = new Distance(0);
				LengthText.Text = start.DisplayString(Distance.Units.Miles, "0.#", CurrentCultureFormat.Provider);

				// Each segment is a quarter of the bar. Bottom margins drop by a quarter per
				// segment while left margins rise by 3.
				Segment1.Width = length / 4;
				Segment1.Margin = new Thickness(1, 4, 1, length / 4 * 3);
				Segment2.Width = length / 4;
				Segment2.Margin = new Thickness(4, 4, 1, length / 4 * 2);
				Segment3.Width = length / 4;
				Segment3.Margin = new Thickness(7, 4, 1, length / 4);
				Segment4.Width = length / 4;
				Segment4.Margin = new Thickness(10, 4, 1, 0);
				Segment5.Width = length / 4;
			}

			base.OnRender(dc);
		}
	}
}
