/*
 * Applies the shared Telerik theme to the shell control, then loads its XAML-defined content.
 */
using Telerik.Windows.Controls;

namespace App
{
    /// <summary>
    /// Interaction logic for ShellView.xaml
    /// </summary>
    public sealed partial class ShellView : System.Windows.Controls.UserControl
    {
        public ShellView()
        {
            StyleManager.SetTheme(this, ThemeResources.Theme);
            this.InitializeComponent();
        }
    }
}
