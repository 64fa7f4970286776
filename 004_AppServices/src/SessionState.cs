using System;
using Zalvedor.Core.Geo;

namespace App.Services
{
    /// <summary>
    /// State of the current session, shared by the services: the tracked vessel, the route's ends
    /// and the subscribed user.
    /// </summary>
    internal static class SessionState
    {
        /// <summary>The tracked vessel's id: its value is nowhere in the tree.</summary>
        internal static string TrackerId
        {
            get { throw new NotSupportedException("SessionState.TrackerId: not in the tree"); }
        }

        internal static GeoPoint Origin { get; set; }

        internal static GeoPoint Destination { get; set; }

        /// <summary>
        /// SIM card id of the subscribed user; empty when there is none.
        /// </summary>
        internal static string QrCodeUserString { get; set; } = string.Empty;

        internal static string QrCodeUserBitmap { get; set; } = string.Empty;
    }
}
