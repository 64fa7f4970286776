/*
 * An exception that carries the PackageEntry whose download failed; only the constructor with an
 * inner exception rewrites the message using that entry.
 */
using System;
using System.Runtime.Serialization;
using App;

namespace Zalvedor.Nautical.Ucsx.Download
{
    [Serializable]
    public class DownloadException : Exception
    {
        #region Property
        /// <summary>
        /// Set only by the constructors that take an entry; the parameterless and serialization
        /// constructors leave it unassigned.
        /// </summary>
        public PackageEntry Download { get; private set; }
        #endregion Property

        #region Constructor
        public DownloadException()
        {
        }

        /// <summary>
        /// The message passes through unchanged here, so any title token stays literal.
        /// </summary>
        public DownloadException(PackageEntry pDownload, string pMessage) :
            base(pMessage)
        {
            Download = pDownload;
        }

        public DownloadException(PackageEntry pDownload, string pMessage, Exception pInnerException) :
            base(GetMessage(pDownload, pMessage), pInnerException)
        {
            Download = pDownload;
        }

        protected DownloadException(SerializationInfo pInfo, StreamingContext pContext) :
            base(pInfo, pContext)
        {
        }
        #endregion Constructor

        #region Methode
        /// <summary>
        /// Every occurrence of Strings.Token_Title in pMessage is replaced by the entry's
        /// Description.
        /// </summary>
        private static string GetMessage(PackageEntry pDownload, string pMessage)
        {
            string lReplaceMessage = pDownload.Description;
            return pMessage.Replace(Strings.Token_Title, lReplaceMessage);
        }
        #endregion Methode
    }
}
