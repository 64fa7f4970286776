/*
 * Sends API requests through one shared HttpClient bound to a base address, retrying once after an
 * exception. AttemptAsync builds a fresh message for each attempt with CreateRequestMessageAsync.
 * That message carries a relative URI built from the request's action path, path parameters, API
 * version and query pairs, plus User-Agent product tokens, an optional Authorization header from
 * the token holder, If-Modified-Since, POST content from CreateHttpContent and any extra headers.
 * Every response that arrives, whatever its status, is wrapped in a ResponseContentReader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Zalvedor.Nautical.Ucsx.Security;
using System.Reflection;
using System.IO;

namespace App
{
	internal sealed class AuthorizedHttpHandler : RetryingOperation
	{

        static readonly Lazy<string> LibraryVersion = new Lazy<string>(() => Assembly.GetExecutingAssembly().GetName().Version.ToString());
        /// <summary>
        /// When the entry assembly is unavailable, the exception from reading its name is caught
        /// and null is returned, so only the library's product token is sent.
        /// </summary>
        static readonly Lazy<Tuple<string, string>> ProductVersion = new Lazy<Tuple<string, string>>(() =>
        {
            try
            {
                var name = Assembly.GetEntryAssembly().GetName();
                return Tuple.Create<string, string>(name.Name, name.Version.ToString());
            }
            catch
            {
                return null;
            }
        });

		private readonly HttpClient client;
		private readonly Uri baseAddress;

		public AuthorizedHttpHandler(String baseAddress, UpdateSource accessControl)
			: base(accessControl)
		{

			// Trailing slashes are reduced to a single one before the address is stored and used as
			// the client's base address.
			this.baseAddress = new Uri(baseAddress.TrimEnd('/') + "/");  // keep exactly one trailing slash
			var client = new HttpClient();
			client.Timeout = TimeSpan.FromSeconds(Constants.GetDouble(3412));
			client.BaseAddress = this.baseAddress;
			this.client = client;
		}

		private async Task<HttpRequestMessage> CreateRequestMessageAsync(ApiRequest request)
		{
            var builder = new UriBuilder();
            var path = new StringBuilder();

            path.Append(request.ActionPath);

			// Each path parameter is appended after the action path, preceded by the same
			// separator that joins them.
			if (request.Parameters.Any())
			{
				path.Append(StringTable.Get(2234));
				path.Append(String.Join(StringTable.Get(2234), request.Parameters));
			}
            builder.Path = path.ToString();

            builder.Query = String.Format(CultureInfo.InvariantCulture, StringTable.Get(12517), request.ApiVersion, String.Join("", request.QueryStringParameters.Select(h => String.Format(CultureInfo.InvariantCulture, StringTable.Get(12500), h.Key, h.Value))));

			// The leading slash is trimmed so the URI stays relative and keeps the base address's
			// path.
			var message = new HttpRequestMessage(new HttpMethod(request.Method), builder.Uri.PathAndQuery.TrimStart('/'));

			message.Headers.UserAgent.Add(new ProductInfoHeaderValue(StringTable.Get(12552), LibraryVersion.Value));
			if (ProductVersion.Value != null)
				message.Headers.UserAgent.Add(new ProductInfoHeaderValue(ProductVersion.Value.Item1, ProductVersion.Value.Item2));

			// With Mode.None no token is requested; an optional token is skipped when the holder
			// already reports it unavailable.
			if (request.UseToken != Mode.None && (request.UseToken == Mode.Required || !TokenHolder.TokenUnavailable))
			{
				try
				{
					var token = await TokenHolder.FetchPageAsync();
					if (token != null)
						message.Headers.Authorization = new AuthenticationHeaderValue(token.DisplayName, token.ToString());
				}
				catch (Zalvedor.Nautical.Ucsx.Security.TokenUnavailableException)
				{
					// Only a required token makes unavailability fatal; otherwise the request goes
					// out without an Authorization header.
					if (request.UseToken == Mode.Required)
						throw;
				}
			}

			if (request.IfModifiedSince.HasValue)
			{
				// The offset comes from the DateTime's Kind, with Unspecified treated as local
				// time.
				message.Headers.IfModifiedSince = new DateTimeOffset(request.IfModifiedSince.Value);
			}

			// PostData is ignored for every method other than POST.
			if (message.Method == HttpMethod.Post)
			{
				if (request.PostData != null)
				{
					message.Content = this.CreateHttpContent(request.PostData);
				}
			}

			foreach (var kvp in request.Headers)
				message.Headers.Add(kvp.Key, kvp.Value);

			return message;
		}

        HttpContent CreateHttpContent (Object contentSerialise)
        {
            if (contentSerialise == null)
                return new StreamContent(Stream.Null);
            // Only these four shapes are accepted; any other object throws.
            if (contentSerialise is Stream)
                return new StreamContent((Stream)contentSerialise);
            else if (contentSerialise is string)
                return new StringContent((string)contentSerialise);
            else if (contentSerialise is byte[])
                return new ByteArrayContent((byte[])contentSerialise);
            else if (contentSerialise is IEnumerable<KeyValuePair<string, string>>)
                return new FormUrlEncodedContent((IEnumerable<KeyValuePair<string, string>>)contentSerialise);
            else 
                throw new ArgumentOutOfRangeException(StringTable.Get(9657));
        }

        internal override async Task<IDownloadSource> AttemptAsync(ApiRequest request, CancellationToken cancellationToken)
		{
			// The counter allows two attempts in all: the first exception triggers one delayed
			// retry, and the second is rethrown.
			var retryCount = 0;
			while (true)
			{
				try
				{
					var message = await this.CreateRequestMessageAsync(request);
					var scheme = message.Headers.Authorization != null ? message.Headers.Authorization.Scheme : StringTable.Get(12579);
					CommonExtensions.Log(StringTable.Get(12586), new object[] { DateTime.Now, request.ActionPath, scheme, Thread.CurrentThread.ManagedThreadId, retryCount });
					var response = await client.SendAsync(message, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);

                    // Non-200 responses are not retried; they are returned the same way and only
                    // differ by being logged.
                    if ((uint)response.StatusCode == 200)
                        return new ResponseContentReader(response);

                    CommonExtensions.Log(StringTable.Get(12740), new object[] { DateTime.Now, (int)response.StatusCode, request.ActionPath, Thread.CurrentThread.ManagedThreadId });
                    return new ResponseContentReader(response);
                }
				catch (Exception)
				{
					retryCount++;
					// A cancelled token rethrows at once instead of waiting, and the delay itself
					// also observes cancellation.
					if (retryCount == 2 || cancellationToken.IsCancellationRequested)
						throw;

					// Pause and retry
					await Task.Delay(Constants.Get(6232), cancellationToken);
				}
			}
		}
	}
}
