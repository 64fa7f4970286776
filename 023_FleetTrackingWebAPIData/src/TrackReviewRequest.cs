/*
 * Data contract pairing a VesselID with a free-text Description for review.
 */
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData
{
    [DataContract]
    public class TrackReviewRequest
    {
        [DataMember]
        public int VesselID { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
