namespace AutoUpdater
{
    /// <summary>
    /// Gives access to shared application state.
    /// </summary>
    public interface IAppContext
    {
        /// <summary>
        /// Reset clears shared state; Settings and Session expose it read-only.
        /// </summary>
        void Reset();

        AppSettings Settings { get; }

        AppSession Session { get; }
    }
}
