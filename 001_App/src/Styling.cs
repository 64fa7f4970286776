using System.Windows.Media;

namespace App
{
    /// <summary>The button brushes of the button bar, taken from the theme brushes.</summary>
    internal static class Styling
    {
        public static SolidColorBrush LightPrimaryBrush
        {
            get { return ThemeBrushes.SelectedBrush; }
        }

        public static SolidColorBrush LightAccentBrush
        {
            get { return ThemeBrushes.AccentBrush; }
        }
    }
}
