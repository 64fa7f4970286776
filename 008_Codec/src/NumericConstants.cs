using System;
using System.IO;
using System.Resources;
using System.Reflection;

namespace Codec
{
    /// <summary>
    /// Reads the numeric literals of this assembly from a byte block that is loaded once from a
    /// manifest resource. The folder holds no decoder, so the resource is read as it stands;
    /// the resource is not in the tree, so the first read throws.
    /// </summary>
    internal sealed class NumericConstants
    {
        internal static readonly byte[] data;

        static NumericConstants()
        {
            if (data == null)
            {
                data = ResourceBytes.Read(typeof(NumericConstants).FullName);
            }
        }

        /// <summary>
        /// BitConverter uses the platform's byte order; an offset must leave room for four bytes.
        /// </summary>
        internal static int Get(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }
    }

    internal static class ResourceBytes
    {
        internal static byte[] Read(string resourceName)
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
