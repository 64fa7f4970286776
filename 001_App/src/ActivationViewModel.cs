/*
 * Backs an activation panel: the activate command is enabled only for a SkyWaveNumber that passes
 * a format check. Running it shows progress through LoadingText and Busy, downloads content from
 * the activation server URL and then asks AppInfo.Current to activate with the entered number. Any
 * failure in either step is shown through Error and logged. Activated starts from
 * AppInfo.Current.IsActivated and turns true once activation succeeds.
 */
using Microsoft.Practices.Prism.Mvvm;
using System;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel;
using Catenc.Properties;
using System.Windows;
using System.Net.Http;
using System.Threading.Tasks;


namespace App
{
    public sealed class ActivationViewModel : BindableBase
    {
        private bool isShown;

        /// <summary>Whether the activation panel is shown.</summary>
        public bool IsShown
        {
            get { return isShown; }
            set { SetProperty(ref isShown, value); }
        }

        /// <summary>LoadingText, under the name the main window uses.</summary>
        public string Message
        {
            get { return LoadingText; }
            set { LoadingText = value; }
        }

        static string Token;
        private string skyWaveNumber;
        private string error;
        private bool hasError;
        private bool busy;
        private bool activated;
        private string loadingText;
        /// <summary>
        /// One client, built with a handler that sends default credentials, is reused by every
        /// activation attempt.
        /// </summary>
        private readonly HttpClient client;
        private DelegateCommand m_ActivateCommand;

        public ActivationViewModel()
        {
            var httpHandler = new HttpClientHandler();
            httpHandler.UseDefaultCredentials = true;
            client = new HttpClient(httpHandler);
            // The command must exist before SkyWaveNumber is first set, because that setter calls
            // RaiseCanExecuteChanged on it.
            ActivateCommand = new DelegateCommand(ActivateMedia, CanActivateMedia);
            Activated = AppInfo.Current.IsActivated;

            // The designer gets sample error text and an activated state, so both are visible at
            // design time.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                Error = "Design-time error text";
                Activated = true;
            }
        }

        /// <summary>
        /// This is async void because it is the command's execute delegate, so nothing awaits it.
        /// Exceptions are caught here. The download must finish before activation is sent, and a
        /// failed download skips activation.
        /// </summary>
        private async void ActivateMedia()
        {
            try
            {
                Busy = true;
                LoadingText = Resources.RequestSending;
                await ContentDownloader.DownloadContentAsync(client, Resources.ActivationServerUrl);
                LoadingText = Resources.ActivationSending;
                await SendActivationAsync();
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                AppInfo.LogError(ex, "", "");
            }
            finally
            {
                // Busy is cleared after both success and failure, which ends the progress display.
                Busy = false;
            }
        }

        private async Task SendActivationAsync()
        {
            await AppInfo.Current.ActivateAsync(SkyWaveNumber);
            Activated = true;
        }

        /// <summary>
        /// The number must be exactly 16 characters and start with "1234". For example, a
        /// 16-character value starting "1234" enables the command, while a 15-character value with
        /// the same start, or null, disables it.
        /// </summary>
        private bool CanActivateMedia()
        {
            if (!String.IsNullOrEmpty(SkyWaveNumber))
            {
                if (SkyWaveNumber.Length == 16)
                {
                    return SkyWaveNumber.Substring(0, 4).Equals("1234", StringComparison.InvariantCultureIgnoreCase);
                }
            }

            return false;
        }



        public string SkyWaveNumber
        {
            get { return skyWaveNumber; }
            set
            {
                // An unchanged value raises no property change and does not re-query the command.
                if (skyWaveNumber != value)
                {
                    SetProperty(ref skyWaveNumber, value);
                    ActivateCommand.RaiseCanExecuteChanged();
                }
            }
        }
        public string Error
        {
            get { return error; }
            set
            {
                if (error != value)
                {
                    bool oldHasError = SetProperty(ref error, value);
                    // HasError becomes true on any change of Error, including a change to null.
                    HasError = true;
                }
            }
        }
        public bool HasError
        {
            get { return hasError; }
            set { bool hasErr = SetProperty(ref hasError, value); }
        }
        public bool Busy
        {
            get { return busy; }
            set { bool changed = SetProperty(ref busy, value); }
        }
        public bool Activated
        {
            get { return activated; }
            set { bool act = SetProperty(ref activated, value); }
        }
        public string LoadingText
        {
            get { return loadingText; }
            set { bool x = SetProperty(ref loadingText, value); }
        }
        public DelegateCommand ActivateCommand
        {
            get { return m_ActivateCommand; }
            private set { m_ActivateCommand = value; }
        }
    }
}
