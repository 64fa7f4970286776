/*
 * Bindable state for the main view: a message, a redirect and the visibility of a grid that starts
 * collapsed and opens once a message arrives. Initialize hands the instance to ContentDownloader.
 */
using Microsoft.Practices.Prism.Mvvm;
using System.Windows;

namespace App
{
    public sealed class MainViewModel : BindableBase
    {
        private string message = string.Empty;
        private string redirect;
        private Visibility gridVisibility = Visibility.Collapsed;

        public MainViewModel()
        {
            // Only in design mode is a string table entry passed through
            // SingletonHolder0492.Invoke and the grid made visible.
            if (DesignModeCheck.IsActive(new DependencyObject()))
            {
                SingletonHolder0492.Invoke(this, StringTable.ReadString(8647));
                GridVisibilitySetter.Set(this, System.Windows.Visibility.Visible);
            }
        }

        /// <summary>
        /// Registers this view model as the one the content downloader reports its redirect and
        /// error message to.
        /// </summary>
        public void Initialize()
        {
            ContentDownloader.ViewModel = this;
        }

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.SetProperty(ref this.message, value, StringTable.ReadString(3361));
                // A non-empty message shows the grid; setting it back to empty does not collapse
                // it.
                if (!TextCheck.IsNullOrEmpty(this.message)) GridVisibilitySetter.Set(this, Visibility.Visible);
            }
        }

        public Visibility GridVisibility
        {
            get
            {
                return this.gridVisibility;
            }
            set
            {
                this.SetProperty(ref this.gridVisibility, value, StringTable.ReadString(8618));
            }
        }

        public string Redirect
        {
            get
            {
                return this.redirect;
            }
            set
            {
                // Unlike the other properties, this raises no change notification, so bindings are
                // not refreshed when it changes.
                this.redirect = value;
            }
        }
    }
}
