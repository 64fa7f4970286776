using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace App
{
    /// <summary>
    /// Names of the status service: its path and the element names of a status report. Each element
    /// name is the constant's name without "Attribute", as VesselStatusReport's own
    /// AttributeSucceeded ("Succeeded") is written.
    /// </summary>
    internal static class UcsRest
    {
        /// <summary>Root element of a status report ("UcsResponse", as BuildXml's message names it).</summary>
        internal const string XmlNodeDocument = "UcsResponse";
        internal const string AttributeSequenceNumber = "SequenceNumber";
        internal const string AttributeWeekNumber = "WeekNumber";
        internal const string AttributeMessage = "Message";
        internal const string AttributeReason = "Reason";
        internal const string AttributeExpectedToFullyUpdate = "ExpectedToFullyUpdate";
        internal const string AttributeAVCS = "AVCS";
        internal const string AttributeVesselName = "VesselName";
        internal const string AttributeVesselIMO = "VesselIMO";
        internal const string AttributeDvdWeekNumber = "DvdWeekNumber";
        internal const string AttributeMaxAttachmentSize = "MaxAttachmentSize";

        // The service path is not in the tree: it throws.
        internal static string ServicePathWithSlash => throw new NotSupportedException("UcsRest.ServicePathWithSlash: not in the tree");

        /// <summary>A report expects no full update unless its answer says so.</summary>
        internal const bool DefaultExpectedToFullyUpdate = false;
    }

    internal static class XmlRead
    {
        internal static int XmlAttributeToInt(XAttribute attribute) => XmlConvert.ToInt32(attribute.Value);

        internal static int XmlAttributeToInt(XElement element) => XmlConvert.ToInt32(element.Value);
    }

    internal static class XmlWrite
    {
        internal static void XmlElementWriteToStream(XElement element, Stream stream) => element.Save(stream);
    }
}
