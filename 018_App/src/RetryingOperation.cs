namespace App
{
    #region Usings

    using System;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    #endregion

    #region RetryingOperation

    /// <summary>
    /// Abstract base class for file loaders that retry failed requests.
    /// </summary>
    internal abstract class RetryingOperation : IFileLoader
    {
        #region Fields

        /// <summary>
        /// The TokenHolder instance needed in order for the loader to authenticate its
        /// requests to the back end server.
        /// </summary>
        private PageGate m_nTokenHolder;
        #endregion

        internal abstract Task<IDownloadSource> AttemptAsync(
            ApiRequest a_aoRequest,
            CancellationToken a_aoToken
            );

        #region Construction

        /// <summary>
        /// Initializes an instance of the RetryingOperation class.
        /// </summary>
        /// <param name="a_aoSource">
        /// The UpdateSource to use for authenticating requests from this loader. 
        /// </param>
        internal RetryingOperation(
            UpdateSource a_aoSource
            )
        {
            InitializeTokenHolder(a_aoSource);
        }

        /// <summary>
        /// Creates the TokenHolder for the given source.
        /// </summary>
        protected void InitializeTokenHolder(
            UpdateSource a_aoSource
            )
        {
            // This is protected so derived loaders can replace the token holder for a different
            // source.
            TokenHolder = new PageGate(a_aoSource);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Getter for the TokenHolder member.
        /// </summary>
        protected PageGate TokenHolder
        {
            get { return m_nTokenHolder; }
            private set { m_nTokenHolder = value; }
        }
        #endregion

        /// <summary>
        /// Method to return the TimeSpan to wait before creating the n'th retry
        /// </summary>
        protected TimeSpan GetBackoffDelay(int a_iPrevAttempts)
        {
            // The first attempt never waits.
            if (a_iPrevAttempts == 0)
                return TimeSpan.Zero;
        
            // Waits double per retry: one prior attempt gives 2 << 1 = 4 seconds, nine give 1024
            // seconds. Masking with 15 keeps the shift in 0..15, so the delay can never overflow;
            // past 15 attempts the sequence starts over.
            return TimeSpan.FromSeconds(2 << (a_iPrevAttempts & 15));
        }

        #region Fields

        /// <summary>
        /// The maximum number of attempts.
        /// </summary>
        protected int MaxRetries => 10;

        #endregion

        #region Methods

        async Task<IDownloadSource> IFileLoader.LoadFileAsync( 
            ApiRequest a_aoRequest,
            CancellationToken a_aoToken
            )
        {
            IDownloadSource aoRet = null;

            // MaxRetries counts every attempt, including the first, so there are at most 10 calls
            // to AttemptAsync.
            for (var n = 0; n < MaxRetries; ++n)
            {
                if (n > 0)
                {
                    await Task.Delay(GetBackoffDelay(n), a_aoToken).ConfigureAwait(false);
                }

                aoRet = await AttemptAsync(
                    a_aoRequest, a_aoToken
                    ).ConfigureAwait(false);

                // An unauthorized reply refreshes the token and uses up one attempt. The next try
                // then runs after the usual backoff, and IsComplete is not checked for that reply.
                if (a_aoRequest.UseToken == Mode.Required && aoRet.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await TokenHolder.PrefetchAsync();
                    continue;
                }

                // Any other incomplete reply is retried until the attempts run out.
                if (aoRet.IsComplete)
                {
                    return aoRet;
                }
            }

            // aoRet is set here because the loop body runs at least once. An unauthorized last
            // reply is reported separately from other failures.
            if (a_aoRequest.UseToken == Mode.Required && aoRet.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new Exception("Request was not authorized");
            }

            aoRet.Reset();
            throw new Exception("Failed to process queue item");
        }
        #endregion
    }

    #endregion
}
