using System.Reflection;
using KeyBlobs;
[assembly:AssemblyInfoAttribute("Zalvedor.Draw")]
[assembly:AssemblyFileVersion("17.6.0.8")]

namespace KeyBlobs
{
    /// <summary>
    /// Attribute takes a name string but stores nothing from it.
    /// </summary>
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
