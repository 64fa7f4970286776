using System;
using System.IO;
using App.Checksums;
using Xunit;

namespace Tests
{
    public sealed class FileHelpersTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fh_" + Guid.NewGuid().ToString("N"));

        public FileHelpersTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "sub", "deeper"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            File.WriteAllText(Path.Combine(folder, "sub", "deeper", "b.txt"), "b");
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DeleteDirectory_WithFlagRemovesWholeTree()
        {
            FileHelpers.DeleteDirectory(folder, allowWriteProtectedFilesAndDirectories: true, numberOfRetries: 0);

            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void DeleteDirectory_WithoutFlagRemovesNonEmptyFolderAndSkipsMissingOne()
        {
            FileHelpers.DeleteDirectory(folder, numberOfRetries: 0);

            Assert.False(Directory.Exists(folder));
            FileHelpers.DeleteDirectory(folder, numberOfRetries: 0);
        }

        [Fact]
        public void DeleteWithRetry_RemovesNonEmptyFolderAndSkipsMissingOne()
        {
            var info = new DirectoryInfo(folder);
            info.DeleteWithRetry(0);

            Assert.False(Directory.Exists(folder));
            info.DeleteWithRetry(0);
        }

        [Fact]
        public void RecreateDirectory_LeavesEmptyFolder()
        {
            FileHelpers.RecreateDirectory(folder);

            Assert.True(Directory.Exists(folder));
            Assert.Empty(Directory.GetFileSystemEntries(folder));
        }
    }
}
