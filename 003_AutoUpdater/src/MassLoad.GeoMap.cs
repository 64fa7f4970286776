using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvedor.Core.Geo;

namespace AutoUpdater
{

	internal sealed class LocationSource : ILocationSource
	{
		public LocationSource()
		{
		}

		public GeoPoint CurrentLocation => default(GeoPoint);

		public IReadOnlyList<LocationRecord> LocationHistory => new List<LocationRecord>().AsReadOnly();

		public Task RefreshAsync(bool clearLatest)
		{
			return Task.FromResult(true);
		}

	}
}
