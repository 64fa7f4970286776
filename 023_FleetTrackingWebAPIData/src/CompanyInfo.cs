/*
 * Groups a company's name and external reference with its Vessel objects.
 */
using System.Collections.Generic;

namespace FleetTracking.Web.APIData
{
    public class CompanyInfo
    {
        public string Name { get; set; }
        public string ExternalReference { get; set; }
        public IEnumerable<Vessel> Vessels { get; set; }
    }
}
