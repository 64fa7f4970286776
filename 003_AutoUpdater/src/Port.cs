namespace AutoUpdater
{
    /// <summary>
    /// The kind of port a device is connected through.
    /// </summary>
    public enum Port
    {
        /// <summary>
        /// Zero is the default value, so an unset port reads as None.
        /// </summary>
        None = 0,
        Serial = 1,
        Tcp = 2,
        Udp = 3,
    }
}
