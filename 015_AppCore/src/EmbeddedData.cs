namespace App.Core
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Reads fixed-offset values from a byte block loaded once from the manifest resource named
    /// after this class, decompressed as StringPool's strings are. BitConverter uses the platform's
    /// byte order.
    /// </summary>
    internal sealed class EmbeddedData
    {
        internal static readonly byte[] Data;

        static EmbeddedData()
        {
            if (Data == null)
            {
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(EmbeddedData).FullName);
                Data = ResourceDecompressor.Decompress(97L, stream);
            }
        }

        internal static int ReadInt32(int offset)
        {
            return BitConverter.ToInt32(Data, offset);
        }

        internal static double ReadDouble(int offset)
        {
            return BitConverter.ToDouble(Data, offset);
        }
    }
}
