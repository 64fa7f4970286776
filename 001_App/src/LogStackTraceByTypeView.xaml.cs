/*
 * Shows the log FlowDocument in a WPF control whose width can be changed by dragging a splitter
 * thumb. Setting ViewModel gives the view model this control's document viewer and then makes it
 * the DataContext.
 */
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;

namespace App
{
	public sealed partial class LogView : UserControl
	{
		Cursor _stashCursor = Cursors.Arrow;

		public LogView()
		{
			Resources = ThemeResources.Theme;
			InitializeComponent();
		}

		public LogViewModel ViewModel
		{
			set
			{
				value.LogDocument = DocumentViewer;
				DataContext = value;
			}
		}

		private void ThumbSplitter_OnDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
		{
			// The drag distance is subtracted from the width: a HorizontalChange of +10 on a
			// 300-wide control gives 290, and results under 52 are ignored.
			double newWidth = this.ActualWidth - e.HorizontalChange;
			if (newWidth >= 52)
			{
				this.Width = newWidth;
				// The thumb moves by the same change so it stays under the pointer.
				this.SplitterThumb.SetValue(Canvas.LeftProperty, ((double)this.SplitterThumb.GetValue(Canvas.LeftProperty)) + e.HorizontalChange);
			}
		}

		private void ThumbSplitter_OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			_stashCursor = this.Cursor;
			this.Cursor = System.Windows.Input.Cursors.SizeWE;
		}

		private void ThumbSplitter_OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			this.Cursor = _stashCursor;
		}
	}
}
