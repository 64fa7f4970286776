/*
 * Exception that carries an SseError code: the internal constructors put the error in front of the
 * message and store its numeric code in Data, where Code and Error read it back.
 */
using System;

// ReSharper disable once CheckNamespace

namespace Zalvedor.Core.Enc
{
    [Serializable]
    public class SseException : Exception
    {
        public SseException()
        {
        }

        internal SseException(SseError e, string message) : base(ComposeMessage(e, message))
        {
            Data[nameof(Code)] = e.Code;
        }

        internal SseException(SseError e, string message, Exception inner) : base(ComposeMessage(e, message), inner)
        {
            Data[nameof(Code)] = e.Code;
        }

        protected SseException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        private static string ComposeMessage(SseError e, string message)
        {
            return $"{e}: {message}";
        }

        /// <summary>
        /// Unboxes the value stored under the key "Code"; only the two SseError constructors set
        /// it.
        /// </summary>
        public int Code => (int) Data[nameof(Code)];

        public SseError Error => new SseError(Code);
    }
}
