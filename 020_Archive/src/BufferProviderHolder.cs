namespace Archive
{
    internal sealed class BufferProviderHolder
    {
        /// <summary>
        /// Static slot shared process-wide; it holds null until something assigns it.
        /// </summary>
        internal static KeyMaterial Provider;
    }
}
