/*
 * Runs a single-instance WPF application and handles its startup, window placement and shutdown.
 * Main creates App2 and runs it, which calls OnStartup. There a named mutex decides whether this
 * process starts or hands focus to an already running one and exits. The first instance runs the
 * bootstrapper, restores the saved window bounds from AppSettings, hooks the main window's Closing
 * and Closed events and passes any command-line argument to the process view model. Bounds are
 * written back to AppSettings each time the app is deactivated. Exceptions from bootstrapping, or
 * left unhandled in the AppDomain, are logged and shown, then end the process with exit code 1.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using log4net;
using Microsoft.Practices.Prism.Logging;

namespace App
{
    public sealed class App2 : Application
    {

        /// <summary>
        /// Kept in a field so the named mutex stays referenced while the application runs.
        /// </summary>
        private Mutex mutex = null;

        /// <summary>
        /// Win32 call used to bring the already running instance's main window to the front.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool turnOn);

        #region Public static props

        [Import]
        public static AsyncRefreshViewModel TheProcessViewModel { get; set; }

        public static ImportViewModel ExchangeSetImportViewModel { get; set; }

        public static NavigationViewModel ChartViewModel { get; set; }

        public static UpdateViewModel UpdateViewModel { get; set; }

        public static LogViewModel MessagePaneViewModel { get; set; }

        #endregion

        protected override void OnStartup(StartupEventArgs e)
        {
            // Sets the process-wide security protocol to the OR of three raw SecurityProtocolType
            // flag values, before any web requests are made.
            ServicePointManager.SecurityProtocol = (SecurityProtocolType)(192 | 768 | 3072);

            // Raises the number of concurrent connections ServicePointManager allows per host to
            // 1000.
            ServicePointManager.DefaultConnectionLimit = 1000;

            base.OnStartup(e);

            // Relative paths used later resolve against the executable's folder, not the folder
            // the process was launched from.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

            // Create a mutex with a unique name and ensures that we're the only instance running
            bool createdNew = false;
            // createdNew is true only when this call created the mutex, and because initial
            // ownership is requested, the first instance holds it.
            mutex = new Mutex(true, AppDirectories.ApplicationName, out createdNew);
            if (!createdNew)
            {
                // Mutex is open, so we can just bring the running app forward
                Process currentProcess = Process.GetCurrentProcess();
                // Looks for another process with the same name; SingleOrDefault gives null when
                // there is none, which leads to the message box branch.
                var runningProcess = (from process in Process.GetProcessesByName(currentProcess.ProcessName)
                                      where process.Id != currentProcess.Id
                                      select process).SingleOrDefault();
                if (runningProcess != null)
                {
                    SwitchToThisWindow(runningProcess.MainWindowHandle, true);
                }
                else
                {
                    MessageBoxResult result = MessageBox.Show("Ves instalovano");
                }
                // The second instance exits in both branches without running the bootstrapper.
                Shutdown();
            }
            else
            {
                // Started up first time, so load up the app as normal
                InitializeApplication();

                var version = Assembly.GetExecutingAssembly().GetName().Version;

                AppLogger.DefaultCategory.Log("application started: " + version, Category.Debug, Priority.Low);

                // From here the app exits only on an explicit Shutdown (made when the main
                // window closes), not when its other windows close.
                this.ShutdownMode = ShutdownMode.OnExplicitShutdown;

                // Reads MainWindow, so it must already be set when this runs; it is called after
                // InitializeApplication.
                SetMainWindow();

                this.MainWindow.Closing += MainWindow_Closing;
                // The shutdown mode is explicit, so closing the main window ends the process here.
                this.MainWindow.Closed += (sender, args) => Shutdown();

                // A folder given on the command line is assembled once (the one-shot automation).
                if (e.Args.Length > 0)
                    TheProcessViewModel.AssembleChartUiV2Cache(e.Args[0]);
            }
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both static view models are dereferenced here, so they must be assigned before the
            // window can be closed.
            if ((TheProcessViewModel.IsExchangeSetImportRunning() || UpdateViewModel.UpdateIsRunning()))
            {
                if (MessageBox.Show("U toku je Update ili Import Paketa dozvola!\nSigurno ?", "Prekid rada", MessageBoxButton.OKCancel,
                    MessageBoxImage.Question) != MessageBoxResult.OK)
                {
                    // Cancelling keeps the window open, so Closed and the Shutdown it triggers do
                    // not run.
                    e.Cancel = true;
                }
            }
            // Logged even when the close was cancelled.
            AppLogger.DefaultCategory.Log("MainWindow_Closing", Category.Debug, Priority.Low);
        }

        private void SetMainWindow()
        {
            WindowState state = (AppSettings.IsMainWindowMaximized ? WindowState.Maximized : WindowState.Normal);

            // Restore the position and size
            this.MainWindow.WindowState = state;
            this.MainWindow.Width = AppSettings.MainWindowWidth;
            this.MainWindow.Height = AppSettings.MainWindowHeight;
            this.MainWindow.Left = AppSettings.MainWindowLeft;
            this.MainWindow.Top = AppSettings.MainWindowTop;
        }

        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
            // Saves nothing when no main window has been assigned.
            if (MainWindow != null)
            {
                // Save the WindowState
                AppSettings.IsMainWindowMaximized = MainWindow.WindowState == WindowState.Maximized;

                // Save the bounds
                AppSettings.MainWindowWidth = MainWindow.Width;
                AppSettings.MainWindowHeight = MainWindow.Height;
                AppSettings.MainWindowLeft = MainWindow.Left;
                AppSettings.MainWindowTop = MainWindow.Top;
            }
        }

        private static void InitializeApplication()
        {
            // Registered before the bootstrapper runs, so exceptions that escape on other threads
            // also reach HandleException.
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;
            try
            {
                new Bootstrapper().Run();
            }
            catch (System.Exception ex)
            {
                // A bootstrapper failure ends the process through HandleException instead of
                // letting startup continue.
                HandleException(ex);
            }

        }

        #region Exception management

        private static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may not be an Exception; the as-cast then gives null and
            // HandleException returns without doing anything.
            HandleException(e.ExceptionObject as System.Exception);
        }

        private static void HandleException(System.Exception flatException)
        {
            if (flatException == null)
                return;

            LogManager.GetLogger(Type.GetTypeFromHandle(AppTypeHandle.Get())).Error(Lanbezo.Extensions.ToLogString(flatException, "AppDomainUnhandledException: ", ""));

            StringBuilder sb = new StringBuilder();
            sb.Append("Aplikacija ce biti zatvorena" + "\n\n");
            sb.Append(flatException);
            // For a ReflectionTypeLoadException, each loader exception's text is appended in
            // order, with no separator between them.
            ReflectionTypeLoadException typeLoadException = flatException as ReflectionTypeLoadException;
            if (typeLoadException != null)
            {
                sb.AppendLine();

                Exception[] loaderExceptions = typeLoadException.LoaderExceptions;

                for (int i = 0; i < loaderExceptions.Length; i++)
                {
                    Exception exc = loaderExceptions[i];
                    sb.Append(exc.ToString());
                }
            }
            MessageBoxResult result = MessageBox.Show(sb.ToString(), "IZUZETAK", MessageBoxButton.YesNo, MessageBoxImage.Error);
            // Runs whichever button was chosen, ending the process with exit code 1.
            Environment.Exit(1);
        }

        #endregion

        /// <summary>
        /// WPF requires its UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var application = new App2();
            // Starts the dispatcher loop, which raises OnStartup and returns once the application
            // shuts down.
            application.Run();
        }
    }
}
