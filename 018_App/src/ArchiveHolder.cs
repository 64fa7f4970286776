/*
 * Shares one ZipArchive through a static field, which stays null until some caller assigns it.
 */
using System.IO.Compression;

namespace App
{
    internal sealed class ArchiveHolder
    {
        internal static ZipArchive Archive;
    }
}
