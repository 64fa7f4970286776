/*
 * Smaller vessel contract adding the company name. ID, name and company name are always written,
 * and a null IMONumber is omitted.
 */
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData
{
    [DataContract]
    public class VesselInfo
    {
        [DataMember]
        public int VesselID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string IMONumber { get; set; }
    }
}
