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

        /// <summary>
        /// Records a broken rule: the status becomes Error and the message is appended on its own line.
        /// </summary>
        public void Add(string message)
        {
            this.Status = Status.Error;
            this.ErrorMessage = string.IsNullOrEmpty(this.ErrorMessage) ? message : this.ErrorMessage + "\n" + message;
        }
    }
}
