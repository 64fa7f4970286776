/*
 * Runs the dialog that imports chart data from a folder or removable drive into the chart store.
 * Setting ImportPath validates the path through CheckEncOrSenc, and the result turns ImportCommand
 * on or off. Import runs an ImportProgressTask on a worker thread and shows its progress on the UI
 * thread. GoToState moves the dialog between phases and decides whether it may be closed. Drive
 * notifications from the event aggregator can show an import prompt or start detection again, and
 * CancelCommand reaches the running task through the shared CancellationTokenSource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace App
{
	public sealed class ImportViewModel : BindableBase
	{
		/// <summary>Visible, under the name the main window uses.</summary>
		public bool IsOpen
		{
			get { return Visible; }
			set { Visible = value; }
		}

		/// <summary>The instance the main window made; App2 hands it on.</summary>
		public static ImportViewModel Current { get; set; }

		private readonly IEventAggregator _eventAggregator;
		private CancellationTokenSource _cancellationTokenSource;
		private double _currentProgressPercentage;
		private bool _canClose;
		private string _importPath;
		private string _etaDescription;
		private string _logFilePath;
		private bool _exchangeSetExists;
		private bool _isProgressIndeterminate;
		private string _processDescription;
		private string _importLocation;
		private InstallPhase _currentDisplay;
		private bool _visible;
		/// <summary>
		/// Kept in a field because Prism subscriptions hold the delegate weakly by default, so a
		/// delegate stored nowhere else could be collected and silently stop receiving events.
		/// </summary>
		private Action<bool> _drivesChangedHandler;

		public ImportViewModel(IEventAggregator eventAggregator)
		{
			// In the designer the method returns before the commands and the aggregator are
			// assigned. The percentage is written to the field directly because its setter
			// publishes through the aggregator, which is still null here.
			if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
			{
				Visible = true;
				_currentProgressPercentage = 0.5;
				ImportPath = Properties.Resources.CatencHomeDefault;
				CurrentDisplay = InstallPhase.Processing;
				return;
			}
			CancelCommand = new DelegateCommand(Cancel, CanCancel);
			BrowseFolderCommand = new DelegateCommand(OpenImportFile);
			ImportCommand = new DelegateCommand(Import, CanImport);
			NavigateToLogFilePath = new DelegateCommand(NavigateToLogFilePathMethod);
			HideDialog = new DelegateCommand(ShowMainWindows);
			ImportCheckYes = new DelegateCommand(AutoDetectImport);
			ImportCheckNo = new DelegateCommand(ShowMainWindows);
			// ImportPath's setter ends in ImportCommand.RaiseCanExecuteChanged, so this assignment
			// has to stay after the commands are created.
			ImportPath = AppSettings.ApiEndpoint;
			_eventAggregator = eventAggregator;
			_drivesChangedHandler = OnDrivesChanged;
			_eventAggregator.GetEvent<ChartSelectionEvent>().Subscribe(_drivesChangedHandler, ThreadOption.UIThread);
		}

		public DelegateCommand ImportCommand { get; set; }

		public bool IsProcessing
		{
			get
			{
				if (Visible)
					return CurrentDisplay == InstallPhase.Processing;
				return false;
			}
		}

		public InstallPhase CurrentDisplay
		{
			get => _currentDisplay;
			set => SetProperty(ref _currentDisplay, value, nameof(CurrentDisplay));
		}

		public bool Visible
		{
			get => _visible;
			set => SetProperty(ref _visible, value, nameof(Visible));
		}

		public double CurrentProgressPercentage
		{
			get => _currentProgressPercentage;
			set
			{
				// Listeners get 0 while the dialog is hidden. The value is published before
				// SetProperty, so it goes out even when it is unchanged.
				_eventAggregator.GetEvent<ProgressChangedEvent>().Publish(Visible ? value : 0.0);
				SetProperty(ref _currentProgressPercentage, value, nameof(CurrentProgressPercentage));
			}
		}

		public string ImportPath
		{
			get => _importPath;
			set
			{
				// The path is only validated when it actually changes, so assigning the same
				// string again does not re-check the drive.
				if (SetProperty(ref _importPath, value, nameof(ImportPath)))
				{
					ExchangeSetExists = CheckEncOrSenc(value);
				}
			}
		}

		public string EtaDescription
		{
			get => _etaDescription;
			set => SetProperty(ref _etaDescription, value, nameof(EtaDescription));
		}

		public string LogFilePath
		{
			get => _logFilePath;
			set => SetProperty(ref _logFilePath, value, nameof(LogFilePath));
		}

		public bool ExchangeSetExists
		{
			get => _exchangeSetExists;
			set
			{
				// Makes bound buttons ask CanImport again, which returns this flag.
				if (SetProperty(ref _exchangeSetExists, value, nameof(ExchangeSetExists)))
				{
					ImportCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public bool IsProgressIndeterminate
		{
			get => _isProgressIndeterminate;
			set => SetProperty(ref _isProgressIndeterminate, value, nameof(IsProgressIndeterminate));
		}

		public string ProcessDescription
		{
			get => _processDescription;
			set => SetProperty(ref _processDescription, value, nameof(ProcessDescription));
		}

		public string ImportLocation
		{
			get => _importLocation;
			set => SetProperty(ref _importLocation, value, nameof(ImportLocation));
		}

		public bool CanClose
		{
			get => _canClose;
			set => SetProperty(ref _canClose, value, nameof(CanClose));
		}

		public DelegateCommand CancelCommand { get; set; }

		public DelegateCommand HideDialog { get; set; }

		public DelegateCommand BrowseFolderCommand { get; set; }

		public DelegateCommand NavigateToLogFilePath { get; set; }

		public DelegateCommand ImportCheckYes { get; set; }

		public DelegateCommand ImportCheckNo { get; set; }

		private ICatalogueSyncService UcsService => AppInfo.CatalogueSyncService;

		public void AutoDetectImport()
		{
			// Picks the first removable drive whose root passes validation. Each drive that fails
			// with an exception also sends a support report.
			var drive = GetRemovableDrives().FirstOrDefault(CheckEncOrSenc);
			if (!string.IsNullOrEmpty(drive))
			{
				ImportPath = drive;
				Import();
				return;
			}
			ImportCheckImportPath();
		}

		private void ImportCheckImportPath()
		{
			try
			{
				GoToState(InstallPhase.DriveNotFound);
			}
			catch (Exception ex)
			{
				AppInfo.SendSupport(ex, Properties.Resources.ChartCache_ImportDialog_XepUiError_Title, string.Empty, string.Empty);
			}
		}

		/// <summary>
		/// Does nothing while the session is busy or when the event carries false. If the dialog is
		/// showing DriveNotFound, detection runs again. Otherwise a hidden dialog opens the
		/// ImportCheck prompt when a valid drive is present; its Yes command runs AutoDetectImport
		/// and its No command hides the dialog.
		/// </summary>
		private void CheckAndImport(bool check)
		{
			if (AppInfo.CurrentSession.IsBusy)
				return;
			if (check)
			{
				if (CurrentDisplay == InstallPhase.DriveNotFound)
				{
					AutoDetectImport();
					return;
				}
				if (!Visible && !string.IsNullOrEmpty(GetRemovableDrives().FirstOrDefault(CheckEncOrSenc)))
				{
					GoToState(InstallPhase.ImportCheck);
				}
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Major Code Smell", "S3168:\"async\" methods should not return \"void\"", Justification = "Method is attached to UI event triggers and requires this signature.")]
		private async void Import()
		{
			// Created outside the try block so that the finally block can always close it.
			var logWriter = new ImportLogWriter(AppSettings.LogFilePath);
			LogFilePath = logWriter.FilePath;
			try
			{
				AppInfo.EventAggregator.GetEvent<ImportStatusEvent>().Publish(new ImportStatusPayload(ImportStatusPayload.ImportStatus.Started));
				_eventAggregator.GetEvent<ProcessingStateChangedEvent>().Publish(true);
				GoToState(InstallPhase.Processing);
				// Saves the path so the constructor can restore it as the default next time.
				AppSettings.ApiEndpoint = ImportPath;
				// A new token source is made for each import, and the cancel button is re-queried
				// so it becomes enabled.
				_cancellationTokenSource = new CancellationTokenSource();
				CancelCommand.RaiseCanExecuteChanged();
				var reader = new ImportReader(_importPath);
				if (reader.EntryCount > 0)
				{
					// An unsupported zip entry throws here, and the general catch below turns that
					// into the Failed phase.
					if (reader.Entries.Any(entry => entry.FileName.EndsWith(@".zip") && !entry.IsSupported))
					{
						throw new InvalidOperationException(@"Data source for chart cache rebuild opperation does not contain any cells.");
					}
				}

				var stopwatch = Stopwatch.StartNew();
				// Progress<T> captures the UI synchronization context it is created on, so this
				// callback runs on the UI thread even though the task reports from a worker.
				var progress = new Progress<ImportStage>(stage =>
				{
					ProcessDescription = TranslateImportBuildState(stage);
					ImportLocation = string.Format(Properties.Resources.ImportDialog_ImportLocation_Format, ImportPath);
					if (!stage.IsDeterminate)
					{
						IsProgressIndeterminate = true;
						return;
					}
					// For example, 50 of 200 gives 0.25.
					CurrentProgressPercentage = (double)stage.Completed / stage.Total;
					IsProgressIndeterminate = false;
					// The count of items left is passed as the total argument. The stopwatch is
					// passed by ref so that a restart at item 0 also affects later callbacks.
					var remaining = CheckTimeSpan(stage.Completed, stage.Total - stage.Completed, ref stopwatch);
					if (remaining.HasValue)
					{
						EtaDescription = BuildProcessRemainingTimeDescription(remaining.Value);
					}
				});

				var importTask = new ImportProgressTask(
					reader,
					UcsService.GetExistingCells(reader.DataSetVersion),
					UcsService.GetLicensedCells(reader.DataSetVersion),
					progress,
					_cancellationTokenSource.Token,
					logWriter,
					AppInfo.ChartStore);
				importTask.CompletedArgs = new ImportCompletedArgs();
				// Exceptions from Execute, including cancellation, are rethrown at this await and
				// handled by the catch blocks.
				await Task.Run(() => importTask.Execute());

				AppInfo.EventAggregator.GetEvent<ImportStatusEvent>().Publish(new ImportStatusPayload(ImportStatusPayload.ImportStatus.Completed));
				var report = new DocumentItem();
				report.Timestamp = DateTime.Now;
				report.Message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.ChartCacheLog_ImportCompletedFormat, reader.DataSetVersion, reader.ProducerName, reader.CellCount, _importPath);
				report.LogFile = logWriter.FilePath;
				AppInfo.StatusReports.Add(report, true);
				GoToState(InstallPhase.Completed);
			}
			catch (OperationCanceledException)
			{
				// Cancelled is not a closable phase, so CanClose stays false.
				AppInfo.EventAggregator.GetEvent<ImportStatusEvent>().Publish(new ImportStatusPayload(ImportStatusPayload.ImportStatus.Cancelled));
				GoToState(InstallPhase.Cancelled);
				logWriter.LogCancelled();
				var report = new DocumentItem();
				report.Timestamp = DateTime.Now;
				report.Message = Properties.Resources.ChartCacheLog_ImportCancelled;
				AppInfo.StatusReports.Add(report, true);
			}
			catch (Exception ex)
			{
				AppInfo.EventAggregator.GetEvent<ImportStatusEvent>().Publish(new ImportStatusPayload(ImportStatusPayload.ImportStatus.Failed));
				GoToState(InstallPhase.Failed);
				logWriter.LogError(ex);
				AppInfo.SendSupport(ex, Properties.Resources.ChartCache_ImportDialog_UnknownError_Title, string.Empty, string.Empty);
			}
			finally
			{
				// Runs on every outcome: it closes the log, refreshes the catalogue and clears the
				// processing flag that was raised at the start.
				logWriter.Close();
				await UcsService.RefreshCatalogueAsync(true);
				_eventAggregator.GetEvent<ProcessingStateChangedEvent>().Publish(false);
			}
		}

		private bool CanImport()
		{
			return ExchangeSetExists;
		}

		/// <summary>
		/// Every phase change resets the percentage, which also publishes 0, and shows the dialog.
		/// Only Completed and Failed allow closing.
		/// </summary>
		private void GoToState(InstallPhase state)
		{
			CurrentDisplay = state;
			CurrentProgressPercentage = 0.0;
			Visible = true;
			CanClose = state == InstallPhase.Completed || state == InstallPhase.Failed;
		}

		/// <summary>
		/// Turns a stage into its display text. Any stage kind not listed here throws.
		/// </summary>
		private string TranslateImportBuildState(ImportStage stage)
		{
			switch (stage.Kind)
			{
				case ImportStage.StageKind.Scanning:
					return string.Format(Properties.Resources.ImportDialog_Stage_Scanning_Format, stage.Total);
				case ImportStage.StageKind.Preparing:
					return Properties.Resources.ImportDialog_Stage_Preparing_Description;
				case ImportStage.StageKind.Indexing:
					return string.Format(Properties.Resources.ImportDialog_Stage_Indexing_Format, stage.Completed);
				case ImportStage.StageKind.Importing:
					if (stage.Completed == 0)
					{
						return Properties.Resources.ImportDialog_Stage_ImportStarting_Description;
					}
					return string.Format(Properties.Resources.ImportDialog_Stage_Importing_Format, stage.Completed);
				default:
					throw new InvalidEnumArgumentException(nameof(stage), (int)stage.Kind, typeof(PageProgress.BuildState));
			}
		}

		/// <summary>
		/// An exception during validation is reported to support and treated as an invalid path.
		/// </summary>
		private bool CheckEncOrSenc(string path)
		{
			try
			{
				return ScanProgressReporter.IsExchangeSetPath(path);
			}
			catch (Exception ex)
			{
				AppInfo.SendSupport(ex, string.Format(Properties.Resources.ChartCache_ImportDialog_InvalidSource_TitleFormat, path), Properties.Resources.ChartCache_ImportDialog_InvalidSource_Description, string.Format("Source data folder ({0}) does not appear to be valid Electronic Navigational Chart data.", path));
				return false;
			}
		}

		/// <summary>
		/// Cancellation is requested only once, because later calls see IsCancellationRequested and
		/// do nothing. Nothing happens before the first import creates a source.
		/// </summary>
		private void Cancel()
		{
			if (_cancellationTokenSource == null)
			{
				return;
			}
			var token = _cancellationTokenSource.Token;
			if (token.CanBeCanceled)
			{
				token = _cancellationTokenSource.Token;
				if (!token.IsCancellationRequested)
				{
					_cancellationTokenSource.Cancel();
					CancelCommand.RaiseCanExecuteChanged();
				}
			}
		}

		/// <summary>
		/// False before any import has started and after cancellation has been requested.
		/// </summary>
		private bool CanCancel()
		{
			if (_cancellationTokenSource == null)
			{
				return false;
			}
			var token = _cancellationTokenSource.Token;
			if (token.CanBeCanceled)
			{
				token = _cancellationTokenSource.Token;
				return !token.IsCancellationRequested;
			}
			return false;
		}

		/// <summary>
		/// Hides the dialog and tells listeners that processing has ended.
		/// </summary>
		private void ShowMainWindows()
		{
			Visible = false;
			_eventAggregator.GetEvent<ProcessingStateChangedEvent>().Publish(false);
		}

		/// <summary>
		/// Opens the log with the shell's default program for its file type, and does nothing if
		/// the file is missing.
		/// </summary>
		private void NavigateToLogFilePathMethod()
		{
			if (File.Exists(LogFilePath))
			{
				Process.Start(new ProcessStartInfo(LogFilePath) { UseShellExecute = true });
			}
		}

		/// <summary>
		/// The browser starts at the current path. Dismissing it leaves ImportPath unchanged.
		/// </summary>
		private void OpenImportFile()
		{
			var folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.Description = Properties.Resources.ImportDialog_Import_Description;
			folderBrowserDialog.ShowNewFolderButton = true;
			if (!string.IsNullOrEmpty(ImportPath))
			{
				folderBrowserDialog.SelectedPath = ImportPath;
			}

			if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				ImportPath = folderBrowserDialog.SelectedPath;
			}
		}

		/// <summary>
		/// At item 0 the stopwatch restarts and Zero is returned, which the description method
		/// turns into empty text. Only every 40th item produces an estimate; null means the
		/// previous ETA text stays in place.
		/// </summary>
		private TimeSpan? CheckTimeSpan(int current, int total, ref Stopwatch stopwatch)
		{
			const int skip = 40;
			if (current == 0)
			{
				stopwatch = Stopwatch.StartNew();
				return TimeSpan.Zero;
			}

			if (current % skip == 0)
			{
				// Remaining time = ms per item × items left. E.g. 8000 ms
				// after 40 items with 160 left: 8000 / 40 = 200, × 160 = 32000 ms.
				return TimeSpan.FromMilliseconds((double)stopwatch.ElapsedMilliseconds / current * total);
			}

			return null;
		}

		/// <summary>
		/// Above 60 seconds the text is in minutes, using Math.Round's default rounding to even.
		/// For example, 150 s becomes 2.5 and rounds to 2, and 90 s becomes 1.5 and rounds to 2. A
		/// value of 0.4 s rounds to 0 and gives the "less than one second" text.
		/// </summary>
		private string BuildProcessRemainingTimeDescription(TimeSpan remaining)
		{
			if (remaining == TimeSpan.Zero)
			{
				return string.Empty;
			}

			double totalSeconds = remaining.TotalSeconds;
			if (totalSeconds > 60)
			{
				return string.Format(CultureInfo.CurrentCulture, Properties.Resources.ImportDialog_Process_Remaining_Minutes_Description, Math.Round(totalSeconds / 60));
			}

			var sec = (int)Math.Round(totalSeconds);
			if (sec < 1)
			{
				return Properties.Resources.ImportDialog_Process_Remaining_LessThanOneSecond_Description;
			}
			if (sec == 1)
			{
				return Properties.Resources.ImportDialog_Process_Remaining_SingularSeconds_Description;
			}
			return string.Format(CultureInfo.CurrentCulture, Properties.Resources.ImportDialog_Process_Remaining_PluralSeconds_Description, sec);
		}

		private IEnumerable<string> GetRemovableDrives()
		{
			// The query is lazy, so drives are read again each time it is enumerated. It yields
			// root paths, not labels.
			return DriveInfo.GetDrives().Where(drive => drive.DriveType == DriveType.Removable).Select(drive => drive.RootDirectory.FullName);
		}

		/// <summary>
		/// Runs on the UI thread because the subscription uses ThreadOption.UIThread.
		/// </summary>
		private void OnDrivesChanged(bool check)
		{
			CheckAndImport(check);
		}
	}
}
