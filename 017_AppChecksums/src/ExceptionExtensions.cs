using System;
using System.Collections.Generic;

namespace App.Checksums
{
    /// <summary>
    /// Adds Nautical framework related extension methods to the
    /// <see cref="Exception"/> class.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// enumerates all exception messages of this exception and its inner exceptions.
        /// </summary>
        /// <param name="exception">the exception where to start.</param>
        /// <returns>enumeration of all exception messages.</returns>
        public static IEnumerable<string> GetMessageChain(this Exception exception)
        {
            // The outermost message comes first, then each inner one in order; iteration is lazy,
            // so nothing is read until enumerated.
            yield return exception.Message;
            // The loop stops at the first null inner exception; a single exception yields exactly
            // one message.
            while ((exception = exception.InnerException) != null)
                yield return exception.Message;
        }
    }
}
