/*
 * Holds one assembly-wide, shared static enumerator of names.
 */
using System.Collections.Generic;

namespace App
{
    internal sealed class NameList
    {
        internal static IEnumerator<string> CachedNames;
    }
}
