/*
 * Adds a collection of Adjustment items to the AssessedTrackRequest data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData.PAYS
{
    [DataContract]
    public class SetAdjustmentsRequest : AssessedTrackRequest
    {
        /// <summary>
        /// The data contract serializer skips constructors, so a deserialized request may still
        /// hold a null collection.
        /// </summary>
        public SetAdjustmentsRequest()
        {
            this.Adjustments = new List<Adjustment>();
        }

        [DataMember]
        public ICollection<Adjustment> Adjustments { get; set; }
    }
}
