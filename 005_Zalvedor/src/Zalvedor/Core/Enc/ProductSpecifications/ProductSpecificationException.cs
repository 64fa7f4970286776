using System;
using System.Runtime.Serialization;

namespace Zalvedor.Core.Enc.ProductSpecifications
{
    /// <summary>
    /// <see cref="Exception"/> thrown during the parsing of ENC Product Specification File 2.5 (PSF2.5)
    /// and 2.6 (PSF2.6). 
    /// </summary>
    [Serializable]
    public class ProductSpecificationException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="ProductSpecificationException"/>.
        /// </summary>
        public ProductSpecificationException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new <see cref="ProductSpecificationException"/>.
        /// </summary>
        /// <param name="message"><see cref="Message"/> of the <see cref="Exception"/>.</param>
        public ProductSpecificationException(string? message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="ProductSpecificationException"/>.
        /// </summary>
        /// <param name="message"><see cref="Message"/> of the <see cref="Exception"/>.</param>
        /// <param name="inner">Inner <see cref="Exception"/> which initiated this <see cref="Exception"/>.</param>
        public ProductSpecificationException(string? message, Exception? inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="ProductSpecificationException"/> during de-serialization.
        /// </summary>
        /// <param name="info"><see cref="SerializationInfo"/>.</param>
        /// <param name="context"><see cref="StreamingContext"/>.</param>
        protected ProductSpecificationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion
    }
}
