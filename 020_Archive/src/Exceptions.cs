using System;

namespace Archive
{
    /// <summary>
    /// Raised when a cell needs a permit that is missing or whose keys do not open it.
    /// </summary>
    public sealed class PermitException : Exception
    {
        public PermitException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Raised when cell data cannot be compressed or decompressed.
    /// </summary>
    public sealed class S57CompressionException : Exception
    {
        public S57CompressionException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Raised when compressed bits do not match the code tree they are read with.
    /// </summary>
    public sealed class DamagedDataException : Exception
    {
        private DamagedDataException(string message)
            : base(message)
        {
        }

        internal static DamagedDataException Create()
        {
            return new DamagedDataException("The compressed data is damaged.");
        }
    }
}
