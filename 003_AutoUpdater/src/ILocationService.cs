using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvedor.Core.Geo;

namespace AutoUpdater
{
    /// <summary>
    /// Provides the current position and its recent history.
    /// </summary>
    public interface ILocationService
    {
        /// <summary>
        /// Gets the current location.
        /// </summary>
        GeoPoint CurrentLocation { get; }

        /// <summary>
        /// Gets the recorded location history.
        /// </summary>
        IReadOnlyList<LocationFix> LocationHistory { get; }

        /// <summary>
        /// Refreshes the location.
        /// </summary>
        /// <param name="isForced">Whether to refresh even if the current data is recent.</param>
        Task RefreshAsync(bool isForced);
    }
}
