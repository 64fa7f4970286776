/*
 * Data contract for a user message with an ID, title, text, link and DateTime. Every property is a
 * DataMember.
 */
using System.Runtime.Serialization;

namespace FleetTracking.Web.APIData
{
    [DataContract]
    public class UserMessage
    {
        [DataMember]
        public int UserMessageID { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string Link { get; set; }

        [DataMember]
        public System.DateTime Date { get; set; }
    }
}
