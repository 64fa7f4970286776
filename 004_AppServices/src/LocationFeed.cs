/*
 * Keeps a tracker's current position and recent position history in memory, fetches both from the
 * primary endpoint on demand, and persists each as an XML string in application settings so they
 * survive restarts. The constructor restores both values from settings, and each later assignment
 * to Location or Points writes the settings copy before updating the field. A reload fetches the
 * latest position and then the recent list, and it logs and publishes a location event only when
 * both succeed. On any exception it clears both stored strings instead. The interface members map
 * straight onto these properties and the reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Zalvedor.Core.Geo;
using FleetTracking.Web.APIData;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.PubSubEvents;
using AutoUpdater;

namespace App.Services
{
    [Export(typeof(ILocationService))]
    public sealed class LocationFeed : ILocationService
    {
        private GeoPoint _location;
        private IReadOnlyList<LocationFix> _fixes;
        private readonly IEventAggregator _ev;
        private readonly HttpClient _client;

        [ImportingConstructor]
        public LocationFeed(IEventAggregator e)
        {
            _client = new HttpClient();
            _client.BaseAddress = new Uri(AppSettings.PrimaryEndpoint);

            if (null == e)
                throw new ArgumentNullException(nameof(e));

            _ev = e;
            // Restores the location first and then the history; restoreFixes throws on a stored
            // list it cannot accept, so the constructor fails in that case.
            restoreLocation();
            restoreFixes();
        }

        /// <summary>
        /// Recupera i dati dall'host e li memorizza in memoria
        /// </summary>
        public async Task ReloadAsync(bool forceRefresh)
        {
            // Without a network the call returns at once, and nothing is fetched, stored or
            // published.
            if (!Logger.Network.IsAvailable)
                return;

            await reloadCoreAsync(forceRefresh);
        }

        private async Task reloadCoreAsync(bool forceRefresh)
        {
            try
            {
                Location = await FixFetcher.GetLatestPositionAsync(_client, SessionState.TrackerId);
                var recent = await FixFetcher.GetRecentPositionsAsync(_client, SessionState.TrackerId);
                // The list is copied into a read-only wrapper before the setter persists it.
                Points = recent.ToList().AsReadOnly();

                var loc = Location.IsValid ? Location.ToString() : "n/d";
                Logger.Facade.Log("Posizione ricevuta: " + loc, Category.Info, Priority.Low);

                // Published only after both fetches and both stores succeeded; forceRefresh
                // changes only this flag and the log priority, never whether data is fetched.
                _ev.GetEvent<PaysReceivedEvent>().Publish(new PaysReceivedEventArgs
                {
                    Kind = PaysReceivedEventArgs.PayloadKind.Location,
                    IsForced = forceRefresh
                });
            }
            catch (Exception ex)
            {
                // Clearing both strings means the next construction starts with no stored location
                // and an empty history, while the in-memory fields keep their last assigned
                // values.
                AppSettings.StoredLocation = "";
                AppSettings.StoredFixes = "";

                if (forceRefresh)
                    Logger.Log(ex, Category.Exception, Priority.High);
                else
                    Logger.TraceException(ex, "");
            }
        }

        GeoPoint ILocationService.CurrentLocation => Location;

        IReadOnlyList<LocationFix> ILocationService.LocationHistory => Points;

        Task ILocationService.RefreshAsync(bool isForced) => ReloadAsync(isForced);

        public GeoPoint Location
        {
            get { return _location;}
            set
            {
                // The settings copy is written before the field, so an exception while storing
                // leaves the field unchanged.
                storeLocation(value);
                _location = value;
            }
        }

        public IReadOnlyList<LocationFix> Points {
            get { return _fixes; }
            set
            {
                // Enumerable.Any throws ArgumentNullException on null, so assigning null throws
                // before the field changes.
                storeFixes(value);
                _fixes = value;
            }
        }

        private void restoreLocation()
        {
            var s = AppSettings.StoredLocation;
            if (string.IsNullOrEmpty(s))
                return;

            var x = XDocument.Parse(s).Root;
            if (null == x)
                return;

            // Only a root carrying this exact xsi namespace declaration is read; otherwise, or
            // when either coordinate element is missing, the location stays at its default.
            if ((string)x.Attribute(XNamespace.Xmlns + "xsi") == @"http://www.w3.org/2001/XMLSchema-instance")
            {
                var lt = x.Element("Latitude");
                var ln = x.Element("Longitude");
                if (lt != null && ln != null)
                    _location = new GeoPoint((double)lt, (double)ln, AngleUnits.Degrees);
            }
        }

        private static void storeLocation(GeoPoint pos)
        {
            // An invalid position is stored as an empty string, which restoreLocation skips.
            if (!pos.IsValid)
            {
                AppSettings.StoredLocation = "";
                return;
            }
            
            var x = new XElement("Posizione");
            x.Add(new XAttribute(XNamespace.Xmlns + "xsi", @"http://www.w3.org/2001/XMLSchema-instance"));

            // The invariant culture keeps a dot as the decimal mark, e.g. 45.4642 rather than
            // 45,4642 under an Italian culture, so the (double) cast on restore can parse it.
            x.Add(new XElement("Latitude", 
                pos.Latitude.Degrees.ToString(CultureInfo.InvariantCulture)));
            x.Add(new XElement("Longitude", 
                pos.Longitude.Degrees.ToString(CultureInfo.InvariantCulture)));

            AppSettings.StoredLocation = x.ToString();
        }

        private void restoreFixes()
        {
            // Starts from an empty list so that an empty or absent setting yields no history
            // rather than null.
            _fixes = Enumerable.Empty<LocationFix>().ToList();
            
            var s = AppSettings.StoredFixes;
            if (string.IsNullOrEmpty(s))
                return;

            var x = XDocument.Parse(s).Root;
            // A stored list with no root or another namespace value throws, which makes the
            // constructor fail; restoreLocation instead just skips such a value.
            if (null == x || (string)x.Attribute(XNamespace.Xmlns + "xsi") != @"http://www.w3.org/2001/XMLSchema-instance")
                throw new InvalidOperationException();

            // Any entry missing Data, Latitude or Longitude makes its cast throw, which also fails
            // the constructor; the root element's name is not checked.
            _fixes = x.Elements("Posizione")
                .Select(px => new LocationFix
                {
                    Time = (DateTime)px.Element("Data"),
                    Position = new GeoPoint((double)px.Element("Latitude"), (double)px.Element("Longitude"), AngleUnits.Degrees)
                })
                .ToList();

            foreach (var p in Points)
            {
                var dat = p.Time;
                var ds = dat.ToString();
                object lat = p.Position.Latitude.Degrees;
                object lon = p.Position.Longitude.Degrees;

                Console.WriteLine("{0} {1} {2}", ds, lat, lon);
            }
        }

        private static void storeFixes(IEnumerable<LocationFix> l)
        {
            // Cleared first so that an empty list leaves nothing stored, and restoreFixes then
            // yields an empty list.
            AppSettings.StoredFixes = "";

            if (Enumerable.Any(l))
            {
                var x = new XElement("Pagamenti");
                x.Add(new XAttribute(XNamespace.Xmlns + "xsi", @"http://www.w3.org/2001/XMLSchema-instance"));

                foreach (var p in l)
                {
                    // XElement writes the DateTime through XmlConvert, which is the format the
                    // (DateTime) cast in restoreFixes reads back.
                    var dat = new XElement("Data", p.Time);
                    var lat = new XElement("Latitude", 
                        p.Position.Latitude.Degrees.ToString(CultureInfo.InvariantCulture));
                    var lon = new XElement("Longitude",
                        p.Position.Longitude.Degrees.ToString(CultureInfo.InvariantCulture));
                    x.Add(new XElement("Posizione", dat, lat, lon));
                }

                AppSettings.StoredFixes = x.ToString();
            }
        }
    }
}
