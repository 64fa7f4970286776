// Stand-in for Telerik's StyleManager (not served by any registry): a theme given as a
// ResourceDictionary is merged into the element's resources.
using System.Windows;

namespace Telerik.Windows.Controls
{
    public static class StyleManager
    {
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached("Theme", typeof(object), typeof(StyleManager),
                new PropertyMetadata(null, OnThemeChanged));

        public static object GetTheme(DependencyObject element)
        {
            return element.GetValue(ThemeProperty);
        }

        public static void SetTheme(DependencyObject element, object value)
        {
            element.SetValue(ThemeProperty, value);
        }

        private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            if (element == null)
                return;
            var merged = element.Resources.MergedDictionaries;
            var old = e.OldValue as ResourceDictionary;
            if (old != null)
                merged.Remove(old);
            var theme = e.NewValue as ResourceDictionary;
            if (theme != null && theme != element.Resources && !merged.Contains(theme))
                merged.Add(theme);
        }
    }
}
