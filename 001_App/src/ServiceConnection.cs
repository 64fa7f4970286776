using System;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using App.Services;
using AutoUpdater;

namespace App
{
    /// <summary>
    /// The program's link to its service (AppInfo.Connection): the services assembly's
    /// UpdateService does the calls.
    /// </summary>
    internal sealed class ServiceConnection
    {
        private readonly Lazy<SyncServiceBase> service;

        /// <summary>The service is made at its first call: its constructor reads its address.</summary>
        public ServiceConnection(Lazy<SyncServiceBase> service)
        {
            this.service = service;
        }

        private UpdateService Service
        {
            get { return (UpdateService)service.Value; }
        }

        public bool IsOnline
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }

        /// <summary>The catalogue server's address; the environment names no other address in the tree.</summary>
        public string GetBaseUrl(string environment)
        {
            return AppSettings.ServerUrl;
        }

        public Task SyncAsync()
        {
            return Service.ReloadDetailsAsync();
        }

        public async Task<SaveOutcome> CheckForUpdateAsync(Version appVersion)
        {
            UpdateInfo info = await Service.CheckForUpdateAsync(appVersion);
            if (info == null)
                return null;
            return new SaveOutcome { Title = info.Description, Notes = info.Description, Link = info.Link, FileName = info.ApkFileName, FileSize = info.FileSize, Version = info.Version, CheckSum = info.Md5 };
        }
    }

    /// <summary>
    /// The chart update step of the catalogue check (AppInfo.Charts): reloads the own ship's
    /// position and track (004's LocationFeed), then redraws the chart view.
    /// </summary>
    internal sealed class ChartUpdates
    {
        public async Task UpdateAsync(bool interactive)
        {
            await AppInfo.Ownship.RefreshAsync(interactive);
            NavigationViewModel view = NavigationViewModel.Current;
            if (view == null || Application.Current == null)
                return;
            await Application.Current.Dispatcher.InvokeAsync(view.Refresh).Task;
        }
    }

    /// <summary>The service addresses (AppInfo.Endpoints).</summary>
    internal sealed class ServiceEndpoints
    {
        public string CatalogueUrl
        {
            get { return AppSettings.ApiEndpoint; }
        }

        /// <summary>The chart service's address, asked for its status.</summary>
        public Uri StatusUri
        {
            get { return new Uri(AppSettings.ServerUrl); }
        }
    }

    /// <summary>
    /// The A-to-B route between two ports (AppInfo.RouteImporter), fetched by the services
    /// assembly's route provider from the ports' positions, whose legs join its points in order.
    /// </summary>
    internal sealed class RouteImporter
    {
        private readonly IRouteProvider provider;

        public RouteImporter(IRouteProvider provider)
        {
            this.provider = provider;
        }

        public async Task<RouteResponse> ImportAsync(string startPort, string endPort)
        {
            Zalvedor.Geo.Routes.RouteResult route = await provider.FetchRouteAsync(PositionOf(startPort), PositionOf(endPort));
            var legs = new System.Collections.Generic.List<RouteStep>();
            for (int i = 1; i < route.Points.Count; i++)
                legs.Add(new RouteStep(route.Points[i - 1].Position, route.Points[i].Position, RouteStep.SegmentKind.Open));
            return new RouteResponse(legs);
        }

        /// <summary>The named port's position in the ports data the chart's port layer draws.</summary>
        private static Zalvedor.Core.Geo.GeoPoint PositionOf(string portName)
        {
            System.Xml.Linq.XElement port = PortsXml.Load(PortsXml.PortsData).Elements("PORT_INFORMATION")
                .First(element => (string)element.Element("PORT_NAME") == portName);
            return DegMinDX.ToRadians(Convert.ToDouble(port.Element("LATITUDE").Value, CultureInfo.InvariantCulture),
                Convert.ToDouble(port.Element("LONGITUDE").Value, CultureInfo.InvariantCulture), Zalvedor.Core.Geo.AngleUnits.RAD);
        }
    }
}
