using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Mvvm;
using System.ComponentModel.Composition;

namespace App
{
    [Export]
    public sealed partial class MainView
    {
        /// <summary>
        /// MEF sets the view model only after the constructor, so InitializeComponent always runs
        /// with no view model yet.
        /// </summary>
        public MainView()
        {
            InstanceHolder051.Attach(this, ThemeResources.Theme);
            InitializeComponent();
        }

        [Import(typeof(MainViewModel))]
        private MainViewModel ViewModel
        {
            set
            {
                StateHolder001.Assign(this, value);
                StaticHolder106.Invoke(value);
            }
        }
    }
}
