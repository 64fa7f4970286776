/*
 * Declares an exception type whose three constructors only pass an optional message and inner
 * exception to Exception.
 */
using System;

namespace Zalvedor.Core.Enc.Iso8211
{
    public class Iso8211Exception: Exception
    {
        public Iso8211Exception() : base() { }
        public Iso8211Exception(string message) : base(message) { }
        public Iso8211Exception(string message, Exception innerException) : base(message, innerException) { }
    }
}
