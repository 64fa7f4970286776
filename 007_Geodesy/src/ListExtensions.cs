/*
 * Index-based helpers for List<T> that read the first or last element, test for emptiness by
 * count, and return the first index matching a predicate, or -1 if none matches.
 */
using System;
using System.Collections.Generic;

namespace Geodesy
{
    public static class ListExtensions
    {
        public static T Last<T>(this List<T> l)
        {
            // An empty list makes the index -1, which throws.
            return l[l.Count - 1];
        }
        public static int FindIndex<T>(this List<T> l, Func<T, bool> f)
        {
            for (int i = 0; i < l.Count; i += 1)
            {
                if (f(l[i])) {
                    return i;
                }
            }
            return -1;
        }
        public static T First<T>(this List<T> l)
        {
            return l[0];
        }
        public static bool Any<T>(this List<T> l)
        {
            return l.Count > 0;
        }
    }
}
