/*
 * Hosts two Telerik grids of chart cells, one for downloaded and one for downloadable cells, and
 * forwards each grid's selection to a DownloadViewModel created as the DataContext. Two thumb
 * splitters resize the panels as they are dragged, and both share one saved cursor for their hover
 * feedback. When a grid's context menu opens, the right-clicked row is selected first, so menu
 * commands act on that row.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;

namespace App
{
    public sealed partial class CellSplitView : UserControl
    {
        /// <summary>
        /// Shared by both splitters: mouse-enter saves the current cursor here and mouse-leave
        /// restores it, so an enter must come before its leave.
        /// </summary>
        private Cursor _oldCursor = Cursors.Arrow;

        public CellSplitView()
        {
            // Theme resources are attached before InitializeComponent, so they are in place when
            // the XAML loads.
            ElementResources.Attach(this, ThemeResources.Theme);
            InitializeComponent();
            DataContext = new DownloadViewModel();
        }

        private void DownloadCellsView_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // The `as` cast yields null if DataContext is not a DownloadViewModel, and the
            // selection is then ignored.
            var model = DataContext as DownloadViewModel;
            if (model != null)
                model.ProcessSelectedDownloadedChartCells(DownloadCellsGrid.SelectedItems);
        }

        private void AllCellsView_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            var f = DataContext as DownloadViewModel;
            if (f != null)
                f.ProcessSelectedDownloadableChartCells(AllCellsGrid.SelectedItems);
        }

        private void ThumbSplitter_OnDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            
            // Dragging down shrinks the control by the same amount the splitter grows. For
            // example, at height 600 a drag of +20 gives 580, and CellsSplitter gains 20.
            var leftNewValue = this.Height - e.VerticalChange;
            double minHeight = EmbeddedDataReader.ReadDouble(516);
            // The drag is rejected outright, not clamped, once the new height would fall below the
            // minimum.
            if (leftNewValue < minHeight)
                return;

            this.Height = leftNewValue;
            CellsSplitter.Height = CellsSplitter.Height + e.VerticalChange;
        }

        private void ThumbSplitter_OnMouseEnter(object sender, MouseEventArgs e)
        {
            _oldCursor = Cursor;
            Cursor = Cursors.SizeNS;
        }

        private void ThumbSplitter_OnMouseLeave(object sender, MouseEventArgs e)
        {
            Cursor = _oldCursor;
        }

        private void ChartSplitter_OnDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var gnum = ChartColumn.Height + e.VerticalChange;
            double gMin = EmbeddedDataReader.ReadDouble(524);
            // The new chart height must be at least the minimum and below half the work area
            // height. With a 1000-pixel work area, for example, 500 or more is refused.
            if (gnum >= gMin)
            {
                var gnum2 = gnum;
                var workingArea = SystemParameters.WorkArea;
                if (gnum2 < workingArea.Height / 2)
                {
                    ChartColumn.Height = gnum;
                    ChartSplitter.Height = ChartSplitter.Height + e.VerticalChange;
                }
            }
        }

        private void ChartSplitter_OnMouseEnter(object sender, MouseEventArgs e)
        {
            _oldCursor = Cursor;
            Cursor = Cursors.SizeNS;
        }

        private void ChartSplitter_OnMouseLeave(object sender, MouseEventArgs e)
        {
            Cursor = _oldCursor;
        }

        private void DownloadCellsContextMenu_OnOpened(object sender, RoutedEventArgs e)
        {
            GridViewRow gridViewRow = DownloadCellsMenu.GetClickedElement<GridViewRow>();
            // The row is null when the click was not on a data row, so there is nothing to select.
            if (gridViewRow == null)
                return;
            // Clicking an already selected row keeps the whole current selection.
            if (DownloadCellsGrid.SelectedItems.Contains(gridViewRow.Item))
                return;
            // With Ctrl or Shift held, the row goes through Select. Otherwise, assigning
            // SelectedItem makes it the selected item.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                var gridViewDataControl = DownloadCellsGrid;
                List<object> list = new List<object>();
                list.Add(gridViewRow.Item);
                gridViewDataControl.Select(list);
                return;
            }
            DownloadCellsGrid.SelectedItem = gridViewRow.Item;
        }

        private void AllCellsContextMenu_OnOpened(object sender, RoutedEventArgs e)
        {
            GridViewRow gridViewRow = AllCellsMenu.GetClickedElement<GridViewRow>();
            if (gridViewRow == null)
                return;
            // Same handling as the downloaded grid, applied to AllCellsGrid.
            if (AllCellsGrid.SelectedItems.Contains(gridViewRow.Item))
                return;
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                var gridViewDataControl = AllCellsGrid;
                List<object> list = new List<object>();
                list.Add(gridViewRow.Item);
                gridViewDataControl.Select(list);
                return;
            }
            AllCellsGrid.SelectedItem = gridViewRow.Item;
        }
    }
}
