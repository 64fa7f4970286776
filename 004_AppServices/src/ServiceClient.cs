/*
 * Sends a GET request to a service and wraps the response body. The constructor stores the service
 * URL, application name and credential. Each call to SendRequestAsync reads them again, so a
 * credential changed through its internal setter applies to the next request. A non-success status
 * throws HttpStatusException; otherwise the body text becomes a ServiceResponse.
 */
namespace App.Services
{
using FleetTracking.Web.APIData;
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Zalvedor.Geo.Routes;
using AutoUpdater;

    public sealed partial class ServiceClient : ServiceBase
    {

        HttpClient          httpClient;
        string              credential;
        string              applicationName;
        string              serviceUrl;

        public          ServiceClient    (string sU, string aN, string c)
        {
            ServiceUrl = sU;
            Credential = c;
            ApplicationName = aN;
            // One HttpClient per instance, reused for every request this client sends.
            httpClient = new HttpClient();
        }


        public          override async Task<ServiceResponse>     SendRequestAsync ()
        {
            string              version;
            string              req;
            string              resp;

            version         =  Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // InvariantCulture keeps the URL independent of the user's culture. Only the
            // credential is encoded, using a second table string, before it goes into the format.
            req             =  string.Format(CultureInfo.InvariantCulture, StringTable.Get(1654), ServiceUrl, ApplicationName, version, UrlHelper.Encode(Credential, StringTable.Get(1075)));
            using (HttpResponseMessage hrm = await httpClient.GetAsync(req))
            {
                // The status is checked before the body is read, so an error body never becomes a
                // ServiceResponse.
                if (!hrm.IsSuccessStatusCode)
                    throw new HttpStatusException(hrm.StatusCode, hrm.ReasonPhrase);
                resp        = await hrm.Content.ReadAsStringAsync();
            }
            // The body was read inside the using block, before the response message was disposed.
            return new ServiceResponse(resp);
        }

        internal        string       Credential
        {
            set => credential = value;
            get=>credential;
        }
        string                      ServiceUrl
        {
            set => serviceUrl = value;
            get=>serviceUrl;
        }
        string                      ApplicationName
        {
            set =>applicationName = value;
            get => applicationName;
        }
    }
}
