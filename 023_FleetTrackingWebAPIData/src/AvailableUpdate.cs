/*
 * Describes one downloadable update as a data contract: URL, file name, size, Md5 string, APK path
 * and description. FromVersionNumber and ToVersionNumber are System.Version, so they compare part
 * by part as numbers, and 1.10 sorts after 1.9.
 */
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData
{
    [DataContract]
    public class AvailableUpdate
    {
        [DataMember]
        public int AvailableUpdateID { get; set; }
        [DataMember]
        public string UpdateURL { get; set; }
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public long FileSizeKb { get; set; }
        [DataMember]
        public string Md5 { get; set; }
        [DataMember]
        public global::System.Version FromVersionNumber { get; set; }
        [DataMember]
        public global::System.Version ToVersionNumber { get; set; }
        [DataMember]
        public string ApkPath { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
