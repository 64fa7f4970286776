using System;

namespace Archive
{
    /// <summary>
    /// Raised by RecordReader when a record cannot be read; the cause is kept as the inner
    /// exception.
    /// </summary>
    public sealed class DDFException : Exception
    {
        public DDFException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Raised when a field or subfield is looked up by a tag that is not there.
    /// </summary>
    public sealed class FieldNotFoundException : Exception
    {
        public FieldNotFoundException(string message)
            : base(message)
        {
        }
    }
}
