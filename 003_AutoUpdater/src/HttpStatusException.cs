/*
 * Exception carrying an HTTP status code and reason, which Message formats together: NotFound with
 * reason "missing" gives "Received 404, because missing. ".
 */
using System;
using System.Net;

namespace AutoUpdater
{
    public sealed class HttpStatusException : Exception
    {
        public HttpStatusException(HttpStatusCode sc, string reason)
        {
            StatusCode = sc;
            Reason = reason;
        }

        public HttpStatusCode StatusCode { get; set; }
        public string Reason { get; set; }

        public override string Message
        {
            get { return $"Received {(int)StatusCode}, because {Reason}. "; }
        }
    }
}
