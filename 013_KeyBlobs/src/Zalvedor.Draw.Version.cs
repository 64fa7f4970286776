/*
 * Sets assembly metadata and lets three named assemblies use internal members such as FromArgb.
 * The attribute's constructor discards its string.
 */
using System.Reflection;
using Zalvedor.Draw;
[assembly:AssemblyInfoAttribute("Zalvedor.Draw")]
[assembly:AssemblyFileVersion("17.6.0.8")]
[assembly:System.Runtime.CompilerServices.InternalsVisibleTo("014_ZalvedorGeoTiles")]
[assembly:System.Runtime.CompilerServices.InternalsVisibleTo("015_AppCore")]
[assembly:System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace Zalvedor.Draw
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
