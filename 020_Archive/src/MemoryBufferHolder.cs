using System;
using System.IO;

namespace Archive
{
    internal sealed class MemoryBufferHolder
    {
        /// <summary>
        /// One static stream shared by all callers; concurrent use needs outside coordination.
        /// </summary>
        internal static MemoryStream Buffer;
    }
}
