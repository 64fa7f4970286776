/*
 * Fetches the catalogue from the configured endpoint and records the outcome against the current
 * error code. Success clears the stored location, while a failure or an unavailable result stores
 * the given url as the location, with the result's message or an empty message. A static view
 * model reference is held and shared by all callers.
 */
namespace App {

    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    
    
    internal sealed class ContentDownloader {
        
        private static MainViewModel viewModel;
        
        public static async Task DownloadContentAsync(HttpClient client, string url) {
            DownloadResult result = await CatalogueClient.FetchAsync(client, AppInfo.Endpoints.CatalogueUrl);
            // Result kinds other than the three below leave the location and message untouched.
            switch (SingletonHolder1312.GetKind(result)) {
                case DownloadResult.ResultKind.Succeeded:
                    SingletonHolder0492.SetLocation(ErrorCodeMap.Current(), string.Empty);
                    break;
                case DownloadResult.ResultKind.Failed:
                    SingletonHolder0492.SetLocation(ErrorCodeMap.Current(), url);
                    ErrorMessageSetter.SetMessage(ErrorCodeMap.Current(), StaticHolder022.GetMessage(result));
                    break;
                case DownloadResult.ResultKind.Unavailable:
                    SingletonHolder0492.SetLocation(ErrorCodeMap.Current(), url);
                    ErrorMessageSetter.SetMessage(ErrorCodeMap.Current(), string.Empty);
                    break;
            }
        }
        
        public static MainViewModel ViewModel {
            get {
                return viewModel;
            }
            set {
                viewModel = value;
            }
        }
    }
}
