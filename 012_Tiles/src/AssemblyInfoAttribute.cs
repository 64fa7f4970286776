using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
[assembly: Tiles.AssemblyInfoAttribute("builder=zalvedor;date=2017/12/26 15:53:38;accessTransfer=True")]
namespace Tiles
{
    /// <summary>
    /// Marker attribute. The constructor ignores its string, so the assembly-level text is never
    /// read through it.
    /// </summary>
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str) : base() { }
    }
}
