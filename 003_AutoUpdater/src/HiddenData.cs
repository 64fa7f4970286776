using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;

namespace AutoUpdater
{
    /// <summary>
    /// Integer literals of this assembly, read once from a manifest resource through
    /// <see cref="PayloadDecoder"/>. The resource is not in the tree, so the first read throws.
    /// </summary>
    internal sealed class IntLiteralProvider
    {
        internal static readonly byte[] data;

        static IntLiteralProvider()
        {
            if (data == null)
            {
                data = HiddenResource.Read(typeof(IntLiteralProvider).FullName);
            }
        }

        internal static int Get(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }
    }

    /// <summary>
    /// UTF-16 strings of this assembly with a 1, 2 or 4 byte length prefix, read once from a
    /// manifest resource through <see cref="PayloadDecoder"/> (not in the tree: the first read throws).
    /// </summary>
    internal sealed class Coordinates
    {
        internal static readonly byte[] data;

        static Coordinates()
        {
            if (data == null)
            {
                data = HiddenResource.Read(typeof(Coordinates).FullName);
            }
        }

        internal static string Get(int offset)
        {
            int length;
            int first = data[offset];
            if ((first & 0x80) == 0)
            {
                length = first;
                offset += 1;
            }
            else if ((first & 0x40) == 0)
            {
                length = ((first & 0x7F) << 8) | data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((first & 0x3F) << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            return string.Intern(Encoding.Unicode.GetString(data, offset, length));
        }
    }

    internal static class HiddenResource
    {
        internal static byte[] Read(string resourceName)
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            if (stream == null)
            {
                throw new MissingManifestResourceException(resourceName);
            }
            return PayloadDecoder.DecodeWithFallback(97L, stream);
        }
    }
}
