using System.Resources;

namespace App.Properties
{
    /// <summary>
    /// Strings of the Properties.Resources manifest, which is not in the tree: the first read throws.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager Manager = new ResourceManager("App.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>The service API version sent with each request.</summary>
        internal static string DefaultApiVersion => Manager.GetString("DefaultApiVersion");
    }
}
