/*
 * Holds one position report: time, latitude and longitude, optional report reason, gap and HDOP,
 * jamming and jump flags, a serial and a source. A static helper turns an XML string into the
 * AdditionalInfoItem sequence that AdditionalInfo holds.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace FleetTracking.Web.APIData
{
    public class Fix
    {
        public System.DateTime Time { get; set; }
        public double Lat { get; set; }
        public double Lon { get; set; }
        public ushort? ReportReason { get; set; }
        public ushort? MaxGap { get; set; }
        public bool Jamming { get; set; }
        public decimal? HDOP { get; set; }
        public bool JumpDetected { get; set; }
        public int Serial { get; set; }
        public PositionSource Source { get; set; }
        public IEnumerable<AdditionalInfoItem> AdditionalInfo { get; set; }

        /// <summary>
        /// Null or whitespace input gives an empty sequence. Otherwise malformed XML throws at
        /// once. Each direct item child needs key and value children in the same namespace, or
        /// reading Value throws when the sequence is enumerated.
        /// </summary>
        public static IEnumerable<AdditionalInfoItem> GetAdditionalInfoItems(string additionalInfo)
        {
            if (string.IsNullOrWhiteSpace(additionalInfo))
            {
                return global::System.Linq.Enumerable.Empty<AdditionalInfoItem>();
            }
            var fijts = XElement.Parse(additionalInfo, LoadOptions.None);
            var fijtsItems = fijts.Elements(global::System.Xml.Linq.XName.Get("item", "secom.org/2007/V1.0"));
            return global::System.Linq.Enumerable.Select<XElement, AdditionalInfoItem>(fijtsItems, (XElement d) =>
            {
                AdditionalInfoItem i;

                // extract key
                i = new AdditionalInfoItem
                {
                    Key = d.Element(global::System.Xml.Linq.XName.Get("key", "secom.org/2007/V1.0")).Value
                };

                // extract value
                i.Value = d.Element(global::System.Xml.Linq.XName.Get("value", "secom.org/2007/V1.0")).Value;
                return i;
            });
        }
    }
}
