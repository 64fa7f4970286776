namespace Archive
{
    public sealed partial class ArchiveBuilder
    {
        /// <summary>
        /// Stores one tagged value in the current value group.
        /// </summary>
        private void Add(string tag, object value)
        {
            Current.Add(new StoredValue(tag, value));
        }
    }
}
