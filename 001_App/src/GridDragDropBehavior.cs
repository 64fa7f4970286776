/*
 * Lets a RadGridView act as a drag source and a drop target through an attached IsEnabled
 * property. Setting the property finds or creates one behavior object per grid in a static
 * dictionary, then adds or removes four DragDropManager handlers on that grid. When a drag starts,
 * the selected rows go into a payload together with a DragPayloadData object, which also serves as
 * the content of the drag visual. Drag-over turns drops away from the grid named "ExcludedGrid",
 * and a drop merges the dragged record names into the session selection and then refreshes the
 * views on a background task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.DragDrop;
using Telerik.Windows.DragDrop.Behaviors;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

namespace App
{
    public sealed partial class GridDragDropBehavior
    {
        public Telerik.Windows.Controls.RadGridView AssociatedObject { get; set; }

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
                typeof(GridDragDropBehavior), new PropertyMetadata(OnIsEnabledChanged));

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            // The grid is the dictionary key, so each grid reuses the behavior object that was
            // created for it the first time.
            var attachedBehavior = GetAttachedBehavior(obj as RadGridView);
            attachedBehavior.AssociatedObject = obj as RadGridView;
            if (value)
            {
                attachedBehavior.OnAttached();
            }
            else
            {
                attachedBehavior.OnDetaching();
            }
            // The value is stored only after the handlers are changed. When this runs from
            // OnIsEnabledChanged, the property already holds this value, so storing it again
            // raises no new change callback.
            obj.SetValue(IsEnabledProperty, value);
        }
        public static void OnIsEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SetIsEnabled(obj, (bool)e.NewValue);
        }

        /// <summary>
        /// Maps each grid to its single behavior object, so the handler delegates that are removed
        /// are the same ones that were added.
        /// </summary>
        static Dictionary<RadGridView, GridDragDropBehavior> instances = new Dictionary<RadGridView, GridDragDropBehavior>();
        private static GridDragDropBehavior GetAttachedBehavior(RadGridView gridview)
        {
            if (!instances.ContainsKey(gridview))
            {
                instances[gridview] = new GridDragDropBehavior();
                instances[gridview].AssociatedObject = gridview;
            }
            return instances[gridview];
        }

        protected void OnDetaching()
        {
            DetachDragDropHandler();
        }

        protected void OnAttached()
        {
            // Removing the handlers first means that enabling the grid twice still leaves exactly
            // one registration of each handler.
            DetachDragDropHandler();
            AttachDragDropHandler();
        }

        private void AttachDragDropHandler()
        {
            DragDropManager.AddDragInitializeHandler(AssociatedObject, AssociatedObject_DragInitialize); 
            DragDropManager.AddGiveFeedbackHandler(AssociatedObject, AssociatedObject_GiveFeedback);
            DragDropManager.AddDropHandler(AssociatedObject, AssociatedObject_Drop);
            DragDropManager.AddDragOverHandler(AssociatedObject, AssociatedObject_DragOver);
        }

        private void DetachDragDropHandler()
        {
            DragDropManager.RemoveDragInitializeHandler(AssociatedObject, AssociatedObject_DragInitialize);
            DragDropManager.RemoveGiveFeedbackHandler(AssociatedObject, AssociatedObject_GiveFeedback);
            DragDropManager.RemoveDropHandler(AssociatedObject, AssociatedObject_Drop);
            DragDropManager.RemoveDragOverHandler(AssociatedObject, AssociatedObject_DragOver);
        }


        private void AssociatedObject_DragInitialize(object sender, DragInitializeEventArgs e)
        {      
            DragPayloadData processor = new DragPayloadData();

            // ToList takes a copy of the selection at drag start, so selection changes during the
            // drag do not change the dragged items.
            var items = (sender as RadGridView).SelectedItems.ToList();
            processor.DraggedItems = items;

            IDragPayload dragPayload = DragDropPayloadManager.GeneratePayload(null);
            // The "Data" and "DragOrderProcessor" keys must match the keys that
            // AssociatedObject_Drop and AssociatedObject_DragOver read.
            dragPayload.SetData("Data", items);
            dragPayload.SetData("DragOrderProcessor", processor);

            e.Data = dragPayload;

            DragVisual visual = new DragVisual();
            visual.Content = processor;
            // The template is looked up in the grid's own Resources. If it is missing, the cast
            // gives null.
            visual.ContentTemplate = AssociatedObject.Resources["DragVisualTemplate"] as DataTemplate;
            e.DragVisual = visual;
            // Using the start point as the offset keeps the visual at the same place under the
            // pointer where the drag began.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.AllowedEffects = DragDropEffects.Move;
        }
        private void AssociatedObject_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.SetCursor(Cursors.Arrow);
            // Marking the event handled keeps the arrow cursor instead of the default drag
            // feedback.
            e.Handled = true;
        }
        private async void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            var eData = DragDropPayloadManager.GetDataFromObject(e.Data, "Data");
            var processor = DragDropPayloadManager.GetDataFromObject(e.Data, "DragOrderProcessor") as DragPayloadData;
            // The drop is ignored, and left unhandled, if either payload entry is missing or
            // "Data" is not an enumerable.
            if (processor == null || (eData as IEnumerable<object>) == null)
            {
                return;
            }
            if (e.Effects != DragDropEffects.None)
            {
                var items = (IEnumerable<object>)eData;
                var selection = AppInfo.Session.Selection;
                // Union drops duplicates. For example, current names {A, B} plus dragged
                // selectable records A and C give {A, B, C}.
                var names = selection.Names.Union(items
                    .Where(item => IsSelectableItem(item))
                    .Select(item => (item as DataRecord).Name));
                AppInfo.Session.Selection = new EmptyResult(names, selection.Settings);

                // Refresh runs off the UI thread, and the handler awaits it before marking the
                // drop handled.
                await Task.Run(() => AppInfo.Views.Refresh());
            }
            e.Handled = true;
        }
        private void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            var eData = DragDropPayloadManager.GetDataFromObject(e.Data, "Data");
            // && binds tighter than ||, so the drop is refused either on the grid named
            // "ExcludedGrid" or when the payload has no enumerable "Data".
            if (AssociatedObject != null && AssociatedObject.Name == "ExcludedGrid"
                || (eData as IEnumerable<object>) == null)
            {
                e.Effects = DragDropEffects.None;
            }
            else
            {
                var processor = DragDropPayloadManager.GetDataFromObject(e.Data, "DragOrderProcessor") as DragPayloadData;
                // These values are written to the same object that the drag visual displays.
                processor.CurrentDraggedOverItem = AssociatedObject;
                processor.CurrentDropPosition = DropPosition.Inside;
            }
            e.Handled = true;
        }
    }
}
