/*
 * Maps four of the resolved key texts, all also requested in ListTables.Keys, to resolved integer
 * codes; the dictionary is filled during type initialization, where a duplicate key would throw.
 */
using System.Collections.Generic;
namespace Archive
{
    public sealed class StringCodes
    {
        internal static Dictionary<string, int> CodesByName = new Dictionary<string, int>
         {
             {TextResolver.GetText(2507), IntConstantResolver.GetValue(3692)},
             {TextResolver.GetText(2842), IntConstantResolver.GetValue(3696)},
             {TextResolver.GetText(2764), IntConstantResolver.GetValue(3700)},
             {TextResolver.GetText(3085), IntConstantResolver.GetValue(3704)},
         };
    }
}
