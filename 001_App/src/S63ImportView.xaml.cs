/*
 * WPF user control that applies theme resources before building its XAML, takes its data context
 * through a write-only view model property, and moves keyboard focus to the source text box each
 * time it becomes visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace App
{
    /// <summary>
    /// Interaction logic for S63ImportView.xaml
    /// </summary>
    public sealed partial class ImportPanel : UserControl
    {
        public ImportPanel()
        {
            // Runs before InitializeComponent so the resources are already attached when the XAML
            // loads.
            ElementResources.Attach(this, ThemeResources.DefaultContext);
            InitializeComponent();
        }

        private ImportViewModel ViewModel
        {
            set { this.DataContext = value; }
        }

        private void Import_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue.Equals(true))
            {
                // Queued at ApplicationIdle priority, so focus is set after higher-priority
                // dispatcher work such as layout, not during the visibility change.
                Dispatcher.BeginInvoke(
                    DispatcherPriority.ApplicationIdle,
                    new Action(delegate
                    {
                        Keyboard.Focus(this.SourceTextBox);
                        this.SourceTextBox.Focus();
                    }));
            }
        }
    }
}
