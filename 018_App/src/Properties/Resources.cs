namespace App.Properties
{
    /// <summary>
    /// Settings of this library.
    /// </summary>
    internal static class Resources
    {
        /// <summary>The service API version sent with each request.</summary>
        internal const string DefaultApiVersion = "1.0";
    }
}
