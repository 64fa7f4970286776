using System;

namespace Zalvedor.Nautical.Ucsx.Security
{
    /// <summary>
    /// Thrown when no access token can be had for a request.
    /// </summary>
    [Serializable]
    public class TokenUnavailableException : Exception
    {
        public TokenUnavailableException()
        {
        }

        public TokenUnavailableException(string message) : base(message)
        {
        }

        public TokenUnavailableException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
