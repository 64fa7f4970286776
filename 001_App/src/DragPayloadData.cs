using System.Collections.Generic;
using Telerik.Windows.DragDrop.Behaviors;

namespace App
{
    /// <summary>What a grid drag carries: the dragged rows and where they are over.</summary>
    public sealed class DragPayloadData
    {
        public IEnumerable<object> DraggedItems { get; set; }

        public object CurrentDraggedOverItem { get; set; }

        public DropPosition CurrentDropPosition { get; set; }
    }
}
