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
            // The stream is only needed to create the mapping and is released right after, whether
            // or not mapping succeeds.
            FileStream stream = Holder058.Invoke(path, (FileMode) ResourceBuffer.ReadInt32(0x318), (FileAccess) ResourceBuffer.ReadInt32(0x31c), (FileShare) ResourceBuffer.ReadInt32(800));
            try
            {
                this.file = Mapper.Invoke(stream, CreateMapName(), ResourceBuffer.ReadInt32(0x324), (MemoryMappedFileAccess) ResourceBuffer.ReadInt32(0x328), (HandleInheritability) ResourceBuffer.ReadInt32(0x32c), ResourceBuffer.ReadInt32(0x330) != 0);
            }
            finally
            {
                if (stream != null)
                {
                    SharedHolder12.Call(stream);
                }
            }
            // The view is created after the stream is released; the mapping keeps its own handle
            // to the file.
            this.view = SharedHolder04.Call(this.file, ResourceBuffer.ReadInt32(820), ResourceBuffer.ReadInt32(824), (MemoryMappedFileAccess) ResourceBuffer.ReadInt32(0x338));
        }

        /// <summary>
        /// Each reader gets a freshly generated map name so separate instances do not collide on a
        /// shared name.
        /// </summary>
        private static string CreateMapName() => 
            Codec.Invoke().ToString();

        public T ReadValue<T>(long position) where T: struct
        {
            T value;
            // Reads copy out of the view, so returned values do not track later changes to the
            // file.
            this.view.Read<T>(position, out value);
            return value;
        }

        public T[] ReadArray<T>(long position, int length) where T: struct
        {
            T[] destination = new T[length];
            this.view.ReadArray<T>(position, destination, ResourceBuffer.ReadInt32(780), length);
            return destination;
        }

        /// <summary>
        /// Guarded by the disposed flag so repeated calls release the view and mapping at most
        /// once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The view is released before the mapping it was created from.
                    if (this.view != null)
                    {
                        SharedHolder23.Call(Holder009.Call(this.view));
                        Monitor.Call(this.view);
                    }
                    if (this.file != null)
                    {
                        SharedHolder23.Call(Marker.Call(this.file));
                        Holder008.Call(this.file);
                    }
                }
                // Fields are reset even when called without disposing, so later reads hit the
                // replaced references.
                this.view = Holder088.Accessor;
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
