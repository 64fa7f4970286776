using System.Resources;

namespace Archive
{
    /// <summary>
    /// Message texts of the writer, read from the assembly's LanguageResources resource (not in the
    /// tree, so a read fails at first use).
    /// </summary>
    internal sealed class LanguageResources
    {
        private static readonly ResourceManager Manager = new ResourceManager("Archive.LanguageResources", typeof(LanguageResources).Assembly);

        internal static string TypeMayNotBeInstantiatedProperly
        {
            get { return Manager.GetString("TypeMayNotBeInstantiatedProperly"); }
        }

        internal static string ErrorWritingValue
        {
            get { return Manager.GetString("ErrorWritingValue"); }
        }
    }
}
