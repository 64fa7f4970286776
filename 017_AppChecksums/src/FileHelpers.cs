/*
 * Helpers for temporary file paths and for deleting or recreating files and folders. Each delete
 * calls System.IO, then spins with Thread.Sleep(0) until Exists stops reporting the path, so the
 * method returns only once the removal is visible. Retrying methods catch only IOException, pause,
 * and rethrow on the last attempt. With the flag set, DeleteDirectory walks the tree itself,
 * deleting files through DeleteWithRetry before removing folders bottom-up.
 */
using System;
using System.Threading;
using System.IO;
using System.Diagnostics.CodeAnalysis;


namespace App.Checksums
{
    public static class FileHelpers
    {
        public static string CreateTempFilePath (string directoryPath)
        {

            // GetRandomFileName only builds a random name and creates nothing; its extension is
            // dropped so just the stem goes into the format string.
            var uniqueName = Path.GetFileNameWithoutExtension (Path.GetRandomFileName ());

            var fileName = string.Format (EmbeddedStrings.ReadPackedString (177), uniqueName);


            // The suffix is appended to the file name so the path stays directly inside the folder.
            return Path.Combine (directoryPath, fileName + EmbeddedStrings.ReadPackedString (220));
        }

        /// <summary>
        /// numberOfRetries counts extra attempts after the first: with 2, attempts run for i = 0, 1
        /// and 2, and an IOException on the third is rethrown. Errors that are not IOException
        /// propagate at once.
        /// </summary>
        public static void DeleteWithRetry (string filePath, int numberOfRetries = int.MaxValue)
        {
            for (int i = 0; i <= numberOfRetries; i += 1)
            {
                try
                {
                    File.Delete (filePath);

                    while (File.Exists (filePath))
                    {
                        Thread.Sleep (0);
                    }

                    break;
                }
                catch (IOException)
                {
                    if (i == numberOfRetries)
                    {
                        throw;
                    }

                    // Pause before the next attempt, its length read from embedded resources.
                    Thread.Sleep (EmbeddedResourceReader.ReadInt32 (108));
                }
            }
        }

        public static void DeleteDirectory (string directory,
            bool allowWriteProtectedFilesAndDirectories = false,
            int numberOfRetries = int.MaxValue)
        {
            // Forwards with CancellationToken.None, so this overload cannot be cancelled.
            DeleteDirectory (directory, CancellationToken.None,
                allowWriteProtectedFilesAndDirectories, numberOfRetries);
        }

        /// <summary>
        /// Without the flag, Directory.Delete removes the whole tree and a missing folder is a
        /// no-op; an IOException, such as a locked entry, is retried.
        /// </summary>
        public static void DeleteDirectory (string directory,
            CancellationToken cancellationToken,
            bool allowWriteProtectedFilesAndDirectories = false,
            int numberOfRetries = int.MaxValue)
        {
            if (allowWriteProtectedFilesAndDirectories)
            {
                DeleteDirectoryOverwriteWriteProtectedFiles (directory, cancellationToken, numberOfRetries);
                return;
            }

            for (int i = 0; i <= numberOfRetries; i += 1)
            {
                try
                {
                    Directory.Delete (directory, recursive: true);

                    while (Directory.Exists (directory))
                    {
                        Thread.Sleep (0);
                    }

                    break;
                }
                catch (DirectoryNotFoundException)
                {
                    // DirectoryNotFoundException derives from IOException, so it must be caught
                    // first to end the loop instead of being retried.
                    break;
                }
                catch (IOException)
                {
                    if (i == numberOfRetries)
                    {
                        throw;
                    }

                    // Fixed one-second pause between attempts; the token is not checked on this
                    // path.
                    Thread.Sleep (1000);
                }
            }
        }

        /// <summary>
        /// Depth-first: this folder's files go first, then each subfolder recursively. Cancellation
        /// is checked before every entry, and whatever was already removed stays deleted.
        /// </summary>
        private static void DeleteDirectoryOverwriteWriteProtectedFiles (String directory, CancellationToken cancellationToken,
            int numberOfRetries)
        {
            if (!Directory.Exists (directory))
            {
                return;
            }

            var directoryInfo = new DirectoryInfo (directory);

            foreach (var file in directoryInfo.GetFiles ())
            {
                cancellationToken.ThrowIfCancellationRequested ();

                DeleteWithRetry (file.FullName, numberOfRetries);
            }

            foreach (var subDir in directoryInfo.GetDirectories ())
            {
                cancellationToken.ThrowIfCancellationRequested ();

                DeleteDirectoryOverwriteWriteProtectedFiles (subDir.FullName, cancellationToken, numberOfRetries);
            }

            // Passing the flag as false sends the now-empty folder through the Directory.Delete
            // path instead of recursing again; this final step takes no token.
            DeleteDirectory (directory,
                allowWriteProtectedFilesAndDirectories: false, numberOfRetries: numberOfRetries);
        }

        public static void RecreateDirectory (string directory)
        {
            if (Directory.Exists (directory))
            {
                // No retries here, so an IOException from a locked entry reaches the caller.
                Directory.Delete (directory, recursive: true);

                while (Directory.Exists (directory))
                {
                    Thread.Sleep (0);
                }
            }


            // Creation starts only once the old folder is no longer reported, and the method then
            // waits until the new one shows up.
            DirectoryInfo di = Directory.CreateDirectory (directory);

            while (!Directory.Exists (directory))
            {
                Thread.Sleep (0);
            }
        }
    }
}
