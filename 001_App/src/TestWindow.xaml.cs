/*
 * Hosts the test view model as the window's data context and forwards the two button clicks to it.
 */
using System.Windows;

namespace App
{
    public sealed partial class MainWindow : Window
    {
        public MainWindow()
        {
            // Assigned before InitializeComponent so resources referenced by the markup can be
            // resolved while it loads.
            this.Resources = ThemeResources.Theme;
            InitializeComponent();
            this.DataContext = new MainViewModel2();
        }

        public MainViewModel2 ViewModel
        {
            get { return (MainViewModel2)this.DataContext; }
        }

        private void Button_Click_RunTests(object sender, RoutedEventArgs e)
        {
            this.ViewModel.RunTestsAsync();
        }

        private void Button_Click_ClipBoard(object sender, RoutedEventArgs e)
        {
            this.ViewModel.CopyReportToClipboard();
        }
    }
}
