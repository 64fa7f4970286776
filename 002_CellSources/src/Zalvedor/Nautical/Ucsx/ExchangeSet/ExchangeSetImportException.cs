/*
 * Declares a serializable exception type that adds no fields of its own and holds only what the
 * base Exception holds: an optional message and an optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvedor.Nautical.Ucsx.ExchangeSet
{
    [Serializable]
    public class ExchangeSetImportException: Exception
    {
        public ExchangeSetImportException()
        {
        }

        public ExchangeSetImportException(string message)
            : base(message)
        {
        }

        public ExchangeSetImportException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor; it is protected so derived types can chain to it, and the
        /// base class restores the message and inner exception from the info.
        /// </summary>
        protected ExchangeSetImportException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
