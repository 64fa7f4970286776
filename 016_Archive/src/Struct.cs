/*
 * Loads two embedded resources, once each in a static constructor, and decodes each through
 * AssemblyKeyLoader into a byte array that other classes read by offset. ResourceBlob returns
 * numbers or raw byte runs from its array, and PackedStringReader returns interned strings from
 * its own. Both read a length prefix the same way: one byte when the top bit is clear, two bytes
 * when the top bits are 10, and four when they are 11.
 */
using System;
using System.Text;

namespace Archive
{
    internal sealed class ResourceBlob
    {
        internal static readonly byte[] Payload;

        internal readonly Int32 Seed;

        static ResourceBlob()
        {
            if (Payload == null)
            {
                // The resource name is stored as Base64 of UTF-8 text and is decoded before the
                // lookup.
                string f = "Q2hlcnNvZnQuSXNvODIxMSU=";

                byte[] b = Convert.FromBase64String(f);

                f = Encoding.UTF8.GetString(b, 0, b.Length);

                var assembly = System.Reflection.Assembly.GetExecutingAssembly();

                var stream = assembly.GetManifestResourceStream(f);

                Payload = AssemblyKeyLoader.DecodeWithFallback(97, stream);
            }
        }
        public ResourceBlob()
        {
            ;
        }

        /// <summary>
        /// BitConverter reads in the machine's byte order and throws if fewer bytes remain at
        /// offset than the value needs.
        /// </summary>
        internal static Int32 ReadInt32(int offset)
        {
            return BitConverter.ToInt32(Payload, offset);
        }
        internal static Int64 ReadInt64(int offset)
        {
            return BitConverter.ToInt64(Payload, offset);
        }

        internal static float ReadSingle(int offset)
        {
            return BitConverter.ToSingle(Payload, offset);
        }
        internal static double ReadDouble(int offset)
        {
            return BitConverter.ToDouble(Payload, offset);
        }

        internal static void ReadLengthPrefixedCopy(Array array, int offset)
        {
            int value = 0;

            if ((Payload[offset] & 0x80) == 0)
            {
                value = Payload[offset];
                offset += 1;
            }
            else if ((Payload[offset] & 0x40) == 0)
            {
                // The two-byte form keeps 14 bits: 0x81 0x02 gives (0x01 << 8) | 0x02 = 258 and
                // skips two bytes.
                value = (Payload[offset] & 0x7F) << 8;
                value |= Payload[offset + 1];
                offset += 2;
            }
            else
            {
                value = (Payload[offset] & 0x3F) << 24;
                value |= Payload[offset + 1] << 16;
                value |= Payload[offset + 2] << 8;
                value |= Payload[offset + 3];
                offset += 4;
            }

            // A zero length leaves the destination untouched; otherwise value counts bytes, not
            // elements, and they are copied to the start of array.
            if (value < 1) { return; }

            System.Buffer.BlockCopy(Payload, offset, array, 0, value);
        }
    }

    internal sealed class PackedStringReader
    {
        internal static readonly byte[] StringData;

        static PackedStringReader()
        {
            if (StringData == null)
            {
                string f = "Q2hlcnNvZnQuSXNvODIxMSQ=";

                byte[] b = Convert.FromBase64String(f);

                f = Encoding.UTF8.GetString(b, 0, b.Length);

                var assembly = System.Reflection.Assembly.GetExecutingAssembly();

                var stream = assembly.GetManifestResourceStream(f);

                StringData = AssemblyKeyLoader.DecodeWithFallback(97, stream);
            }
        }
        public PackedStringReader()
        {
            ;
        }

        internal static String ReadString(int offset)
        {
            int length = 0;

            if ((StringData[offset] & 0x80) == 0)
            {
                length = StringData[offset];
                offset += 1;
            }
            else if ((StringData[offset] & 0x40) == 0)
            {
                length = (StringData[offset] & 0x7F) << 8;
                length |= StringData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringData[offset] & 0x3F) << 24;
                length |= StringData[offset + 1] << 16;
                length |= StringData[offset + 2] << 8;
                length |= StringData[offset + 3];
                offset += 4;
            }

            // length is a byte count of UTF-16 little-endian text, so 10 bytes give five
            // characters; interning makes equal strings share one instance.
            if (length < 1) { return String.Empty; }

            var text = Encoding.Unicode.GetString(StringData, offset, length);

            return String.Intern(text);
        }
    }
}
