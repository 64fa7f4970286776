using System;

namespace App
{
    /// <summary>
    /// Thrown when an exchange (.ucsx) file is missing or cannot be read.
    /// </summary>
    [Serializable]
    public class CorruptUcsxException : Exception
    {
        public CorruptUcsxException(string message) : base(message)
        {
        }

        public CorruptUcsxException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
