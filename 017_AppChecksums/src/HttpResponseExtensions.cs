using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace App.Checksums
{
    /// <summary>
    /// Adds Nautical framework related extension methods to the
    /// <see cref="HttpResponseMessage"/> and <see cref="HttpClient"/> classes.
    /// </summary>
    public static class HttpResponseExtensions
    {
        /// <summary>
        /// Returns the actual file name from the "Content-Disposition" header in upper-case.
        /// </summary>
        /// <param name="responseMessage">the http response message to get the file name from.</param>
        /// <returns>the file name in upper-case.</returns>
        public static string ExtractAttachmentName(this HttpResponseMessage responseMessage)
        {
            // A missing header yields an empty string so callers can fall back, while a present
            // but unrecognised header throws instead.
            if (responseMessage.Content.Headers.TryGetValues("Content-Disposition", out var headerValues))
            {
                // Only the first value is used when the header repeats.
                var contentDisposition = headerValues.First();
                if (contentDisposition.StartsWith("attachment; filename="))
                    return contentDisposition.Substring("attachment; filename=".Length).ToUpperInvariant().Replace("\"", String.Empty);
                throw new FormatException("unknown Content-Disposition header");
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the value of the "charset" content header in upper-case.
        /// </summary>
        /// <param name="responseMessage">the http response message to get the character set from.</param>
        /// <returns>the character set in upper-case.</returns>
        public static string ExtractCharset(this HttpResponseMessage responseMessage)
        {
            // This reads a header literally named "charset" from the content headers, not the
            // charset parameter of Content-Type.
            if (responseMessage.Content.Headers.TryGetValues("charset", out var headerValues))
            {
                return headerValues.First().ToUpperInvariant().Replace("\"", String.Empty);
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the name of the result of an api call from the "Content-Disposition" header or if
        /// missing from the "charset" content header.
        /// </summary>
        /// <param name="responseMessage">the http response message to get the result name from.</param>
        /// <returns>the result name.</returns>
        public static string GetFileName(this HttpResponseMessage responseMessage)
        {
            var name = responseMessage.ExtractAttachmentName();
            // An empty attachment name, whether from a missing header or an empty filename,
            // triggers the fallback; the result may still be empty.
            if (String.IsNullOrEmpty(name))
            {
                name = responseMessage.ExtractCharset();
            }
            return name;
        }

        /// <summary>
        /// Adds the access token passed from this communication session
        /// as "Authorization" header.
        /// </summary>
        /// <param name="httpClient">the http client to add the Authorization to.</param>
        /// <param name="accessToken">the token to add.</param>
        public static void AddAuthorizationHeader(this HttpClient httpClient, string accessToken)
        {
            var rawToken = accessToken;
            var separators = new char[1];
            separators[0] = '"';
            // Every double quote is removed, so a token stored as "Bearer abc" in quotes parses as
            // scheme and parameter.
            accessToken = String.Join(String.Empty, rawToken.Split(separators));
            // Parse throws a FormatException when the text is not a valid header value, leaving
            // the previous Authorization untouched.
            httpClient.DefaultRequestHeaders.Authorization = AuthenticationHeaderValue.Parse(accessToken);
        }
    }
}
