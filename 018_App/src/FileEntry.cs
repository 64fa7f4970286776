/*
 * Holds a file's name and size, set once through the constructor and read-only to callers.
 */
namespace App
{
    public sealed class FileEntry
    {
        public FileEntry(string name, long size)
        {
            Name = name;
            Size = size;
        }

        public string Name { get; private set; }

        public long Size { get; private set; }
    }
}
