/*
 * Attribute taking one string, which the constructor ignores and never stores.
 */
using System;
using System.Security;

namespace Zalvedor.Draw.Cvc
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
