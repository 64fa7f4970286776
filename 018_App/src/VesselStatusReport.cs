/*
 * Holds one status record that is filled in one of three ways: from a service URL path, from an
 * XML stream, or through its properties. It can be written back as XML or as text lines. Parse
 * splits a relative URL into segments and takes the AVCS code, sequence and week number from them.
 * LoadFromXml finds the root element and hands it to ReadXml, and BuildXml and WriteXml go the
 * other way. A Sequence of -1 marks a record that did not parse, and BuildXml refuses such a
 * record.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;


namespace App
{
    public sealed class VesselStatusReport
    {
        /// <summary>
        /// Removed from the last URL segment in Parse. The segment is lowercased first, so ".XML"
        /// matches too.
        /// </summary>
        private const string SequenceTerminator = ".xml";
        private const string WeekNumberSeparator = "-";
        /// <summary>
        /// BuildXml always writes this attribute as true, and ReadXml never reads it.
        /// </summary>
        private const string AttributeSucceeded = "Succeeded";

        /// <summary>
        /// -1 is the "no sequence" sentinel tested by HasSequence and BuildXml.
        /// </summary>
        private int _Sequence;
        private string _WeekNumber;
        private bool _ExpectedToFullyUpdate;
        private string _Message;
        private string _Reason;
        private string _AVCSCode;
        private string _VesselName;
        private string _VesselIMO;
        private string _DvdWeekNumber;
        /// <summary>
        /// The constructor does not set this field, so it starts at 0, which BuildXml treats as
        /// absent.
        /// </summary>
        private int _MaxAttachmentSizeKB;

        public VesselStatusReport()
        {
            _Sequence = -1;
            _WeekNumber = string.Empty;
            _ExpectedToFullyUpdate = UcsRest.DefaultExpectedToFullyUpdate;
            _Message = string.Empty;
            _Reason = string.Empty;
            _AVCSCode = string.Empty;
            _VesselName = string.Empty;
            _VesselIMO = string.Empty;
            _DvdWeekNumber = string.Empty;
        }

        /// <summary>
        /// Example: for six segments ending in "C1", "7", "P" and "S.xml", the result has AVCS C1,
        /// Sequence 7 and WeekNumber "P-S". Segments 0 and 1 are checked only through the prefix
        /// test.
        /// </summary>
        public static VesselStatusReport Parse(string aUrl)
        {
            string lUrlNormalized = aUrl.NormalizeAsRelative();
            if (!lUrlNormalized.StartsWith(UcsRest.ServicePathWithSlash, StringComparison.OrdinalIgnoreCase))
                return new VesselStatusReport();
            string s = lUrlNormalized;
            char[] lSplitNormalized = new char[1];
            lSplitNormalized[0] = '/';
            string[] lParts = s.Split(lSplitNormalized);
            // Any segment count other than six gives a default record with Sequence -1 instead of
            // an exception.
            if (lParts.Length != 6)
                return new VesselStatusReport();
            string lWeekPrefix = lParts[4];
            string lWeekSuffix = lParts[5];
            int lTerminatorIndex = lWeekSuffix.ToLowerInvariant().IndexOf(SequenceTerminator);
            // The test is > 0, not >= 0, so a segment that is only ".xml" is kept whole.
            if (lTerminatorIndex > 0)
                lWeekSuffix = lWeekSuffix.Substring(0, lTerminatorIndex);
            VesselStatusReport lResult = new VesselStatusReport();
            lResult.AVCS = lParts[2];
            // A non-numeric segment makes int.Parse throw here, unlike the other mismatches, which
            // return a default record.
            lResult.Sequence = int.Parse(lParts[3]);
            lResult.WeekNumber = lWeekPrefix + WeekNumberSeparator + lWeekSuffix;
            return lResult;
        }

        /// <summary>
        /// Uses the same prefix test as the first check in Parse, so false means Parse would return
        /// a default record.
        /// </summary>
        public static bool IsHeaderLine(string aBaseName)
        {
            return aBaseName.NormalizeAsRelative().StartsWith(UcsRest.ServicePathWithSlash, StringComparison.OrdinalIgnoreCase);
        }


        public static VesselStatusReport LoadFromXml(Stream aLocalStream)
        {
            // If the root has a different name, Element returns null, ReadXml returns early, and
            // the caller gets a default record.
            XElement lRoot = XDocument.Load(aLocalStream).Element(UcsRest.XmlNodeDocument);
            VesselStatusReport lResult = new VesselStatusReport();
            lResult.ReadXml(lRoot);
            return lResult;
        }

        /// <summary>
        /// Reads the element written by BuildXml. A missing sequence attribute throws
        /// ArgumentException. The other elements use explicit casts: the string casts give null
        /// when the element is missing, but the bool cast throws.
        /// </summary>
        internal void ReadXml(XElement aLocalXmlElement)
        {
            if (aLocalXmlElement == null)
                return;
            XAttribute SequenceAttribute = aLocalXmlElement.Attribute(UcsRest.AttributeSequenceNumber);
            if (SequenceAttribute == null)
                throw new ArgumentException(string.Format("The {0} element has no {1} attribute.", UcsRest.XmlNodeDocument, UcsRest.AttributeSequenceNumber));
            Sequence = XmlRead.XmlAttributeToInt(SequenceAttribute);
            WeekNumber = (string)aLocalXmlElement.Element(UcsRest.AttributeWeekNumber);
            Message = (string)aLocalXmlElement.Element(UcsRest.AttributeMessage);
            Reason = (string)aLocalXmlElement.Element(UcsRest.AttributeReason);
            ExpectedToFullyUpdate = (bool)aLocalXmlElement.Element(UcsRest.AttributeExpectedToFullyUpdate);
            AVCS = (string)aLocalXmlElement.Element(UcsRest.AttributeAVCS);
            VesselName = (string)aLocalXmlElement.Element(UcsRest.AttributeVesselName);
            IMO = (string)aLocalXmlElement.Element(UcsRest.AttributeVesselIMO);
            XElement DvdWeekNumberNode = aLocalXmlElement.Element(UcsRest.AttributeDvdWeekNumber);
            // The optional elements overwrite their fields only when present, so defaults survive
            // older XML that lacks them.
            if (DvdWeekNumberNode != null)
                DvdWeekNumber = (string)DvdWeekNumberNode;
            XElement MaxAttachmentSizeNode = aLocalXmlElement.Element(UcsRest.AttributeMaxAttachmentSize);
            if (MaxAttachmentSizeNode != null)
                MaxAttachmentSizeKB = XmlRead.XmlAttributeToInt(MaxAttachmentSizeNode);
        }

        public bool HasSequence => Sequence > -1;

        public int Sequence { get => _Sequence; set => _Sequence = value; }

        public string WeekNumber { get => _WeekNumber; set => _WeekNumber = value; }

        public bool ExpectedToFullyUpdate { get => _ExpectedToFullyUpdate; set => _ExpectedToFullyUpdate = value; }

        public string Message { get => _Message; set => _Message = value; }

        public string Reason { get => _Reason; set => _Reason = value; }

        public string AVCS { get => _AVCSCode; set => _AVCSCode = value; }

        public string VesselName { get => _VesselName; set => _VesselName = value; }

        public string IMO { get => _VesselIMO; set => _VesselIMO = value; }

        public string DvdWeekNumber { get => _DvdWeekNumber; set => _DvdWeekNumber = value; }

        public int MaxAttachmentSizeKB { get => _MaxAttachmentSizeKB; set => _MaxAttachmentSizeKB = value; }

        /// <summary>
        /// DvdWeekNumber decides whether BuildXml and ToString emit the DVD week.
        /// </summary>
        public bool HasDetails => !string.IsNullOrEmpty(DvdWeekNumber);

        internal XElement BuildXml()
        {
            // A negative Sequence, as left by a failed Parse, cannot be written.
            if (Sequence < 0)
                throw new ArgumentException("Can't generate UcsResponse xml for a request that didn't succeed.");
            XElement lResult = new XElement(UcsRest.XmlNodeDocument, 
                new object[] {
                    new XAttribute(UcsRest.AttributeSequenceNumber, Sequence),
                    new XAttribute(AttributeSucceeded, true),
                    new XElement(UcsRest.AttributeWeekNumber, WeekNumber),
                    new XElement(UcsRest.AttributeExpectedToFullyUpdate, ExpectedToFullyUpdate),
                    new XElement(UcsRest.AttributeMessage, Message),
                    new XElement(UcsRest.AttributeReason, Reason),
                    new XElement(UcsRest.AttributeAVCS, AVCS),
                    new XElement(UcsRest.AttributeVesselName, VesselName),
                    new XElement(UcsRest.AttributeVesselIMO, IMO)});
            if (HasDetails)
                lResult.Add(new XElement(UcsRest.AttributeDvdWeekNumber, DvdWeekNumber));
            // Zero or negative sizes are left out, so reading the XML back yields the default 0.
            if (MaxAttachmentSizeKB > 0)
                lResult.Add(new XElement(UcsRest.AttributeMaxAttachmentSize, MaxAttachmentSizeKB));
            return lResult;
        }

        /// <summary>
        /// Builds first, so the sequence check in BuildXml also guards every write.
        /// </summary>
        public void WriteXml(Stream aLocalStream) => XmlWrite.XmlElementWriteToStream(this.BuildXml(), aLocalStream);

        /// <summary>
        /// Writes one labelled line per field for diagnostics. The DVD week line appears only when
        /// HasDetails is true.
        /// </summary>
        public override string ToString()
        {
            StringBuilder lResult = new StringBuilder();
            lResult.AppendLineFormat("Sequence                : {0:G}", Sequence);
            lResult.AppendLineFormat("WeekNumber              : {0}", WeekNumber);
            lResult.AppendLineFormat("ExpectedToFullyUpdate   : {0}", ExpectedToFullyUpdate);
            lResult.AppendLineFormat("Message                 : {0}", Message);
            lResult.AppendLineFormat("Reason                  : {0}", Reason);
            lResult.AppendLineFormat("AVCS                    : {0}", AVCS);
            lResult.AppendLineFormat("VesselName              : {0}", VesselName);
            lResult.AppendLineFormat("IMO                     : {0}", IMO);
            if (HasDetails)
                lResult.AppendLineFormat("DvdWeekNumber      : {0}", DvdWeekNumber);
            lResult.AppendLineFormat("MaxAttachmentSizeKB : {0}", MaxAttachmentSizeKB);
            // TrimEnd is applied before returning, so the string does not end with the line break
            // added after the last field.
            return lResult.TrimEnd();
        }
    }

}
