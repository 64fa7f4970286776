/*
 * Data contract for one vessel: identity, active state, optional IMO and ECDIS details, the last
 * assessed and purchased track info, the last fix serial and a review flag. Members marked
 * EmitDefaultValue false are left out of the output when null, while a null LastFixSerial is still
 * written.
 */
using FleetTracking.Web.APIData.PAYS;
using System;
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData
{
    [DataContract]
    public class Vessel
    {
        [DataMember]
        public int VesselID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ExternalReference { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public DateTime ActiveSince { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IMONumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ECDISModelInfo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AssessedTrackInfo LastAssessed { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AssessedTrackInfo LastPurchased { get; set; }

        [DataMember]
        public int? LastFixSerial { get; set; }

        [DataMember]
        public bool InReview { get; set; }
    }
}
