using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Archive;
using Xunit;

namespace Tests
{
    public class CodecTests
    {
        /// <summary>
        /// Packs bits most significant first, the order BitWriter uses; the last byte is padded
        /// with zero bits.
        /// </summary>
        private static BitReader ReaderOver(IEnumerable<bool> bits)
        {
            var bytes = new List<byte>();
            int count = 0;
            int current = 0;
            foreach (bool bit in bits)
            {
                current = (current << 1) | (bit ? 1 : 0);
                if (++count == 8)
                {
                    bytes.Add((byte)current);
                    count = 0;
                    current = 0;
                }
            }
            if (count > 0)
            {
                bytes.Add((byte)(current << (8 - count)));
            }
            return new BitReader(new MemoryStream(bytes.ToArray()));
        }

        private static IEnumerable<bool> Bits(int value, int width)
        {
            for (int i = width - 1; i >= 0; i--)
            {
                yield return ((value >> i) & 1) != 0;
            }
        }

        [Fact]
        public void HuffmanTree_DecodesItsOwnCodesFromABitStream()
        {
            var tree = new HuffmanTree<string>(new[] { "DSID", "FRID", "VRID", "SG2D", "ATTF" }, new[] { 1, 8, 8, 30, 4 });
            var message = new[] { "SG2D", "FRID", "DSID", "SG2D", "ATTF", "VRID" };
            var bits = message.SelectMany(symbol => tree.GetCode(symbol).Cast<bool>()).ToList();

            var reader = ReaderOver(bits);
            Assert.Equal(message, message.Select(_ => tree.Decode(reader)).ToArray());

            // The most frequent symbol gets the shortest code.
            Assert.True(tree.GetCode("SG2D").Count < tree.GetCode("DSID").Count);

            // DecodeAll stops at the stop symbol and does not return it.
            var decoded = tree.DecodeAll(ReaderOver(bits), "ATTF").ToArray();
            Assert.Equal(new[] { "SG2D", "FRID", "DSID", "SG2D" }, decoded);
        }

        [Fact]
        public void RangeCodec_ReadsOffsetsAndFallsBackToRawBytes()
        {
            var codec = new RangeCodec(0, 1023);

            // Present bit, then 11 bits of offset.
            Assert.Equal("12", Encoding.ASCII.GetString(codec.ReadBytes(ReaderOver(new[] { true }.Concat(Bits(12, 11))))));
            Assert.Empty(codec.ReadBytes(ReaderOver(new[] { false })));

            // The escape offset (1024) is followed, at the next byte boundary, by raw bytes up to a
            // zero byte.
            var escaped = new[] { true }.Concat(Bits(1024, 11)).Concat(Bits(0, 4))
                .Concat(Encoding.ASCII.GetBytes("N/A").SelectMany(b => Bits(b, 8))).Concat(Bits(0, 8));
            Assert.Equal("N/A", Encoding.ASCII.GetString(codec.ReadBytes(ReaderOver(escaped))));
        }

        [Fact]
        public void DelimitedCodec_ReadsWholeAndDecimalParts()
        {
            var codec = new DelimitedCodec();
            // Present, range code for 12 (present + 11 bits), dot follows, range code for 5 (present
            // + 7 bits).
            var bits = new[] { true, true }.Concat(Bits(12, 11)).Concat(new[] { true, true }).Concat(Bits(5, 7));
            Assert.Equal("12.5", Encoding.ASCII.GetString(codec.ReadBytes(ReaderOver(bits))));

            var whole = new[] { true, true }.Concat(Bits(7, 11)).Concat(new[] { false });
            Assert.Equal("7", Encoding.ASCII.GetString(codec.ReadBytes(ReaderOver(whole))));
        }

        [Fact]
        public void RouteStream_UnsetCopiesTheSectionUnchanged()
        {
            byte[] data = Encoding.ASCII.GetBytes("stored cell section");
            using (var source = new MemoryStream(data))
            using (var destination = new MemoryStream())
            {
                TransformRouter.RouteStream(PriorityLevel.Unset, source, destination);
                Assert.Equal(data, destination.ToArray());
            }
        }
    }
}
