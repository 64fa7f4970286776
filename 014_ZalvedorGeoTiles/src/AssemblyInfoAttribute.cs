using System;
using System.Security;

namespace Zalvedor.Geo.Tiles
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
