using System;
using System.Windows;

namespace App
{
    /// <summary>
    /// The newer program version the version check found: its texts and link, announced to the
    /// update view.
    /// </summary>
    internal sealed class AvailableUpdate
    {
        private static readonly AvailableUpdate current = new AvailableUpdate();

        public static AvailableUpdate Current
        {
            get { return current; }
        }

        public string Title { get; set; }

        public string Notes { get; set; }

        public string Link { get; set; }

        public Version Version { get; set; }

        /// <summary>The MD5 of the update file, which the update view checks the download against.</summary>
        public string CheckSum { get; set; }

        /// <summary>The size of the update file, as the version check gives it.</summary>
        public long FileSize { get; set; }

        public bool IsAvailable { get; set; }

        /// <summary>Shows the update in the update view, on the UI thread.</summary>
        public void Announce(string title, string fileName, Version version)
        {
            UpdateViewModel view = UpdateViewModel.Current;
            if (view == null)
                return;

            Action show = () =>
            {
                view.UpdateURL = Link;
                view.CheckSum = CheckSum;
                view.VersionNumber = version;
                view.ShowUpdateStatus(fileName, FileSize, version);
            };

            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(show);
            else
                show();
        }
    }
}
