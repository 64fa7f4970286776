using System;

namespace Support
{
    /// <summary>
    /// Marks structs whose layout is read straight from or handed to binary data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct)]
    internal sealed class InteropMarkerAttribute : Attribute
    {
    }
}
