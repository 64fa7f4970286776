using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Geometry
{
    /// <summary>
    /// Reader of hidden data: the constants of this assembly sit at fixed offsets of a manifest
    /// resource that is not in the tree, so the first read fails. BitConverter uses the
    /// platform's byte order.
    /// </summary>
    internal static class GeoResourceReader
    {
        private static byte[] s_data;

        internal static byte[] Data => s_data ??= ReadAll(typeof(GeoResourceReader).FullName);

        internal static int ReadInt32(int offset) => BitConverter.ToInt32(Data, offset);
        internal static double ReadDouble(int offset) => BitConverter.ToDouble(Data, offset);
        internal static float ReadSingle(int offset) => BitConverter.ToSingle(Data, offset);

        internal static byte[] ReadAll(string resourceName)
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }

    /// <summary>
    /// Reader of hidden text: the strings of this assembly are kept in a manifest resource that
    /// is not in the tree, each as a 4-byte length and UTF-8 bytes at its offset.
    /// </summary>
    internal static class GeoStringResourceReader
    {
        private static byte[] s_data;

        internal static string ReadString(int offset)
        {
            byte[] data = s_data ??= GeoResourceReader.ReadAll(typeof(GeoStringResourceReader).FullName);
            return Encoding.UTF8.GetString(data, offset + 4, BitConverter.ToInt32(data, offset));
        }
    }
}
