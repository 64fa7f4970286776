/*
 * Holds the current page shape and settings result, loads both from AppSettings on construction,
 * and writes each change back there while publishing a PageChangedEvent with the page's Kind. The
 * Feature interface properties forward to the same setters, so changes made through either path
 * behave alike.
 */
using log4net;
using System;
using System.ComponentModel.Composition;
using System.Reflection;

namespace App
{
    [Export(typeof(Feature))]
    internal sealed class ShellState : Feature
    {
        private FeatureShape currentPage;

        private EmptyResult currentSettings;

        /// <summary>
        /// Constructor
        /// </summary>
        public ShellState()
        {
            try
            {
                CurrentPage = AppSettings.HighlightBrush;
                // Assigning CurrentPage publishes only when the value differs from the previous
                // one; a page with Kind 0 gets one more publish here.
                if (CurrentPage.Kind == 0) RaiseChanged();
                CurrentSettings = AppSettings.AccentBrush;
            }
            catch (Exception ex)
            {
                // If loading throws, both fall back to empty values, which the setters also
                // persist and announce.
                CurrentPage = new EmptyShape();
                CurrentSettings = new EmptyResult();
                ErrorLog.Write(LogManager.GetLogger(TypeFromHandle.Get(AppTypeHandle.Get())), LogMessageFormat.Format(ex, StringTable.ReadString(9161), ""));
            }
        }

        public FeatureShape CurrentPage 
        {
            get { return currentPage; }
            set
            {
                if (currentPage != value)
                {
                    currentPage = value;
                    RaiseChanged();
                    AppSettings.HighlightBrush = currentPage;
                }
            }
        }

        public EmptyResult CurrentSettings 
        {
            get { return currentSettings; }
            set
            {
                if (currentSettings != value)
                {
                    currentSettings = value;
                    RaiseChanged();
                    AppSettings.AccentBrush = currentSettings;
                }
            }
        }

        FeatureShape Feature.HighlightBrush
        {
            get { return CurrentPage; }
            set { CurrentPage = value; }
        }

        EmptyResult Feature.AccentBrush
        {
            get { return CurrentSettings; }
            set { CurrentSettings = value; }
        }

        private void RaiseChanged(bool refresh = false)
        {
            // refresh is false at every call in this class; currentPage must already be set when
            // this runs, since its Kind is read.
            AppInfo.EventAggregator
                .GetEvent<PageChangedEvent>()
                .Publish(new PageChange(currentPage.Kind, refresh));
        }
    }
}
