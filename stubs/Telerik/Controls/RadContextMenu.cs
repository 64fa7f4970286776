// Stand-in for Telerik's RadContextMenu (not served by any registry), built on WPF's ContextMenu.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadContextMenu : ContextMenu
    {
        /// <summary>Attached menu: setting it on an element makes it that element's context menu.</summary>
        public static readonly DependencyProperty ContextMenuProperty =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu),
                new PropertyMetadata(null, OnContextMenuChanged));

        public static RadContextMenu GetContextMenu(DependencyObject element)
        {
            return (RadContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, RadContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }

        private static void OnContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            if (element != null)
                element.ContextMenu = e.NewValue as ContextMenu;
        }

        private Point clickPosition;

        protected override void OnOpened(RoutedEventArgs e)
        {
            var target = PlacementTarget as UIElement;
            if (target != null)
                clickPosition = Mouse.GetPosition(target);
            base.OnOpened(e);
        }

        /// <summary>The element of type T under the point where the menu was opened, or null.</summary>
        public T GetClickedElement<T>() where T : DependencyObject
        {
            var target = PlacementTarget as UIElement;
            if (target == null)
                return null;
            HitTestResult hit = VisualTreeHelper.HitTest(target, clickPosition);
            DependencyObject current = hit != null ? hit.VisualHit : null;
            while (current != null)
            {
                T found = current as T;
                if (found != null)
                    return found;
                current = current is Visual || current is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(current)
                    : LogicalTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
