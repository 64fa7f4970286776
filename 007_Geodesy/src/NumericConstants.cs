using System;
using System.IO;
using System.Reflection;
using System.Text;
using Zalvedor.Core.Geo;

namespace Geodesy
{
    /// <summary>
    /// Reader of hidden data: the numeric literals of this assembly sit at fixed byte offsets of a
    /// manifest resource that is not in the tree, so the first read fails. BitConverter uses the
    /// platform's byte order.
    /// </summary>
    internal static class NumericConstants
    {
        private static byte[] s_data;

        internal static byte[] Data => s_data ??= ReadAll(typeof(NumericConstants).FullName);

        internal static int Get(int offset) => BitConverter.ToInt32(Data, offset);
        internal static int GetInt(int offset) => BitConverter.ToInt32(Data, offset);
        internal static int GetInt32(int offset) => BitConverter.ToInt32(Data, offset);
        internal static int ReadInt32(int offset) => BitConverter.ToInt32(Data, offset);
        internal static double GetDouble(int offset) => BitConverter.ToDouble(Data, offset);
        internal static double ReadDouble(int offset) => BitConverter.ToDouble(Data, offset);
        internal static float GetSingle(int offset) => BitConverter.ToSingle(Data, offset);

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
    /// Reader of hidden text: the messages of this assembly are kept in a manifest resource that
    /// is not in the tree, each as a 4-byte length and UTF-8 bytes at its offset.
    /// </summary>
    internal static class ResourceLookup
    {
        private static byte[] s_data;

        internal static string GetString(int offset)
        {
            byte[] data = s_data ??= NumericConstants.ReadAll(typeof(ResourceLookup).FullName);
            return Encoding.UTF8.GetString(data, offset + 4, BitConverter.ToInt32(data, offset));
        }
    }

    /// <summary>
    /// Named constants of the ring clipper (CircleIntersection.TryCover). The counters and the
    /// scale say their value by name; the outcode bits and the simplification distance are kept
    /// in a manifest resource that is not in the tree (4-byte ints, then an 8-byte double), so
    /// their first read fails.
    /// </summary>
    internal static class GeoConstants
    {
        internal const int IntZero = 0;
        internal const int IntOne = 1;
        internal const int IntTwo = 2;
        internal const double DblZero = 0.0;

        /// <summary>Integer coordinate units per degree, as CylRect stores its edges.</summary>
        internal const double DblMult = WgsPrimitives.UnitsPerDegree;

        /// <summary>Half a turn in degrees: the meridian opposite a given one.</summary>
        internal const double DblHalfMult = 180.0;

        private static byte[] s_data;

        private static byte[] Data => s_data ??= NumericConstants.ReadAll(typeof(GeoConstants).FullName);

        internal static int PFTop => BitConverter.ToInt32(Data, 0);
        internal static int PFEqualUpper => BitConverter.ToInt32(Data, 4);
        internal static int PFOverAntiMeridian => BitConverter.ToInt32(Data, 8);
        internal static double SimplDist => BitConverter.ToDouble(Data, 12);
    }

    /// <summary>
    /// Reader of hidden data: tables of ints kept in a manifest resource that is not in the tree,
    /// each as a 4-byte count followed by its values at the offset its key names, so the first
    /// read fails.
    /// </summary>
    internal static class ArrayTable
    {
        /// <summary>The offset of a table; the values are hidden too.</summary>
        internal enum ArrayKey
        {
        }

        private static byte[] s_data;

        internal static int[] GetArray(ArrayKey key)
        {
            byte[] data = s_data ??= NumericConstants.ReadAll(typeof(ArrayTable).FullName);
            int offset = (int)key;
            var values = new int[BitConverter.ToInt32(data, offset)];
            Buffer.BlockCopy(data, offset + 4, values, 0, values.Length * 4);
            return values;
        }
    }
}
