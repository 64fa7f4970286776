using System;
using System.Globalization;
using System.IO;

namespace App.Checksums
{
    /// <summary>
    /// The .meta file beside a .part download: the expected hash and length, one per line.
    /// </summary>
    internal sealed class FileMetadata
    {
        public FileMetadata(string hash, long length)
        {
            this.Hash = hash;
            this.Length = length;
        }

        public string Hash { get; }

        public long Length { get; }

        /// <summary>
        /// Returns null when the file cannot be read or does not hold a hash and a length.
        /// </summary>
        public static FileMetadata Load(string path)
        {
            try
            {
                string[] lines = File.ReadAllLines(path);
                long length;
                if (lines.Length < 2 || !long.TryParse(lines[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out length))
                {
                    return null;
                }
                return new FileMetadata(lines[0], length);
            }
            catch (IOException)
            {
                return null;
            }
        }

        public void Save(string path)
        {
            File.WriteAllLines(path, new[] { this.Hash ?? string.Empty, this.Length.ToString(CultureInfo.InvariantCulture) });
        }
    }
}
