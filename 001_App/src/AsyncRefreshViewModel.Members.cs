using System.IO;
using Microsoft.Practices.Prism.Commands;

namespace App
{
    public sealed partial class AsyncRefreshViewModel
    {
        private bool isBusy;
        private string title;
        private string progressMessage;
        private string summaryMessage;

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        /// <summary>Visible, under the name the button bar and the main window use.</summary>
        public bool IsOpen
        {
            get { return Visible; }
            set { Visible = value; }
        }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public string ProgressMessage
        {
            get { return progressMessage; }
            set { SetProperty(ref progressMessage, value); }
        }

        public string SummaryMessage
        {
            get { return summaryMessage; }
            set { SetProperty(ref summaryMessage, value); }
        }

        /// <summary>The export folder, under the names the folder commands use.</summary>
        public string UcsxLocation
        {
            get { return ExportPath; }
            set { ExportPath = value; }
        }

        public string AriLocation
        {
            get { return ExportPath; }
            set { ExportPath = value; }
        }

        public DelegateCommand OpenFolderCommand
        {
            get { return OpenExportFolderCommand; }
        }

        /// <summary>The exchange-set work is running while the view model is busy.</summary>
        public bool IsExchangeSetImportRunning()
        {
            return IsBusy;
        }

        private void Initialize()
        {
            InitializeSession();
        }

        /// <summary>The download buttons need both a folder and a provider.</summary>
        private bool GetDownloadButtonsEnabled()
        {
            return !string.IsNullOrEmpty(ExportPath) && !string.IsNullOrEmpty(ExportProvider);
        }

        /// <summary>An S-57 exchange set in the export folder: ENC_ROOT holding its CATALOG.031.</summary>
        private bool FindExchangeSet()
        {
            return !string.IsNullOrEmpty(ExportPath) && File.Exists(Path.Combine(ExportPath, "ENC_ROOT", "CATALOG.031"));
        }
    }
}
