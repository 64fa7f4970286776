using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace GeoExport
{
    /// <summary>
    ///   Writes a route into a packed archive
    /// </summary>
    internal sealed class FileExporter : ExporterBase
    {
        void ExporterBase.Process(Track track, string path, System.Collections.Generic.List<WayPointInfo> wayPoints) => Write(track, path, wayPoints);
        public FileExporter()
        {
        }

        /// <summary>
        /// The route is written into a folder named after the target and zipped next to it. The
        /// archive name is that folder's path plus a suffix.
        /// </summary>
        public void Write(Track track, string filePath, List<WayPointInfo> corrections)
        {
            // Retrieve the name without file extension
            string routeName = Path.GetFileNameWithoutExtension(filePath);

            // Create a new folder next to the current file.
            string folderPath = Path.Combine(Path.GetDirectoryName(filePath), routeName);
            // This does nothing if the folder already exists. Any files already in it are packed
            // as well.
            Directory.CreateDirectory(folderPath);

            // New path and extension
            string innerFilePath = Path.Combine(folderPath, routeName + StringTable.ReadString(339));
            XmlTrackWriter writer = new XmlTrackWriter((ExportFormat)EmbeddedBlob.ReadInt32(1836));
            // The file must be fully saved before packing, because the archive is built from what
            // is on disk.
            writer.Write(track, innerFilePath, corrections);

            // Pack the folder and remove the temporary files
            string sourceFolder = folderPath;
            // An archive left from an earlier export is replaced. The temporary file and folder
            // are removed even if packing fails.
            string archivePath = sourceFolder + StringTable.ReadString(415);
            File.Delete(archivePath);
            try
            {
                ZipFile.CreateFromDirectory(sourceFolder, archivePath);
            }
            finally
            {
                File.Delete(innerFilePath);
                // The folder is only removed when it holds nothing besides the written file.
                if (Directory.GetFileSystemEntries(folderPath).Length == 0)
                {
                    Directory.Delete(folderPath);
                }
            }
        }
    }
}
