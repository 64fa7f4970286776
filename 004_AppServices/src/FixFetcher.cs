/*
 * Fetches vehicle position fixes through an HttpClient whose base address must already be set,
 * because the paths are relative, and turns degree latitude/longitude into GeoPoint values; a
 * non-success status raises HttpStatusException before the body is read.
 */
using Zalvedor.Core.Geo;
using AutoUpdater;
using FleetTracking.Web.APIData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace App.Services {
  public sealed class FixFetcher  {

    public static async Task<GeoPoint> GetLatestPositionAsync(HttpClient client, string vehicleId) {
      using (HttpResponseMessage response = await client.GetAsync($"fix/{vehicleId}")) {
        if (!response.IsSuccessStatusCode)
          throw new HttpStatusException(response.StatusCode, response.ReasonPhrase);
        Fix fix = await response.Content.ReadAsAsync<Fix>();
        // A null body gives a default GeoPoint rather than null.
        if (fix == null)
          return new GeoPoint();
        return new GeoPoint(fix.Lat, fix.Lon, AngleUnits.Degrees);
      }
    }

    public static async Task<IEnumerable<LocationFix>> GetRecentPositionsAsync(HttpClient client, string vehicleId) {
      using (HttpResponseMessage response = await client.GetAsync($"fixes/{vehicleId}")) {
        if (!response.IsSuccessStatusCode)
          throw new HttpStatusException(response.StatusCode, response.ReasonPhrase);
        IEnumerable<Fix> fixes = await response.Content.ReadAsAsync<IEnumerable<Fix>>();
        // Newest fixes come first; the projection and sort are deferred, so they run only when the
        // caller enumerates.
        return fixes == null ? Enumerable.Empty<LocationFix>() : fixes.Select(f => new LocationFix() { Time = f.Time, Position = new GeoPoint(f.Lat, f.Lon, AngleUnits.Degrees) }).OrderByDescending(f => f.Time);
      }
    }

  }
}
