/*
 * Fetches a route over HTTP and turns it into a RouteResult, exported through MEF as the
 * IRouteProvider. The interface method writes both ends into the shared static SessionState and
 * then calls the public method, which reads them back to build the query. A caller using the
 * public method directly must set SessionState.Origin and Destination first. A success response is
 * read as a list of waypoints and numbered in order; any other status throws.
 */
using FleetTracking.Web.APIData.Routes;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes;
using AutoUpdater;

namespace App.Services
{
    [Export(typeof(IRouteProvider))]
    public sealed class RouteFetcher : IRouteProvider
    {
        /// <summary>The two ends become the session's origin and destination; the address names no vehicle or token.</summary>
        Task<RouteResult> IRouteProvider.FetchRouteAsync(GeoPoint origin, GeoPoint destination)
        {
            // The public method takes the ends from SessionState, not from parameters, so they
            // must be stored before the call below.
            SessionState.Origin = origin;
            SessionState.Destination = destination;
            return FetchRouteAsync(null, null);
        }

        public async Task<RouteResult> FetchRouteAsync(string vehicleId, string apiToken)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(AppSettings.PrimaryEndpoint);
                var fullUrl = string.Format(
                    CultureInfo.InvariantCulture,
                    "http://Cat5ValetService/api/pays/GetRoute?from={0}&to={1}",
                    SessionState.Origin.ToString("G"),
                    SessionState.Destination.ToString("G"),
                    vehicleId,
                    apiToken);
                using (var response = await client.GetAsync(fullUrl))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var pairs = await response.Content.ReadAsAsync<IEnumerable<WayPoint>>();
                        var waypoints = new List<RoutePoint>();
                        // Numbering starts at 1 and rises by one per element, so the third entry
                        // in the response gets 3.
                        var formatId = 1;
                        foreach (var p in pairs)
                        {
                            // Entries flagged IsWayPoint become WAYPOINT turns, and every other
                            // entry is marked CENTER_LOCK_PORT.
                            waypoints.Add(new RoutePoint
                            (
                                p.Name,
                                formatId++,
                                new GeoPoint(p.Lat, p.Lon, AngleUnits.Decimal),
                                p.IsWayPoint ? TurnDirection.WAYPOINT : TurnDirection.CENTER_LOCK_PORT
                            ));
                        }
                        // An empty response list still yields an empty route with Success status.
                        return new RouteResult(waypoints, RouteStatus.Success);
                    }
                    else
                    {
                        // A non-success status never yields a RouteResult. Callers must catch
                        // HttpStatusException to see the status and reason.
                        throw new HttpStatusException(response.StatusCode, response.ReasonPhrase);
                    }
                }
            }
        }
    }
}
