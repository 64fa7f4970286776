/*
 * Declares assembly title, product and version metadata, plus an internal attribute type whose
 * constructor ignores its string argument.
 */
using System.Reflection;
[assembly: AssemblyTitle("Zalvedor.Core.Geo")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyProduct("Zalvedor.Core.Geo")]
[assembly: AssemblyVersion("0.2.1.0")]
[assembly: AssemblyFileVersion("0.2.1.0")]
namespace Geometry {
    internal class AssemblyInfoAttribute : System.Attribute{public AssemblyInfoAttribute(string str){}}
}
