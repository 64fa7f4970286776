// Stand-in for Telerik's RadGridView (not served by any registry), built on WPF's DataGrid:
// only the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public class SelectionChangeEventArgs : RoutedEventArgs
    {
        public SelectionChangeEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }

        public IList RemovedItems { get; private set; }
    }

    /// <summary>A grid whose selection is an object collection, raising its own selection event.</summary>
    public class RadGridView : DataGrid
    {
        private readonly ObservableCollection<object> selectedItems = new ObservableCollection<object>();

        public new ObservableCollection<object> SelectedItems
        {
            get { return selectedItems; }
        }

        public new event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        /// <summary>Selects the given items in addition to the current selection.</summary>
        public void Select(IEnumerable items)
        {
            foreach (object item in items)
            {
                if (!base.SelectedItems.Contains(item))
                    base.SelectedItems.Add(item);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow();
        }

        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            selectedItems.Clear();
            foreach (object item in base.SelectedItems)
                selectedItems.Add(item);
            var handler = SelectionChanged;
            if (handler != null)
                handler(this, new SelectionChangeEventArgs(e.RemovedItems, e.AddedItems));
        }
    }

    /// <summary>A column width held as a number of pixels.</summary>
    public struct GridViewLength : IEquatable<GridViewLength>
    {
        public GridViewLength(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public bool Equals(GridViewLength other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is GridViewLength && Equals((GridViewLength)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(GridViewLength a, GridViewLength b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(GridViewLength a, GridViewLength b)
        {
            return !a.Equals(b);
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>A row of the grid; Item is the data item it shows.</summary>
    public class GridViewRow : DataGridRow
    {
    }
}
