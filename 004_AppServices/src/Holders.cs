using AutoUpdater;

namespace App.Services
{
    internal sealed class EmptyUpdateInfo
    {
        /// <summary>
        /// The one shared, empty update description returned when the server offers no update.
        /// </summary>
        internal static readonly UpdateInfo Shared = new UpdateInfo();
    }
}
