using System;
using System.Runtime.Serialization;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// 	The exception that is thrown when the license is not validated.
    /// </summary>
    [Serializable]
    public class NotLicensedException
        : Exception
    {
        /// <summary>
        /// 	Initializes a new instance of the <see cref="Zalvedor.Core.Enc.NotLicensedException"/> class.
        /// </summary>
        public NotLicensedException()
            : base("No license file has been provided or the validation of the loaded license failed.")
        {
        }

        /// <summary>
        /// 	Initializes a new instance of the <see cref="Zalvedor.Core.Enc.NotLicensedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public NotLicensedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 	Initializes a new instance of the <see cref="Zalvedor.Core.Enc.NotLicensedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public NotLicensedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Zalvedor.Core.Enc.NotLicensedException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected NotLicensedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
