using System.Threading.Tasks;
using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes;

namespace App.Services
{
    /// <summary>
    /// Fetches the route between two positions (the session's origin and destination).
    /// </summary>
    public interface IRouteProvider
    {
        Task<RouteResult> FetchRouteAsync(GeoPoint origin, GeoPoint destination);
    }
}
