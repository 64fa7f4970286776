/*
 * Implements IFileSystem by passing each call straight to System.IO, so code written against the
 * interface reaches the real disk.
 */
using System.Collections.Generic;
using System.IO;


namespace App.Checksums
{
    public sealed class FileSystemAdapter : IFileSystem
    {

        public Stream OpenFile (string filePath, FileMode fileMode)
        {
            // File.Open with only a mode opens with read-write access and no sharing.
            return System.IO.File.Open (filePath, fileMode);
        }



        public IEnumerable<FileInfo> EnumerateFiles (string sourceFolder, string filter = "*",
                                                     SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // Yields lazily as the caller iterates, while GetFiles below builds the full array up
            // front.
            return new DirectoryInfo (sourceFolder).EnumerateFiles (filter, searchOption);
        }

        public FileInfo[] GetFiles (string sourceFolder, string filter = "*",
                                    SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return new DirectoryInfo (sourceFolder).GetFiles (filter, searchOption);
        }



        public bool Exists (string filePath)
        {
            // True for a folder as well as a file.
            return File.Exists (filePath) || Directory.Exists (filePath);
        }

        public void DeleteFile (string filePath)
        {
            File.Delete (filePath);
        }
    }
}
