/*
 * Update data contract whose size, checksum and version are all plain strings, unlike
 * AvailableUpdate, so they are neither parsed nor compared as numbers here.
 */
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData
{
    [DataContract]
    public class SoftwareUpdate
    {
        [DataMember]
        public int SoftwareUpdateID { get; set; }
        [DataMember]
        public string UpdateURL { get; set; }
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public string FileSize { get; set; }
        [DataMember]
        public string CheckSum { get; set; }
        [DataMember]
        public string VersionNumber { get; set; }
    }
}
