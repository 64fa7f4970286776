/*
 * Creates a randomly named directory under the system temp path and deletes it with all its
 * contents on Dispose.
 */
using System;
using System.IO;

namespace App
{
    public sealed class TempWorkspace : IDisposable
    {
        string root;
        public TempWorkspace()
        {
            bool exists;
            // Draws new random names until one does not exist, so an existing directory is never
            // reused.
            do
            {
                Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                exists = Directory.Exists(Root);
            } while (exists);
            var directory = Directory.CreateDirectory(Root);
        }
        public string Root
        {
            get { return root; }
            private set { root = value; }
        }
        public void Dispose()
        {
            // The check lets Dispose run again without throwing once the directory is gone.
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }
    }
}
