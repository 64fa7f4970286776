using System.Collections.Generic;
using System.Threading.Tasks;
using AutoUpdater;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>
    /// The own ship as the chart shows it: the current position and recent track of the location
    /// service (004's LocationFeed).
    /// </summary>
    internal sealed class OwnShip
    {
        private readonly ILocationService locationService;

        public OwnShip(ILocationService locationService)
        {
            this.locationService = locationService;
        }

        public GeoPoint Position
        {
            get { return locationService.CurrentLocation; }
        }

        public IReadOnlyList<LocationFix> Track
        {
            get { return locationService.LocationHistory; }
        }

        /// <summary>Reloads the position and track from the location service.</summary>
        public Task RefreshAsync(bool forced)
        {
            return locationService.RefreshAsync(forced);
        }
    }
}
