/*
 * Holds two static dictionaries keyed by twenty resolved texts, listed with the same GetText
 * arguments in the same order, giving each key a primary and a secondary text. Both are filled by
 * field initializers when the type is first used; a repeated key would make Add throw and the type
 * fail to initialize.
 */
using System.Collections.Generic;
namespace Archive
{
    public sealed class StringMaps
    {
        /// <summary>
        /// Values may repeat: the texts for 2880, 2910 and 3133 all map to the text resolved for
        /// 2889.
        /// </summary>
        public static Dictionary<string, string> PrimaryStrings = new Dictionary<string, string>
         {
             {TextResolver.GetText(2201), ""},
             {TextResolver.GetText(2210), TextResolver.GetText(2219)},
             {TextResolver.GetText(2379), TextResolver.GetText(2388)},
             {TextResolver.GetText(2507), TextResolver.GetText(2516)},
             {TextResolver.GetText(2625), TextResolver.GetText(2634)},
             {TextResolver.GetText(2764), TextResolver.GetText(2773)},
             {TextResolver.GetText(2842), TextResolver.GetText(2851)},
             {TextResolver.GetText(2880), TextResolver.GetText(2889)},
             {TextResolver.GetText(2910), TextResolver.GetText(2889)},
             {TextResolver.GetText(2919), TextResolver.GetText(2928)},
             {TextResolver.GetText(2959), TextResolver.GetText(2968)},
             {TextResolver.GetText(2997), TextResolver.GetText(3006)},
             {TextResolver.GetText(3047), TextResolver.GetText(3056)},
             {TextResolver.GetText(3085), TextResolver.GetText(3094)},
             {TextResolver.GetText(3133), TextResolver.GetText(2889)},
             {TextResolver.GetText(3142), TextResolver.GetText(3151)},
             {TextResolver.GetText(3202), TextResolver.GetText(3211)},
             {TextResolver.GetText(3240), TextResolver.GetText(3249)},
             {TextResolver.GetText(3270), TextResolver.GetText(3279)},
             {TextResolver.GetText(3310), TextResolver.GetText(3319)},
         };

        /// <summary>
        /// Built from the same GetText keys as PrimaryStrings, so the two line up unless either is
        /// altered at run time through its public field. Values repeat here too: 2959, 3047, 3202
        /// and 3310 all map to the text for 3703.
        /// </summary>
        public static Dictionary<string, string> SecondaryStrings = new Dictionary<string, string>
         {
             {TextResolver.GetText(2201), TextResolver.GetText(3348)},
             {TextResolver.GetText(2210), TextResolver.GetText(3359)},
             {TextResolver.GetText(2379), TextResolver.GetText(3450)},
             {TextResolver.GetText(2507), TextResolver.GetText(3503)},
             {TextResolver.GetText(2625), TextResolver.GetText(3526)},
             {TextResolver.GetText(2764), TextResolver.GetText(3587)},
             {TextResolver.GetText(2842), TextResolver.GetText(3634)},
             {TextResolver.GetText(2880), TextResolver.GetText(3661)},
             {TextResolver.GetText(2910), TextResolver.GetText(3661)},
             {TextResolver.GetText(2919), TextResolver.GetText(3676)},
             {TextResolver.GetText(2959), TextResolver.GetText(3703)},
             {TextResolver.GetText(2997), TextResolver.GetText(3724)},
             {TextResolver.GetText(3047), TextResolver.GetText(3703)},
             {TextResolver.GetText(3085), TextResolver.GetText(3749)},
             {TextResolver.GetText(3133), TextResolver.GetText(3661)},
             {TextResolver.GetText(3142), TextResolver.GetText(3784)},
             {TextResolver.GetText(3202), TextResolver.GetText(3703)},
             {TextResolver.GetText(3240), TextResolver.GetText(3809)},
             {TextResolver.GetText(3270), TextResolver.GetText(3822)},
             {TextResolver.GetText(3310), TextResolver.GetText(3703)},
         };
    }
}
