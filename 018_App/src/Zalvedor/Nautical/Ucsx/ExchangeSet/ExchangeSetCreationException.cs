/*
 * Declares a second serializable exception type with no extra state, mirroring the same four
 * standard constructors so callers can raise it bare, with a message, or wrapping a cause.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvedor.Nautical.Ucsx.ExchangeSet
{
    [Serializable]
    public class ExchangeSetCreationException: Exception
    {
        public ExchangeSetCreationException()
        {
        }

        public ExchangeSetCreationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Wrapping keeps the original failure reachable through InnerException, so its stack trace
        /// is kept alongside this message.
        /// </summary>
        public ExchangeSetCreationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ExchangeSetCreationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
