/*
 * Declares an interface for checking, opening, deleting and listing files, using the System.IO
 * types Stream, FileMode and FileInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace App.Checksums
{
    public interface IFileSystem
    {
        Boolean Exists(string path);
        Stream OpenFile(string file, FileMode mode);         
        void DeleteFile(string path);
        FileInfo[] GetFiles(string directory, string pattern, SearchOption option);
        /// <summary>
        /// Takes the same arguments as GetFiles but returns an IEnumerable instead of an array.
        /// </summary>
        IEnumerable<FileInfo> EnumerateFiles(string directory, string pattern, SearchOption option);
    }
}
