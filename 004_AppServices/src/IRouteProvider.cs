using System.Threading.Tasks;
using Zalvedor.Geo.Routes;

namespace App.Services
{
    /// <summary>
    /// Fetches the route between the session's origin and destination.
    /// </summary>
    public interface IRouteProvider
    {
        Task<RouteResult> FetchRouteAsync(string vehicleId, string apiToken);
    }
}
