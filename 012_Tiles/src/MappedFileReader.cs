/*
 * Maps a file into memory and reads structs from it at byte positions. The constructor opens the
 * file, builds a mapping under a fresh GUID name and disposes the stream. It then opens one view
 * accessor, which ReadValue and ReadArray share. Callers must finish reading before Dispose, which
 * releases the view and then the mapping.
 */
namespace Tiles {
    using System;
    using System.IO;
    using System.IO.MemoryMappedFiles;
    using System.Runtime.CompilerServices;

    internal sealed class MappedFileReader : IDisposable
    {
        private MemoryMappedFile file;
        private MemoryMappedViewAccessor view;
        private bool disposed;

        public MappedFileReader(string path)
        {
            // The mode, access and share flags all come from ResourceBuffer rather than being
            // fixed here.
            FileStream stream = FileStreamOpener.Open(path, (FileMode) ResourceBuffer.ReadInt32(0x318), (FileAccess) ResourceBuffer.ReadInt32(0x31c), (FileShare) ResourceBuffer.ReadInt32(800));
            try
            {
                this.file = MappingFactory.CreateFromFile(stream, CreateMapName(), ResourceBuffer.ReadInt32(0x324), (MemoryMappedFileAccess) ResourceBuffer.ReadInt32(0x328), (HandleInheritability) ResourceBuffer.ReadInt32(0x32c), ResourceBuffer.ReadInt32(0x330) != 0);
            }
            finally
            {
                // Runs even when creating the mapping throws, so the stream is not left open on
                // failure.
                if (stream != null)
                {
                    StreamDisposal.Dispose(stream);
                }
            }
            this.view = ViewAccessorFactory.Create(this.file, ResourceBuffer.ReadInt32(820), ResourceBuffer.ReadInt32(824), (MemoryMappedFileAccess) ResourceBuffer.ReadInt32(0x338));
        }

        /// <summary>
        /// A new GUID on each call gives every reader its own map name, so two readers of the same
        /// file do not collide on the name.
        /// </summary>
        private static string CreateMapName() => 
            GuidFactory.NewGuid().ToString();

        public T ReadValue<T>(long position) where T: struct
        {
            T value;
            this.view.Read<T>(position, out value);
            return value;
        }

        /// <summary>
        /// Allocates a new array of length elements and fills it from the view, so each call
        /// returns a separate array.
        /// </summary>
        public T[] ReadArray<T>(long position, int length) where T: struct
        {
            T[] destination = new T[length];
            this.view.ReadArray<T>(position, destination, ResourceBuffer.ReadInt32(780), length);
            return destination;
        }

        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The view is released before the mapping it was created from.
                    if (this.view != null)
                    {
                        HandleDisposal.Dispose(ViewHandle.Get(this.view));
                        ViewDisposal.Dispose(this.view);
                    }
                    if (this.file != null)
                    {
                        HandleDisposal.Dispose(MappingHandle.Get(this.file));
                        MappingDisposal.Dispose(this.file);
                    }
                }
                // After release, the fields are replaced with holder values. The disposed flag set
                // next decides whether later calls to Dispose are skipped.
                this.view = ViewAccessorHolder.Accessor;
                this.file = MappingHolder.Mapping;
                this.disposed = ResourceBuffer.ReadInt32(0x310) != 0;
            }
        }

        public void Dispose()
        {
            this.Dispose(ResourceBuffer.ReadInt32(0x314) != 0);
        }
    }
}
