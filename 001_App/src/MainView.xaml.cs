/*
 * WPF view that applies theme resources, builds its XAML and receives its MainViewModel through a
 * MEF import.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Mvvm;
using System.ComponentModel.Composition;

namespace App
{
    [Export]
    public sealed partial class MainView
    {
        public MainView()
        {
            ElementResources.Attach(this, ThemeResources.Theme);
            InitializeComponent();
        }

        [Import(typeof(MainViewModel))]
        private MainViewModel ViewModel
        {
            set
            {
                // The view model becomes the DataContext before Initialize runs on it.
                ElementDataContext.Assign(this, value);
                MainViewModelSetup.Initialize(value);
            }
        }
    }
}
