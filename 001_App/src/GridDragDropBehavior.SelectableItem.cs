namespace App
{
    public sealed partial class GridDragDropBehavior
    {
        /// <summary>Only cell rows take part in a drop.</summary>
        private static bool IsSelectableItem(object item)
        {
            return item is DataRecord;
        }
    }
}
