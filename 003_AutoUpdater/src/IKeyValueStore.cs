namespace AutoUpdater
{
    /// <summary>
    /// Stores string values by key.
    /// </summary>
    public interface IKeyValueStore
    {
        /// <summary>
        /// Values are stored and returned only as strings.
        /// </summary>
        void SetValue(string key, string value);

        string GetValue(string key);
    }
}
