using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData
{
    [DataContract]
    public class StatusResponse
    {
        [DataMember]
        public Status Status { get; set; }

        /// <summary>
        /// Left out of the serialized output when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ErrorMessage { get; set; }
    }
}
