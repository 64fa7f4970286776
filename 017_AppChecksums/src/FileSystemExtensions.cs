using System;
using System.IO;
using System.Text;
using System.Threading;

namespace App.Checksums
{
    /// <summary>
    /// Adds Nautical framework related extension methods to the
    /// <see cref="FileSystemInfo"/> class and its derived classes.
    /// </summary>
    public static class FileSystemExtensions
    {
        /// <summary>
        /// deletes this directory forced and recursively with retry.
        /// </summary>
        /// <param name="directory">the directory to delete.</param>
        /// <param name="retries">the number of removal retries if the directory is locked by another process.</param>
        public static void DeleteTree(this DirectoryInfo directory, int retries = 0) =>
            directory.DeleteTree(CancellationToken.None, retries);

        /// <summary>
        /// deletes this directory forced and recursively with retry.
        /// </summary>
        /// <param name="directory">the directory to delete.</param>
        /// <param name="cancellationToken">token to cancel the operation.</param>
        /// <param name="retries">the number of removal retries if the directory is locked by another process.</param>
        public static void DeleteTree(
            this DirectoryInfo directory,
            CancellationToken cancellationToken,
            int retries = 0) =>
            FileHelpers.DeleteDirectory(directory.FullName, cancellationToken, true, retries);

        /// <summary>
        /// forced deletes this file or if locked by another process
        /// retries the specified number of times.
        /// </summary>
        /// <param name="info">the file or directory to delete.</param>
        /// <param name="retries">the number of removal retries.</param>
        public static void DeleteWithRetry(this FileSystemInfo info, int retries = Int32.MaxValue)
        {
            // The loop runs retries + 1 times, so zero still makes one attempt; the default
            // effectively retries until deletion succeeds.
            for (var retry = 0; retry <= retries; retry++)
            {
                try
                {
                    if (info is DirectoryInfo directory) directory.Delete(true); else info.Delete();
                    // Delete can return before the entry is gone, so the state is refreshed and
                    // polled until Exists turns false.
                    info.Refresh();
                    while (info.Exists)
                    {
                        // Sleep(0) only yields the time slice, so this wait spins without a delay.
                        Thread.Sleep(0);
                        info.Refresh();
                    }
                    break;
                }
                catch (DirectoryNotFoundException)
                {
                    // A missing folder has nothing left to delete.
                    break;
                }
                catch (IOException)
                {
                    // On the last attempt the IOException is rethrown; other exception types are
                    // never retried.
                    if (retry == retries) throw;
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// reads the text content of the file specified as UTF8.
        /// </summary>
        /// <param name="file">the file to read.</param>
        /// <returns>the text content of the file.</returns>
        public static string ReadAllText(this FileInfo file)
        {
            var result = String.Empty;
            var stream = file.OpenRead();
            try
            {
                // All double quotes are stripped from the content, so the result differs from the
                // raw file text.
                result = new StreamReader(stream, Encoding.UTF8).ReadToEnd().Replace("\"", String.Empty);
            }
            finally
            {
                // The stream is disposed even if reading throws; the reader itself is not disposed
                // separately.
                stream?.Dispose();
            }
            return result;
        }
    }
}
