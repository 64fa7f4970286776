/*
 * Extracts the only entry of an in-memory zip archive. Single() throws if the archive holds zero
 * entries or more than one.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;




namespace App
{
    public static partial class CommonExtensions
    {
        public static byte[] UnzipSingleEntry(this byte[] data)
        {
            using (var input = new MemoryStream(data))
            using (var archive = new ZipArchive(input))
            using (var output = new MemoryStream())
            {

                using (var entryStream = archive.Entries.Single().Open())
                    entryStream.CopyTo(output);

                // The entry stream is already disposed here, so output holds the whole entry.
                return output.ToArray();
            }
        }
    }
}
