// Stand-in for Telerik's drag-and-drop manager (not served by any registry), built on WPF's own
// DragDrop: only the members the program calls.
using System;
using System.Windows;
using System.Windows.Input;

namespace Telerik.Windows.DragDrop
{
    public enum TouchDragTrigger
    {
        TapAndHold,
        TapDownAndMove
    }

    public delegate void DragInitializeEventHandler(object sender, DragInitializeEventArgs e);

    public delegate void GiveFeedbackEventHandler(object sender, GiveFeedbackEventArgs e);

    public delegate void DragEventHandler(object sender, DragEventArgs e);

    public sealed class DragInitializeEventArgs : RoutedEventArgs
    {
        internal DragInitializeEventArgs(RoutedEvent routedEvent, object source, Point relativeStartPoint)
            : base(routedEvent, source)
        {
            RelativeStartPoint = relativeStartPoint;
            AllowedEffects = DragDropEffects.All;
        }

        public object Data { get; set; }

        public object DragVisual { get; set; }

        public Point DragVisualOffset { get; set; }

        public Point RelativeStartPoint { get; private set; }

        public DragDropEffects AllowedEffects { get; set; }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((DragInitializeEventHandler)genericHandler)(genericTarget, this);
        }
    }

    public sealed class GiveFeedbackEventArgs : RoutedEventArgs
    {
        private readonly System.Windows.GiveFeedbackEventArgs inner;

        internal GiveFeedbackEventArgs(RoutedEvent routedEvent, System.Windows.GiveFeedbackEventArgs inner)
            : base(routedEvent)
        {
            this.inner = inner;
        }

        public DragDropEffects Effects
        {
            get { return inner.Effects; }
        }

        public void SetCursor(Cursor cursor)
        {
            inner.UseDefaultCursors = false;
            Mouse.SetCursor(cursor);
        }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((GiveFeedbackEventHandler)genericHandler)(genericTarget, this);
        }
    }

    public sealed class DragEventArgs : RoutedEventArgs
    {
        private readonly System.Windows.DragEventArgs inner;

        internal DragEventArgs(RoutedEvent routedEvent, System.Windows.DragEventArgs inner)
            : base(routedEvent)
        {
            this.inner = inner;
        }

        public IDataObject Data
        {
            get { return inner.Data; }
        }

        public DragDropEffects AllowedEffects
        {
            get { return inner.AllowedEffects; }
        }

        public DragDropEffects Effects
        {
            get { return inner.Effects; }
            set { inner.Effects = value; }
        }

        public Point GetPosition(IInputElement relativeTo)
        {
            return inner.GetPosition(relativeTo);
        }

        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((DragEventHandler)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>The visual shown under the cursor while dragging.</summary>
    public class DragVisual : System.Windows.Controls.ContentControl
    {
    }

    public interface IDragPayload : IDataObject
    {
    }

    public static class DragDropPayloadManager
    {
        private sealed class DataObjectPayload : IDragPayload
        {
            private readonly DataObject data = new DataObject();

            public object GetData(string format) { return data.GetData(format); }
            public object GetData(Type format) { return data.GetData(format); }
            public object GetData(string format, bool autoConvert) { return data.GetData(format, autoConvert); }
            public bool GetDataPresent(string format) { return data.GetDataPresent(format); }
            public bool GetDataPresent(Type format) { return data.GetDataPresent(format); }
            public bool GetDataPresent(string format, bool autoConvert) { return data.GetDataPresent(format, autoConvert); }
            public string[] GetFormats() { return data.GetFormats(); }
            public string[] GetFormats(bool autoConvert) { return data.GetFormats(autoConvert); }
            public void SetData(object value) { data.SetData(value); }
            public void SetData(string format, object value) { data.SetData(format, value); }
            public void SetData(Type format, object value) { data.SetData(format, value); }
            public void SetData(string format, object value, bool autoConvert) { data.SetData(format, value, autoConvert); }
        }

        /// <summary>A fresh payload; the argument (a data converter) is not used here.</summary>
        public static IDragPayload GeneratePayload(object dataConverter)
        {
            return new DataObjectPayload();
        }

        public static object GetDataFromObject(object draggedData, string format)
        {
            var data = draggedData as IDataObject;
            if (data == null || !data.GetDataPresent(format))
                return null;
            return data.GetData(format);
        }
    }

    /// <summary>
    /// Raises its events from WPF's mouse and drag events of the element the handlers are added
    /// to; a drag starts once the left button moves past the system drag distance.
    /// </summary>
    public static class DragDropManager
    {
        public static readonly RoutedEvent DragInitializeEvent = EventManager.RegisterRoutedEvent(
            "DragInitialize", RoutingStrategy.Direct, typeof(DragInitializeEventHandler), typeof(DragDropManager));

        public static readonly RoutedEvent GiveFeedbackEvent = EventManager.RegisterRoutedEvent(
            "GiveFeedback", RoutingStrategy.Direct, typeof(GiveFeedbackEventHandler), typeof(DragDropManager));

        public static readonly RoutedEvent DropEvent = EventManager.RegisterRoutedEvent(
            "Drop", RoutingStrategy.Direct, typeof(DragEventHandler), typeof(DragDropManager));

        public static readonly RoutedEvent DragOverEvent = EventManager.RegisterRoutedEvent(
            "DragOver", RoutingStrategy.Direct, typeof(DragEventHandler), typeof(DragDropManager));

        public static readonly DependencyProperty AllowCapturedDragProperty = DependencyProperty.RegisterAttached(
            "AllowCapturedDrag", typeof(bool), typeof(DragDropManager), new PropertyMetadata(false));

        public static readonly DependencyProperty TouchDragTriggerProperty = DependencyProperty.RegisterAttached(
            "TouchDragTrigger", typeof(TouchDragTrigger), typeof(DragDropManager), new PropertyMetadata(TouchDragTrigger.TapAndHold));

        private static readonly DependencyProperty StartPointProperty = DependencyProperty.RegisterAttached(
            "StartPoint", typeof(Point?), typeof(DragDropManager), new PropertyMetadata(null));

        public static bool GetAllowCapturedDrag(DependencyObject element) { return (bool)element.GetValue(AllowCapturedDragProperty); }

        public static void SetAllowCapturedDrag(DependencyObject element, bool value) { element.SetValue(AllowCapturedDragProperty, value); }

        public static TouchDragTrigger GetTouchDragTrigger(DependencyObject element) { return (TouchDragTrigger)element.GetValue(TouchDragTriggerProperty); }

        public static void SetTouchDragTrigger(DependencyObject element, TouchDragTrigger value) { element.SetValue(TouchDragTriggerProperty, value); }

        public static void AddDragInitializeHandler(DependencyObject element, DragInitializeEventHandler handler)
        {
            var target = (UIElement)element;
            target.PreviewMouseLeftButtonDown -= OnMouseDown;
            target.PreviewMouseLeftButtonDown += OnMouseDown;
            target.PreviewMouseMove -= OnMouseMove;
            target.PreviewMouseMove += OnMouseMove;
            target.AddHandler(DragInitializeEvent, handler);
        }

        public static void RemoveDragInitializeHandler(DependencyObject element, DragInitializeEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(DragInitializeEvent, handler);
        }

        public static void AddGiveFeedbackHandler(DependencyObject element, GiveFeedbackEventHandler handler)
        {
            var target = (UIElement)element;
            target.GiveFeedback -= OnGiveFeedback;
            target.GiveFeedback += OnGiveFeedback;
            target.AddHandler(GiveFeedbackEvent, handler);
        }

        public static void RemoveGiveFeedbackHandler(DependencyObject element, GiveFeedbackEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(GiveFeedbackEvent, handler);
        }

        public static void AddDropHandler(DependencyObject element, DragEventHandler handler)
        {
            var target = (UIElement)element;
            target.AllowDrop = true;
            target.Drop -= OnDrop;
            target.Drop += OnDrop;
            target.AddHandler(DropEvent, handler);
        }

        public static void RemoveDropHandler(DependencyObject element, DragEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(DropEvent, handler);
        }

        public static void AddDragOverHandler(DependencyObject element, DragEventHandler handler)
        {
            var target = (UIElement)element;
            target.AllowDrop = true;
            target.DragOver -= OnDragOver;
            target.DragOver += OnDragOver;
            target.AddHandler(DragOverEvent, handler);
        }

        public static void RemoveDragOverHandler(DependencyObject element, DragEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(DragOverEvent, handler);
        }

        private static void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            var element = (UIElement)sender;
            element.SetValue(StartPointProperty, e.GetPosition(element));
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            var start = (Point?)element.GetValue(StartPointProperty);
            if (start == null || e.LeftButton != MouseButtonState.Pressed)
                return;
            Vector moved = e.GetPosition(element) - start.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            element.ClearValue(StartPointProperty);
            var args = new DragInitializeEventArgs(DragInitializeEvent, element, start.Value);
            element.RaiseEvent(args);
            if (args.Data != null)
                System.Windows.DragDrop.DoDragDrop((DependencyObject)element, args.Data, args.AllowedEffects);
        }

        private static void OnGiveFeedback(object sender, System.Windows.GiveFeedbackEventArgs e)
        {
            var args = new GiveFeedbackEventArgs(GiveFeedbackEvent, e);
            ((UIElement)sender).RaiseEvent(args);
            if (args.Handled)
                e.Handled = true;
        }

        private static void OnDrop(object sender, System.Windows.DragEventArgs e)
        {
            var args = new DragEventArgs(DropEvent, e);
            ((UIElement)sender).RaiseEvent(args);
            if (args.Handled)
                e.Handled = true;
        }

        private static void OnDragOver(object sender, System.Windows.DragEventArgs e)
        {
            var args = new DragEventArgs(DragOverEvent, e);
            ((UIElement)sender).RaiseEvent(args);
            if (args.Handled)
                e.Handled = true;
        }
    }
}

namespace Telerik.Windows.DragDrop.Behaviors
{
    public enum DropPosition
    {
        Before,
        After,
        Inside
    }
}
