namespace Archive
{
    /// <summary>
    /// The key a pack's encrypted cells are written back with.
    /// </summary>
    public sealed class CellKeySource
    {
        public CellKeySource(ulong key)
        {
            Key = key;
        }

        public ulong Key { get; private set; }
    }
}
