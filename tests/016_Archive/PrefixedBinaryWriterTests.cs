using System;
using System.IO;
using System.Text;
using Archive;
using Xunit;

namespace Tests
{
    public class PrefixedBinaryWriterTests
    {
        private static byte[] Write(Action<PrefixedBinaryWriter> write)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new PrefixedBinaryWriter(stream, Encoding.ASCII))
                {
                    write(writer);
                }
                return stream.ToArray();
            }
        }

        [Fact]
        public void WriteObject_TextIsPaddedToItsWidthOrEndsWithUnitTerminator()
        {
            var variable = new ParsedField("OBJNAM", "0", new[] { '0' });
            Assert.Equal(Encoding.ASCII.GetBytes("Buoy\u001f"), Write(w => w.WriteObject("Buoy", variable)));

            var fixedWidth = new ParsedField("RCNM", "0", new[] { '0' }) { index = 6 };
            Assert.Equal(Encoding.ASCII.GetBytes("==Buoy"), Write(w => w.WriteObject("Buoy", fixedWidth)));
            Assert.Throws<NotSupportedException>(() => Write(w => w.WriteObject("Lighthouse", fixedWidth)));
        }

        [Fact]
        public void WriteObject_BinaryAndRealFollowTheirDescriptors()
        {
            // "214": binary, unsigned, four bytes, written lowest byte first.
            var binary = new ParsedField("RCID", "214", null);
            Assert.Equal(new byte[] { 0x04, 0x03, 0x02, 0x01 }, Write(w => w.WriteObject(0x01020304u, binary)));

            // "310": a variable-length real, written as invariant text; a missing value leaves only
            // the terminator.
            var real = new ParsedField("VALSOU", "310", null);
            Assert.Equal(Encoding.ASCII.GetBytes("12.5\u001f"), Write(w => w.WriteObject(12.5, real)));
            Assert.Equal(new byte[] { 0x1f }, Write(w => w.WriteObject(null, real)));

            var floating = new ParsedField("X", "244", null);
            Assert.Throws<ArgumentException>(() => Write(w => w.WriteObject(1u, floating)));
        }

        [Fact]
        public void WriteCollapsedRanges_GroupsRepeatedFormats()
        {
            byte[] written = Write(w => w.WriteCollapsedRanges(new[] { "A", "A", "I", "R", "R", "R" }));
            Assert.Equal("\u001e(2,(A));I;(3,(R))0", Encoding.ASCII.GetString(written));
            Assert.Empty(Write(w => w.WriteCollapsedRanges(new string[0])));
        }
    }
}
