namespace App
{
    /// <summary>
    /// Gives the loader that sends a request to the chart service and returns its response.
    /// </summary>
    public interface IBlobStore
    {
        internal IFileLoader Client { get; }
    }
}
