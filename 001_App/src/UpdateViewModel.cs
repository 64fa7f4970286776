/*
 * Presents an available update and drives its download and install. ShowUpdateStatus stores the
 * file's name and size, builds the details text and checks whether a verified copy is already on
 * disk. The Download command makes a fresh cancellation source, creates the target folder and runs
 * DownloadAndVerifyAsync. That method resumes from the file's current length, compares its MD5 hex
 * digest with CheckSum, and publishes GlobalSettingsChanged(true) on a match. The constructor's
 * subscription to that event swaps the download controls for the Install button. Install refuses
 * while the application or chart update reports busy, otherwise asks, then starts the file and
 * exits the process.
 */
namespace App {
  using System;
  using System.Diagnostics;
  using System.Globalization;
  using System.IO;
  using System.Net.Http;
  using System.Net.Http.Headers;
  using System.Security.Cryptography;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows;
  using Microsoft.Practices.Prism.Commands;
  using Microsoft.Practices.Prism.Mvvm;
  using Microsoft.Practices.Prism.PubSubEvents;

  public sealed partial class UpdateViewModel
    : BindableBase {
    /// <summary>The instance the main window made; App2 hands it on.</summary>
    public static UpdateViewModel Current { get; set; }


    private string _UpdateURL;
    private string _FileName;
    private string _CheckSum;
    private Version _VersionNumber;
    private DelegateCommand _Install;
    private DelegateCommand _Download;
    private DelegateCommand _Cancel;
    private bool _Visible;
    private bool _InstallVisible;
    private bool _DownloadVisible;
    private bool _DownloadEnabled;
    private bool _DownloadProgressVisible;
    private long _DownloadProgressValue;
    private long _DownloadProgressMax;
    private string _InstallDetails;
    /// <summary>
    /// This field is replaced at the start of every download. A Cancel pressed earlier therefore
    /// cannot leave the next download already cancelled.
    /// </summary>
    private CancellationTokenSource _CancellationTokenSource;

    public UpdateViewModel(IEventAggregator eventAggregator) {
      this.Visible = true;
      this.InstallVisible = false;
      this.DownloadVisible = true;
      this.DownloadEnabled = true;
      this.DownloadProgressVisible = false;
      this._CancellationTokenSource = new CancellationTokenSource();
      this.Install = new DelegateCommand(() => this.OnOnInstall());
      this.Download = DelegateCommand.FromAsyncHandler(this.OnDownload);
      // The lambda reads the field when invoked, so it cancels whichever source the current
      // download uses.
      this.Cancel = new DelegateCommand(() => this._CancellationTokenSource.Cancel());
      Action<bool> visibilityChangedHanlder = this.OnVisibilityChanged;
      // The handler runs on the UI thread even though the event is published from the download's
      // continuation.
      eventAggregator.GetEvent<GlobalSettingsChanged>().Subscribe(visibilityChangedHanlder, ThreadOption.UIThread);

    }

    public string UpdateURL {
      get => this._UpdateURL;
      set => this._UpdateURL = value;
    }

    public string FileName {
      get => this._FileName;
      set => this._FileName = value;
    }

    public string CheckSum {
      get => this._CheckSum;
      set => this._CheckSum = value;
    }

    public Version VersionNumber {
      get => this._VersionNumber;
      set => this._VersionNumber = value;
    }

    public DelegateCommand Install {
      get => this._Install;
      set => this._Install = value;
    }

    public DelegateCommand Download {
      get => this._Download;
      set => this._Download = value;
    }

    public DelegateCommand Cancel {
      get => this._Cancel;
      set => this._Cancel = value;
    }

    public void ShowUpdateStatus(string fileName, long fileSize, Version versionNumber) {
      this.FileSize = fileSize;
      this.FileName = fileName;
      string details = string.Format(CultureInfo.CurrentCulture, Lanbezo.Core.Properties.Resources.kkUpdateAvailable, versionNumber, fileSize);

      // The test uses 1048576, which is 1024 × 1024. For example, a fileSize of 3145728 switches
      // to the megabytes text and formats as 3.
      if (fileSize > 1048576) {
        details = string.Format(CultureInfo.CurrentCulture, Lanbezo.Core.Properties.Resources.kkUpdateAvailableMegabytes, versionNumber, fileSize / 1048576.0);
      }

      this.InstallDetails = details;
      // If a verified file from an earlier run is already on disk, this shows Install straight
      // away.
      this.OnVisibilityChanged();
    }

    public bool Visible {
      get => this._Visible;
      // SetProperty raises PropertyChanged only when the value differs. Its result is not used.
      set { bool success = this.SetProperty(ref this._Visible, value); }
    }

    public bool InstallVisible {
      get => this._InstallVisible;
      set { bool success = this.SetProperty(ref this._InstallVisible, value); }
    }

    public bool DownloadVisible {
      get => this._DownloadVisible;
      set => this.SetProperty(ref this._DownloadVisible, value);
    }

    public bool DownloadEnabled {
      get => this._DownloadEnabled;
      set => this.SetProperty(ref this._DownloadEnabled, value);
    }

    public bool DownloadProgressVisible {
      get => this._DownloadProgressVisible;
      set { bool success = this.SetProperty(ref this._DownloadProgressVisible, value); }
    }

    public long DownloadProgressValue {
      get => this._DownloadProgressValue;
      set { bool success = this.SetProperty(ref this._DownloadProgressValue, value); }
    }

    public long DownloadProgressMax {
      get => this._DownloadProgressMax;
      set { bool success = this.SetProperty(ref this._DownloadProgressMax, value); }
    }

    public string InstallDetails {
      get => this._InstallDetails;
      set { bool success = this.SetProperty(ref this._InstallDetails, value); }
    }

    /// <summary>
    /// The path is BackupFolder, then VersionNumber, then FileName, so each version gets its own
    /// folder. An empty FileName yields an empty path, which OnVisibilityChanged treats as nothing
    /// to check.
    /// </summary>
    private string UpdateFilePath {
      get {
        if(string.IsNullOrEmpty(this.FileName)) {
          return string.Empty;
        }
        return Path.Combine(AppSettings.BackupFolder, this.VersionNumber.ToString(), this.FileName);
      }
    }

    private void OnOnInstall() {
      // When either status reports busy, installing is refused with an error box and nothing is
      // launched.
      if(ApplicationStatus.Current.IsBusy() || ChartUpdateStatus.Current.IsBusy()) {
        MessageBoxResult result = MessageBox.Show(Lanbezo.Core.Properties.Resources.kkUpdatePending, Lanbezo.Core.Properties.Resources.errDetailsText, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }
      if(MessageBox.Show(Lanbezo.Core.Properties.Resources.kkForceUpdate, Lanbezo.Core.Properties.Resources.errDetailsText, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
        // LaunchInstaller ends this process, so nothing after the Yes answer runs.
        this.LaunchInstaller(this.UpdateFilePath);
      }
    }

    private async Task OnDownload() {
      this._CancellationTokenSource = new CancellationTokenSource();
      this.CreateDirectoryIfMissing(this.UpdateFilePath);
      this.DownloadEnabled = false;
      // These flags stay set until DownloadAndVerifyAsync's finally block restores the buttons.
      this.DownloadProgressVisible = true;
      await this.DownloadAndVerifyAsync(this.UpdateURL, this.UpdateFilePath, this.CheckSum, this._CancellationTokenSource.Token);
    }

    private void OnVisibilityChanged() {
      if(!string.IsNullOrEmpty(this.UpdateFilePath)) {
        // The comparison is ordinal. GetMD5CheckSum returns uppercase hex, so CheckSum must be
        // uppercase to match.
        if(File.Exists(this.UpdateFilePath) && string.Equals(this.CheckSum, this.GetMD5CheckSum(this.UpdateFilePath), StringComparison.Ordinal)) {
          AppInfo.EventAggregator.GetEvent<GlobalSettingsChanged>().Publish(true);
        }
      }
    }

    public async Task DownloadAndVerifyAsync(string url, string fileName, string checkSum, CancellationToken token) {
      try {
        try {
          // Starting from the existing length lets a cancelled or failed download resume instead
          // of starting over.
          long existingLength = 0;
          FileInfo fileInfo = new FileInfo(fileName);
          if(fileInfo.Exists) {
            existingLength = fileInfo.Length;
          }
          await this.DownloadUpdateAsync(url, fileName, existingLength, token);
          string actualCheckSum = this.GetMD5CheckSum(fileName);
          if(string.Equals(checkSum, actualCheckSum, StringComparison.Ordinal)) {
            AppInfo.EventAggregator.GetEvent<GlobalSettingsChanged>().Publish(true);
          }
          else {
            // Bad bytes are removed, so the next attempt starts from zero rather than appending to
            // them.
            if(File.Exists(fileName)) {
              File.Delete(fileName);
            }
            AppInfo.HandleException(new Exception(Lanbezo.Core.Properties.Resources.kkChecksumMismatch), Lanbezo.Core.Properties.Resources.kkUpdateDownloadFailed, Lanbezo.Core.Properties.Resources.errDetailsText, string.Empty);
          }
        }
        catch(OperationCanceledException) {
        }
        catch(Exception ex) {
          AppInfo.HandleException(ex, Lanbezo.Core.Properties.Resources.kkUpdateDownloadFailed, string.Empty, string.Empty);
        }
      }
      finally {
        // The finally block restores the download controls on success, mismatch, error and
        // cancellation alike.
        this.DownloadVisible = true;
        this.DownloadProgressVisible = false;
        this.DownloadEnabled = true;
      }
    }

    private string GetMD5CheckSum(string fileName) {
      using(var md5 = MD5.Create()) {
        using(FileStream stream = File.OpenRead(fileName)) {
          // BitConverter gives pairs like "AB-CD". Dropping the dashes leaves 32 uppercase hex
          // characters for a 16-byte MD5 hash.
          return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
        }
      }
    }

    public void CreateDirectoryIfMissing(string fileName) {
      string directory = Path.GetDirectoryName(fileName);
      // GetDirectoryName returns null for a root path, and then nothing is created.
      // CreateDirectory also creates any missing parent folders.
      if(directory != null) {
        if(!Directory.Exists(directory)) {
          DirectoryInfo directoryInfo = Directory.CreateDirectory(directory);
        }
      }
    }

    public void LaunchInstaller(string fileName) {
      Process process = Process.Start(fileName);
      // The process exits with code 0 right after starting the file, without waiting for it.
      Environment.Exit(0);
    }

    /// <summary>
    /// The published flag is ignored. Any GlobalSettingsChanged event hides and disables Download
    /// and shows Install.
    /// </summary>
    private void OnVisibilityChanged(bool visible) {
      this.DownloadVisible = false;
      this.DownloadEnabled = false;
      this.InstallVisible = true;
    }
  }
}
