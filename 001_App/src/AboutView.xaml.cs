using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lanbezo.App;
using Lanbezo.Core;
using Microsoft.Practices.Prism.Mvvm;

namespace App
{
    public sealed partial class AboutView : UserControl
    {

        public AboutView()
        {
            // Theme resources are set before InitializeComponent so resource lookups in the XAML
            // resolve against them, and the DataContext is set first so bindings resolve straight
            // away.
            Resources = ThemeResources.Theme;
            DataContext = new AboutViewModel();
            InitializeComponent();
        }

        public AboutViewModel ViewModel
        {
            get { return ((AboutViewModel) DataContext); }
        }

        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            ViewModel.IsOpen = false;
        }


        private void Hyperlink_Click_OpenHoldings(object sender, RoutedEventArgs e)
        {
            ViewModel.OpenHoldingsPage();
        }

        private void Hyperlink_Click_ResetActivation(object sender, RoutedEventArgs e)
        {
            ViewModel.ResetActivation();
        }

        private void Hyperlink_Click_ClearCachedData(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearCache();
        }

        private void Button_Click_ClipBoard(object sender, RoutedEventArgs e)
        {
            ViewModel.CopyToClipboard();
        }

    }

    public sealed partial class AboutViewModel : BindableBase
    {
        public delegate void CloseRequestHandler();

        private bool _isOpen;

        public AboutViewModel()
        {
            // In the designer the panel shows open with placeholder text. At run time it starts
            // closed, and AboutInfo stays null until RefreshAboutInfo is called.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                _isOpen = true;
                _title = "Title";
                _aboutInfo = "About Info";

                _aboutInfo += "\r\n\r\nFileVersion: " + Lanbezo.App.Resources.FileVersion + "\r\n";
                _aboutInfo += "UCS-X v." + ClientAssembly.UcsxVersion;
            }
            else
            {
                _isOpen = false;
                Title = (string) ThemeResources.Theme["DefaultTitle"];
            }
        }

        public event CloseRequestHandler CloseRequested;

        public void RefreshAboutInfo()
        {
            AboutInfo = GetAboutInfo();
        }

        public bool IsOpen
        {
            get { return _isOpen; }
            set { SetProperty(ref _isOpen, value ); }
        }

        private string _aboutInfo;
        public string AboutInfo
        {
            get { return _aboutInfo; }
            set { SetProperty(ref _aboutInfo, value); }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ImageSource Icon => ThemeResources.Icon;

        internal void OpenHoldingsPage()
        {
            IsOpen=false;

            string path = AppInfo.Licence.Location;
            // Location must contain "Holdings", or IndexOf returns -1 and Substring throws. The
            // part before its first occurrence is handed to the shell, e.g.
            // "C:\Data\Holdings\list" opens "C:\Data\".
            Process.Start(new ProcessStartInfo(path.Substring(0, path.IndexOf("Holdings"))) { UseShellExecute = true });
        }

        internal void ClearCache()
        {
            IsOpen=false;
            TempFileCleaner.Run();
        }

        internal void ResetActivation()
        {
            // This does no resetting itself. It only raises CloseRequested, so nothing further
            // happens when no handler is attached.
            IsOpen=false;
            CloseRequested?.Invoke();
        }

        internal void CopyToClipboard()
        {
            // Clipboard.SetText throws on null, so RefreshAboutInfo must have run first.
            Clipboard.SetText(AboutInfo);
        }

        private string GetStakeholderInfo()
        {
            return string.Concat("\r\n", Strings.Name, ": ", AppState.StakeholderDetails);
        }

        private string GetLeasingInfo()
        {
            string crlf = "\r\n";
            string note = Strings.LeasepieceDateNote;
            DateTime? expiryDate = AppInfo.Leasing.ExpiryDate;
            // ExpiryDate must have a value; .Value throws on null.
            DateTime date = expiryDate.Value;
            // ToLocalTime leaves a Local value unchanged and treats an Unspecified one as UTC.
            date = date.ToLocalTime();
            return crlf + (note + date.ToShortDateString());
        }

        private string GetLicenceInfo()
        {
            string content = string.Empty;
            string crlf = "\r\n";
            DateTime date = AppInfo.Licence.ExpiryDate;
            date = date.ToLocalTime();
            content = string.Concat(content, crlf, Strings.LicenceWillExpireAt, date.ToShortDateString());
            date = AppInfo.Licence.ExpiryDateMaintenance;
            date = date.ToLocalTime();
            return string.Concat(content, crlf, Strings.LicenceMaintenanceWillExpireAt, date.ToShortDateString());
        }

        private string GetLicencePiecesInfo()
        {
            string content = "\r\n\r\n" + AppState.Stakeholder;
            EntryCollection pieces = AppInfo.Leasing.Pieces.GetEntries(EntryKind.Product);
            // With a null or empty collection, only the stakeholder line is returned.
            if (pieces != null && pieces.Items.Any())
            {
                foreach (EntryItem piece in pieces.Items)
                {
                    content = content + GetPieceHeader(piece.Name);
                    content = content + GetPieceDetails(piece);
                }
            }

            return content;
        }

        private string GetPieceHeader(string name)
        {
            // Trim covers the label and the name together, but not the leading line breaks.
            return "\r\n\r\n" + (Strings.DetailsAboutActiveLicencePieces + name).Trim();
        }

        private string GetPieceDetails(EntryItem piece)
        {
            string content = string.Empty;
            string crlf = "\r\n";
            DateTime date = piece.ActivationDate;
            date = date.ToLocalTime();
            content = string.Concat(content, crlf, Strings.DateOfActivation, date.ToShortDateString());
            date = piece.ExpiryDate;
            date = date.ToLocalTime();
            content = string.Concat(content, crlf, Strings.DateOfExpiration, date.ToShortDateString());
            // Only the label is added here. The date, or "-", follows in the try block.
            content = string.Concat(content, crlf, Strings.PermitExpiryDate);
            try
            {
                ResourceQuery permit = AppInfo.Leasing.Pieces.FindEntry(EntryKind.Product, piece.Id);
                date = permit.ExpiryDate;
                date = date.ToLocalTime();
                content = content + date.ToShortDateString();
            }
            catch (Exception ex)
            {
                AppInfo.LogError(ex, string.Concat("Could not read the permit of ", piece.Id, "."), "");
                content = content + "-";
            }

            return content;
        }

    }
}
