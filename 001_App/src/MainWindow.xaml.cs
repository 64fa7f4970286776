/*
 * Builds the application's main window, connects its controls to view models, and turns Prism
 * aggregator events into on-screen updates. The importing constructor must run first: it applies
 * the theme, builds the XAML tree, assigns each DataContext and subscribes the handlers, and any
 * failure there ends the process. Once the native handle exists, a window hook adds About and Test
 * entries to the system menu and handles their commands. The hook also turns maximize and restore
 * into ChartSelectionEvent. Later handlers close open popups on chart clicks and switch the Test
 * entry with the spinner state.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

using log4net;

using Microsoft.Practices.Prism.PubSubEvents;

namespace App {
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	[Export]
	public sealed partial class MainWindow2 : Window {
		#region Data
		/// <summary>
		/// Command ids for the added system menu entries; WndProc compares the WM_SYSCOMMAND wParam
		/// against these same values.
		/// </summary>
		private static int AboutId = 0;
		private static int TestId = 1;

		/// <summary>
		/// The handlers are kept in fields because Prism's Subscribe without
		/// keepSubscriberReferenceAlive holds delegates weakly, and a lambda's closure would
		/// otherwise be collected and stop receiving events.
		/// </summary>
		private Action<StatusMessage> _settingsChangedHandler;
		private Action<double> _progressHandler;
		private Action<string> _pageLoadedHandler;
		private Action<App.Services.PaysReceivedEventArgs> _paysReceivedHandler;
		private Action<bool> _chartHoldingsHandler;
		private SystemMenuHelper _systemMenu;
		#endregion

		#region Constructor
		/// <summary>
		/// Everything is inside one try block, so a null aggregator, an unparsable
		/// ApplicationVersion setting or any other setup error goes to ShowException, which exits
		/// the process.
		/// </summary>
		[ImportingConstructor]
		public MainWindow2( IEventAggregator eventAggregator ){
			try {
				if (eventAggregator == null)
					throw new ArgumentNullException("eventAggregator");
				// The theme is set before InitializeComponent so that controls built from the XAML
				// pick it up.
				Telerik.Windows.Controls.StyleManager.SetTheme( this, ThemeResources.Theme );
				InitializeComponent();
				Version version = new Version(Properties.Modified.Default.ApplicationVersion);
				Title = string.Format("{0} - {1}",
					Resources["ApplicationTitle"],
					version);
				Icon = ThemeResources.Icon;
				UcsServiceClient.CacheFolder = AppState.CacheFolder;

				DataContext = new LoadingViewModel( eventAggregator );

				StatusViewModel statusViewModel = new StatusViewModel( eventAggregator );
				SettingsHolder.DataContext = statusViewModel;
				ReadyIndicator.DataContext = new ActivationViewModel();
				MainViewModel mainViewModel = new MainViewModel();
				mainViewModel.Initialize();
				ChartModelHolder.DataContext = mainViewModel;
				AsyncRefreshViewModel.Current = new AsyncRefreshViewModel( eventAggregator );
				SelectedItem.DataContext = AsyncRefreshViewModel.Current;
				ImportViewModel.Current = new ImportViewModel( eventAggregator );
				ThemeSelection.DataContext = ImportViewModel.Current;
				UpdateViewModel.Current = new UpdateViewModel( eventAggregator );
				ResetTrigger.DataContext = UpdateViewModel.Current;
				LogViewModel.Current = new LogViewModel();
				ProgressBar.ViewModel = LogViewModel.Current;
				ChartLegend.DataContext = new MainViewModel3();
				// NavigationViewModel takes parts of ChartSurface, which exist only after
				// InitializeComponent; ChartSurface is then initialized with it before the first
				// Refresh.
				NavigationViewModel.Current = new NavigationViewModel( eventAggregator, ChartSurface.chart, ChartSurface.plotCanvas );
				ChartSurface.Initialize( NavigationViewModel.Current, StatusText, eventAggregator );
				ChartSurface.Refresh();

				// SettingsChangedEvent and RefreshEvent both carry a StatusMessage, so this one
				// handler copies the message into the status view and makes it visible.
				_settingsChangedHandler = message => {
					statusViewModel.Text = message.Text;
					statusViewModel.Title = message.Title;
					statusViewModel.Severity = message.Severity;
					statusViewModel.IsVisible = true;
				};
				eventAggregator.GetEvent<SettingsChangedEvent>().Subscribe( _settingsChangedHandler, ThreadOption.UIThread );
				eventAggregator.GetEvent<RefreshEvent>().Subscribe( _settingsChangedHandler, ThreadOption.UIThread );
				// A new own-ship position from the fleet-tracking feed redraws the chart.
				_paysReceivedHandler = pays => eventAggregator.GetEvent<RedrawRequestEvent>().Publish( new RedrawRequestMessage() );
				eventAggregator.GetEvent<App.Services.PaysReceivedEvent>().Subscribe( _paysReceivedHandler, ThreadOption.UIThread );
				_progressHandler = new Action<double>( onProgressChanged );
				eventAggregator.GetEvent<ProgressChangedEvent>().Subscribe( _progressHandler, ThreadOption.UIThread );
				_pageLoadedHandler += onPageLoaded;
				AppInfo.EventAggregator.GetEvent<PageLoadedEvent>().Subscribe( _pageLoadedHandler, ThreadOption.UIThread );

				// The update check is not awaited, so the constructor goes on without waiting for
				// it to finish.
				_ = AppInfo.Updater.CheckForUpdatesAsync( true );
				AppInfo.UsageReporter.Start();

				// When the chart display view model raises CloseRequested, the user is asked
				// whether to reset activation.
				ChartDisplay.ViewModel.CloseRequested += OnResetActivationRequested;
				// The button bar's holdings button opens the holdings page, as the About view's link does.
				_chartHoldingsHandler = clicked => ChartDisplay.ViewModel.OpenHoldingsPage();
				eventAggregator.GetEvent<ChartHoldingsClicked>().Subscribe( _chartHoldingsHandler, ThreadOption.UIThread );
				eventAggregator.GetEvent<SpinnerEvent>().Subscribe( new Action<SpinnerMessage>( onSpinnerChanged ), ThreadOption.UIThread );
			}
			catch( Exception ex ){
				ShowException( ex );
			}
		}
		#endregion

		#region MyRegion
		/// <summary>
		/// The hook can be added only here, because the native window handle does not exist until
		/// the source is initialized.
		/// </summary>
		protected override void OnSourceInitialized( EventArgs e ){
			base.OnSourceInitialized( e );
			HwndSource source = PresentationSource.FromVisual( this ) as HwndSource;
			if( source != null ) {
				source.AddHook( WndProc );
			}
            InitSystemMenu( source );
        }

        /// <summary>
        /// New entries go above the last two menu items; for a menu of 7 items the position is 5,
        /// while a menu of 2 or fewer keeps the count and appends. All three inserts use the same
        /// position, so their final order depends on how the helper places each one relative to the
        /// last.
        /// </summary>
        private void InitSystemMenu( HwndSource source ) {
            _systemMenu = new SystemMenuHelper( source.Handle );
            if( _systemMenu.HasSystemMenu ) {
                int position = _systemMenu.MenuItemCount;
                if( position > 2 ) {
                    position -= 2;
                }
                bool ok = _systemMenu.InsertMenuItem( position, AboutId, Properties.Resources.MenuAbout );
                _systemMenu.InsertMenuItem( position, TestId, Properties.Resources.MenuTest );
                bool separatorAdded = _systemMenu.AddSeparator( position );
                // The Test entry starts enabled; after that, onSpinnerChanged controls it.
                SetTestEnabled( true );
            }
        }

        /// <summary>
        /// The hook always returns zero and never sets handled, so WPF still processes every
        /// message, including the system commands it reacts to.
        /// </summary>
        private IntPtr WndProc( IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled )
        {
            // Only maximize and restore publish ChartSelectionEvent; a minimize or any other
            // WM_SIZE reason publishes nothing.
            if( msg == NativeMethods.WM_SIZE ){
                if( wParam.ToInt32() == NativeMethods.SIZE_MAXIMIZED ){
                    AppInfo.EventAggregator.GetEvent<ChartSelectionEvent>().Publish( true );
                }
                else if( wParam.ToInt32() == NativeMethods.SIZE_RESTORED ){
                    AppInfo.EventAggregator.GetEvent<ChartSelectionEvent>().Publish( false );
                }
            }
            if( msg == NativeMethods.WM_SYSCOMMAND ) {
                int command = wParam.ToInt32();
                if( command == AboutId ) {
                    ShowAboutDialog();
                }
                else if( command == TestId ) {
                    ShowTestWindow();
                }
            }
            return IntPtr.Zero;
		}
        #endregion

        #region Methods
        #region Methods Efficiency
        /// <summary>
        /// Only a Yes answer clears the stored permit and license key and resets every entry in
        /// permits.xml under the export folder. It then shows the activation view again, and a No
        /// answer changes nothing.
        /// </summary>
        private void OnResetActivationRequested() {
            if( MessageBox.Show( Properties.Resources.ResetActivationText, Properties.Resources.ResetActivationCaption, MessageBoxButton.YesNo, MessageBoxImage.Question ) == MessageBoxResult.Yes ) {
                AppState.UserPermit = string.Empty;
                AppState.LicenseKey = string.Empty;
                new PermitStore( Path.Combine( AppSettings.ExportFolder, "permits.xml" ), true ).Reset( EntryKind.All );
                ActivationViewModel activation = ReadyIndicator.DataContext as ActivationViewModel;
                if( activation != null ) {
                    activation.IsShown = true;
                }
            }
        }

        private void ShowAboutDialog() {
            ChartDisplay.ViewModel.RefreshAboutInfo();
            ChartDisplay.ViewModel.IsOpen = true;
        }

        /// <summary>
        /// The test window is modal and owned by this window, so the main window stays blocked
        /// until it closes.
        /// </summary>
        private void ShowTestWindow() {
            MainWindow window = new MainWindow();
            window.Owner = this;
            bool? result = window.ShowDialog();
        }

        /// <summary>
        /// A null exception is ignored; otherwise the message is shown and logged, and the process
        /// exits with code 1 whichever button the user pressed.
        /// </summary>
        private static void ShowException( Exception e ){
			if( e != null ) {
				StringBuilder sb = new StringBuilder();
				sb.Append( "Exception: " );
				sb.Append(e.ToString());
				MessageBoxResult msgResult = MessageBox.Show( sb.ToString(), "Exception", MessageBoxButton.OKCancel, MessageBoxImage.Hand );
				LogManager.GetLogger( typeof( MainWindow2 ) ).Error( new UpgradeMessageEventArgs( e, String.Empty, "" ) );
				Environment.Exit( 1 );
			}
        }
        #endregion

        #region Methods Release
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e) {
            ChartSurface.Refresh();
        }
        private void ChartDisplay_MouseDown(object sender, MouseButtonEventArgs e) {
			DoSelect();
        }
        private void ChartDisplay_TouchDown(object sender, TouchEventArgs e) {
            DoSelect();
        }
        /// <summary>
        /// A click or touch on the chart closes the refresh and import popups and collapses the
        /// legend. Each DataContext is checked with as, so a control bound to something else is
        /// skipped.
        /// </summary>
        private void DoSelect() {
            AsyncRefreshViewModel refresh = SelectedItem.DataContext as AsyncRefreshViewModel;
            if (refresh != null) {
                if (refresh.IsOpen) {
                    refresh.IsOpen = false;
                }
            }
            ImportViewModel import = ThemeSelection.DataContext as ImportViewModel;
            if (import != null) {
                if (import.IsOpen) {
                    import.IsOpen = false;
                }
            }
            MainViewModel3 legend = ChartLegend.DataContext as MainViewModel3;
            if (legend != null) {
                legend.IsExpanded = false;
            }
        }
        /// <summary>
        /// The progress value from ProgressChangedEvent is passed unchanged to the taskbar
        /// indicator.
        /// </summary>
        private void onProgressChanged(double progress) {
			TaskbarInfo.ProgressValue = progress;
		}

        /// <summary>
        /// The Test menu entry is enabled only while the spinner state is Stopped and is disabled
        /// for any other state.
        /// </summary>
        private void onSpinnerChanged( SpinnerMessage message ) {
            SetTestEnabled( message.State == SpinnerMessage.SpinnerState.Stopped );
        }

        private void SetTestEnabled( bool enabled ) {
            bool ok = _systemMenu.SetMenuItemEnabled( TestId, enabled );
        }

        /// <summary>
        /// A loaded page makes the activation view visible with the message from the page as its
        /// text.
        /// </summary>
        private void onPageLoaded( string message) {
            ActivationViewModel activation = ReadyIndicator.DataContext as ActivationViewModel;
            if( activation != null ) {
                activation.IsShown = true;
                activation.Message = message;
            }
		}
		#endregion
		#endregion
    }
}
