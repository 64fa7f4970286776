using System;
using System.IO;
using System.Text;
using App;
using Xunit;

namespace Tests
{
    public class VesselStatusReportTests
    {
        [Fact]
        public void WriteXml_ThenLoadFromXml_GivesTheReportBack()
        {
            var report = new VesselStatusReport { Sequence = 7, WeekNumber = "2014-22", ExpectedToFullyUpdate = true, Message = "m",
                Reason = "r", AVCS = "A1", VesselName = "Ship", IMO = "9000001", DvdWeekNumber = "2014-20", MaxAttachmentSizeKB = 512 };
            var stream = new MemoryStream();
            report.WriteXml(stream);
            stream.Position = 0;

            VesselStatusReport read = VesselStatusReport.LoadFromXml(stream);

            Assert.Equal(report.ToString(), read.ToString());
            Assert.Equal(512, read.MaxAttachmentSizeKB);
        }

        [Fact]
        public void LoadFromXml_OptionalElementsKeepDefaults_MissingSequenceThrows()
        {
            VesselStatusReport blank = new VesselStatusReport();
            Assert.False(blank.ExpectedToFullyUpdate);
            Assert.Throws<ArgumentException>(() => blank.BuildXml());

            VesselStatusReport read = Load("<UcsResponse SequenceNumber=\"3\"><ExpectedToFullyUpdate>false</ExpectedToFullyUpdate></UcsResponse>");
            Assert.Equal((3, string.Empty, 0), (read.Sequence, read.DvdWeekNumber, read.MaxAttachmentSizeKB));
            Assert.False(read.HasDetails);
            Assert.Throws<ArgumentException>(() => Load("<UcsResponse />"));
        }

        private static VesselStatusReport Load(string xml)
        {
            return VesselStatusReport.LoadFromXml(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }
    }
}
