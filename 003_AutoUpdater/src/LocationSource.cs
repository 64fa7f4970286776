/*
 * Stub ILocationService that reports a default location, returns a fresh empty history on each
 * read, and completes refreshes at once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvedor.Core.Geo;

namespace AutoUpdater
{

	internal sealed class LocationSource : ILocationService
	{
		public LocationSource()
		{
		}

		public GeoPoint CurrentLocation => default(GeoPoint);

		public IReadOnlyList<LocationFix> LocationHistory => new List<LocationFix>().AsReadOnly();

		public Task RefreshAsync(bool clearLatest)
		{
			return Task.FromResult(true);
		}

	}
}
