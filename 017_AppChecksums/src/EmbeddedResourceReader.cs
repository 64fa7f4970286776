using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace App.Checksums
{
    /// <summary>
    /// Reads fixed-offset integers from a byte block loaded once from a manifest resource. The
    /// folder holds no decoder, so the resource is read as it stands; it is not in the tree, so the
    /// first read throws.
    /// </summary>
    internal sealed class EmbeddedResourceReader
    {
        internal static readonly byte[] data;

        static EmbeddedResourceReader()
        {
            if (data == null)
            {
                data = ReadResource(typeof(EmbeddedResourceReader).FullName);
            }
        }

        /// <summary>
        /// BitConverter uses the platform's byte order; an offset must leave room for four bytes.
        /// </summary>
        internal static int ReadInt32(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static byte[] ReadResource(string resourceName)
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            if (stream == null)
            {
                throw new MissingManifestResourceException(resourceName);
            }
            using (stream)
            {
                MemoryStream buffer = new MemoryStream();
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
