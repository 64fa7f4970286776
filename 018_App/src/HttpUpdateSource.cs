#pragma warning disable SA1503
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// Update source requesting the CacheKey from a web endpoint.
    /// </summary>
    public sealed class HttpUpdateSource : UpdateSource
    {
        private readonly string uriRequest;
        private readonly HttpClient client;

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpUpdateSource"/> class.
        /// </summary>
        /// <param name="version">The S-100 version used.</param>
        /// <param name="productType">Type of the product.</param>
        /// <param name="productVersion">The product version.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="issueDate">Issue Date.</param>
        public HttpUpdateSource(string version, string productType, Version productVersion, string productId, string issueDate)
        {
            // The address is built once here, so each check repeats the same request for the
            // lifetime of the instance.
            string request = Messages.UkhoFetchS102MetadataRequest(version, productType, productVersion, productId, issueDate);

            uriRequest = request;
            // One client per instance is reused by every check.
            client = new HttpClient();
        }

        #region NO_ASYNC
        #pragma warning disable VSTHRD200 // Use "Async" suffix for async methods
        /// <summary>
        /// Asynchronously returns CacheKey.
        /// </summary>
        /// <returns>CacheKey.</returns>
        public override async Task<CacheKey> CheckForUpdateAsync()
        {
            // A non-success status throws HttpRequestException, which surfaces through the
            // returned task. The whole response body becomes the key unchanged.
            var response = await client.GetStringAsync(uriRequest);
            return new CacheKey(response);
        }

        #pragma warning restore VSTHRD200 // Use "Async" suffix for async methods
        #endregion
    }
}
#pragma warning restore SA1503
