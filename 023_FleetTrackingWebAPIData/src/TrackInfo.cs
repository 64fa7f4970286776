/*
 * Carries one vessel's Fix sequence under its VesselID, together with a nullable LastFixSerial.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData
{
    [DataContract]
    public class TrackInfo
    {
        [DataMember]
        public int VesselID { get; set; }

        [DataMember]
        public IEnumerable<Fix> Fixes { get; set; }

        [DataMember]
        public int? LastFixSerial { get; set; }
    }
}
