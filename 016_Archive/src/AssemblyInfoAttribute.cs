/*
 * Assembly-level attribute that may be applied repeatedly and takes one string.
 */
namespace Archive {
    using System;

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true)]
    internal class AssemblyInfoAttribute : Attribute {

        public AssemblyInfoAttribute(string str) {
        }
    }
}
