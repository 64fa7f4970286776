using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.Prism.Logging;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Net.Http.Formatting;
using FleetTracking.Web.APIData;
using AutoUpdater;

namespace App.Services
{
    /// <summary>
    /// Service for update checks, user messages and the user's QR code.
    /// </summary>
    [Export(typeof(SyncServiceBase))]
    public sealed class UpdateService : SyncServiceBase
    {
        private readonly IEventAggregator _eventAggregator = null;
        private readonly HttpClient _httpClient;
        private ServiceClient _serviceClient;

        #region Read-Only Properties

        public bool HasUser => !string.IsNullOrEmpty(SessionState.QrCodeUserString);

        public string ServiceUrl => AppSettings.PrimaryEndpoint;

        #endregion Read-Only Properties
        #region Public Methods

        /// <summary>
        /// Get the update request for the given password, creating a new one when the password changed.
        /// </summary>
        /// <param name="pws">String.</param>
        /// <returns>IUpdateRequest.</returns>
        public IUpdateRequest GetUpdateRequest(string pws)
        {
            var _token = _serviceClient?.Token;

            // A new client is created only when the password differs from the cached token; the
            // same password reuses the existing client. A null password with no client yet matches
            // the null token and returns null.
            if (_token != pws)
            {
                _serviceClient = new ServiceClient(AppSettings.PrimaryEndpoint, "0", pws);
            }

            return _serviceClient;
        }
        #endregion Public Methods

        #region Constructor

        /// <summary>
        /// Create the service for communication with the server.
        /// </summary>
        [ImportingConstructor]
        public UpdateService(IEventAggregator poEventAggregator)
        {
            // The base address is read from the settings once, at construction; later changes to
            // PrimaryEndpoint are not picked up by this client.
            _httpClient = new HttpClient();
            _httpClient.BaseAddress = new Uri(ServiceUrl);
            if (poEventAggregator == null)
                throw new ArgumentNullException(nameof(poEventAggregator));

            _eventAggregator = poEventAggregator;
        }
        #endregion Constructor

        /// <summary>
        /// Get the available update.
        /// </summary>
        /// <returns>UpdateInfo.</returns>
        public async Task<UpdateInfo> CheckForUpdateAsync(Version poCurrentVersion)
        {
            string actionPath = string.Format(CultureInfo.InvariantCulture, "Active/APK/GetAvailableUpdate?VersionToTest={0}", poCurrentVersion.ToString(3));
            using (HttpResponseMessage response = await _httpClient.GetAsync(actionPath))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpStatusException(response.StatusCode, response.ReasonPhrase);
                }
                AvailableUpdate availableUpdate = await response.Content.ReadAsAsync<AvailableUpdate>();

                if (availableUpdate != null)
                {
                    UpdateInfo descriptor = new UpdateInfo();
                    descriptor.Link = availableUpdate.UpdateURL;
                    descriptor.ApkPath = availableUpdate.ApkPath;
                    descriptor.ApkFileName = availableUpdate.FileName;
                    descriptor.FileSize = availableUpdate.FileSizeKb;
                    descriptor.Description = availableUpdate.Description;
                    descriptor.Version = availableUpdate.ToVersionNumber;
                    descriptor.Md5 = availableUpdate.Md5;
                    return descriptor;
                }

                // Without an update in the response, the shared one from EmptyUpdateInfo is
                // returned instead of a new descriptor.
                return EmptyUpdateInfo.Shared;
            }
        }

        /// <summary>
        /// Retrieve the new user messages and store them in order.
        /// </summary>
        public async Task LoadMessagesAsync()
        {
            // The stored message Id from the last load goes into the path, so the server returns
            // only newer messages.
            string actionPath = string.Format(CultureInfo.InvariantCulture, "Active/APK/GetMessages/{0}", AppSettings.LastMessageId);
            using (HttpResponseMessage response = await _httpClient.GetAsync(actionPath))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpStatusException(response.StatusCode, response.ReasonPhrase);
                }
                List<UserMessage> serverMessages = await response.Content.ReadAsAsync<List<UserMessage>>();

                // Map in local message objects
                List<NewsItem> messageItems = serverMessages.Select(ToMessageItem).ToList();

                // sort
                if (messageItems.Count > 0)
                {
                    // Sorting by Id makes the last element the highest Id, which the next line
                    // stores as the cursor for the following call.
                    messageItems.Sort((x, y) => x.Id.CompareTo(y.Id));
                    // The highest received Id is stored in LastMessageId and sent on the next
                    // request, so each call asks only for messages after it. Example: Ids 7, 3, 9
                    // are sorted to 3, 7, 9 and 9 is stored.
                    AppSettings.LastMessageId = messageItems[messageItems.Count - 1].Id;
                    foreach (NewsItem message in messageItems)
                    {
                        Shell.Messages.Add(message, false);
                    }
                }
            }
        }

        private NewsItem ToMessageItem(UserMessage userMessage)
        {
            NewsItem message = new NewsItem();
            message.Id = userMessage.UserMessageID;
            message.Date = userMessage.Date;
            message.Title = userMessage.Title;
            message.Text = userMessage.Text;
            return message;
        }

        /// <summary>
        /// Retrieve the QR code for the user and set the user as current.
        /// </summary>
        /// <param name="pIccId">SIM card id of the user.</param>
        public async Task SubscribeAsync(string pIccId)
        {
            await FetchDetailsAsync(pIccId);
            // The user is set only after the fetch completes; if FetchDetailsAsync throws, the
            // current user and the event stay unchanged.
            SessionState.QrCodeUserString = pIccId;
            _eventAggregator.GetEvent<UserChangedEvent>().Publish(true);
        }

        /// <summary>
        /// Retrieve the QR code again for the current user.
        /// </summary>
        public async Task ReloadDetailsAsync()
        {
            // This reuses the current user without publishing UserChangedEvent; with no user the
            // empty id is sent.
            await FetchDetailsAsync(SessionState.QrCodeUserString);
        }

        public void Reset()
        {
            // Clearing the id makes HasUser false; subscribers are then told through the event
            // with false.
            SessionState.QrCodeUserString = "";
            SessionState.QrCodeUserBitmap = "";
            _eventAggregator.GetEvent<UserChangedEvent>().Publish(false);
        }

        /// <summary>
        /// Retrieve the QR code for the user.
        /// </summary>
        /// <param name="pIccId">SIM card id of the user.</param>
        private async Task FetchDetailsAsync(string pIccId)
        {
            // The SIM id is encoded for use as a path segment, with the second argument passed to
            // UrlHelper.Encode.
            string actionPath = string.Format(CultureInfo.InvariantCulture, "GetQrCode/{0}", UrlHelper.Encode(pIccId, "/"));
            using (HttpResponseMessage response = await _httpClient.GetAsync(actionPath))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpStatusException(response.StatusCode, response.ReasonPhrase);
                }
                else
                {
                    XElement bitmapElement = (await response.Content.ReadAsAsync<XElement>()).Element("qrCodeBitmap");
                    if (bitmapElement != null)
                    {
                        SessionState.QrCodeUserBitmap = bitmapElement.Value;
                    }
                }
            }

            // The bitmap is not cleared before the fetch, so when the response has no qrCodeBitmap
            // element the previous user's bitmap stays and the info entry is logged.
            if (string.IsNullOrEmpty(SessionState.QrCodeUserBitmap))
            {
                Shell.Logger.Log(string.Format("QR code missing for {0}", pIccId), Category.Warn, Priority.Medium);
            }
            else
            {
                Shell.Logger.Log(string.Format("QR code received for {0}", pIccId), Category.Info, Priority.None);
            }
        }

    }
}
