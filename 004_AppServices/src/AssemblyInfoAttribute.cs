/*
 * Declares an attribute whose constructor accepts a string and discards it.
 */
using System;

namespace App.Services
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
