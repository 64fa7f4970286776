namespace App.Core
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Reads fixed-offset values from a byte block loaded once from a manifest resource, in the
    /// same way as StringPool reads its strings. BitConverter uses the platform's byte order.
    /// </summary>
    internal sealed class EmbeddedData
    {
        internal static readonly byte[] Data;

        static EmbeddedData()
        {
            if (Data == null)
            {
                string resourceName = "Q2hlcnNvZnQuRHJhdy5XcGYl";
                byte[] bytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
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
