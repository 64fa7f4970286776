using System;
using System.Collections.Generic;
using System.Linq;
using SE = System.Xml;
using System.Collections;


namespace App.Checksums
{
    public static partial class SequenceExtensions
    {
        #region Distint
        /// <summary>
        /// Returns the elements of the first sequence that have no equal element in the second sequence.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="comparer"></param>
        /// <returns></returns>
        public static IEnumerable<T> ExceptUsing<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, T, bool> comparer)
        {
            return first.Except(second, new DelegateComparer<T>(comparer));
        }
        /// <summary>
        /// Class to store LAmda for Except function
        /// </summary>
        /// <typeparam name="T"></typeparam>
        private sealed partial class DelegateComparer<T> : IEqualityComparer<T>
        {
            /// <summary>
            /// Comparison delegate.
            /// </summary>
            private readonly Func<T, T, bool> funcEquals;
            /// <summary>
            /// Hashing delegate.
            /// </summary>
            private readonly Func<T, int> funcHashing;
            /// <summary>
            /// Constructor of the class.
            /// </summary>
            /// <param name="funcEquals">Comparison delegate.</param>
            /// <param name="funcHashing">Hashing delegate.</param>
            public DelegateComparer(Func<T, T, bool> funcEquals, Func<T, int> funcHashing)
            {
                // Both delegates are required. Items that funcEquals treats as equal must get the
                // same value from funcHashing, or hash-based operators such as Except will not
                // pair them.
                if (funcEquals == null)
                    throw new ArgumentNullException("funcEquals");

                if (funcHashing == null)
                    throw new ArgumentNullException("funcHashing");

                this.funcEquals = funcEquals;
                this.funcHashing = funcHashing;
            }
            /// <summary>
            /// Checks the equality of two objects.
            /// </summary>
            /// <param name="x">First object to check.</param>
            /// <param name="y">Second object to check.</param>
            /// <returns></returns>
            public bool Equals(T x, T y)
            {
                return this.funcEquals(x, y);
            }
            /// <summary>
            /// Generates a hashcode for an object.
            /// </summary>
            /// <param name="obj">The object to generate the header.</param>
            /// <returns></returns>
            public int GetHashCode(T obj)
            {
                return this.funcHashing(obj);
            }
        }
        #endregion

        #region ThrottleBy
        /// <summary>
        /// Returns items while their date lies within the interval from the first item's date.
        /// </summary>
        /// <typeparam name="TSource">Items in enumerable.</typeparam>
        /// <param name="source"></param>
        /// <param name="valueSelector">Gets date value from item.</param>
        /// <param name="interval">Interval searched within a minimum time</param>
        /// <returns></returns>
        public static IEnumerable<TSource> ThrottleBy<TSource>(
          this IEnumerable<TSource> source,
          Func<TSource, DateTime> valueSelector,
          TimeSpan interval)
        {
            DateTime minDate = DateTime.MinValue;

            foreach (var item in source)
            {
                var currDate = valueSelector(item);

                // DateTime.MinValue marks that no start date is set yet, so a first item whose
                // date is exactly MinValue does not fix the window, and the next item's date
                // becomes the start instead.
                if (minDate == DateTime.MinValue)
                    minDate = currDate;
                else if ((currDate - minDate) >= interval)
                    yield break;

                yield return item;
            }
        }
        #endregion ThrottleBy
        #region Distinct
        /// <summary>
        /// Returns the first item for each distinct key.
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="source"></param>
        /// <param name="keySelector"></param>
        /// <returns></returns>
        public static IEnumerable<TSource> DistinctBy<TSource, TField>(this IEnumerable<TSource> source,
            Func<TSource, TField> keySelector)
        {
            // The set is created once per enumeration, so each new enumeration starts with no keys
            // seen. Keys use their default equality, and the first item with a given key is the
            // one returned.
            HashSet<TField> hs = new HashSet<TField>();

            foreach (var item in source)
                if (hs.Add(keySelector(item)))
                    yield return item;
        }
        #endregion

        /// <summary>
        /// Returns every item of the sequence except the last one.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static IEnumerable<T> AllButLast<T>(this IEnumerable<T> source)
        {
            using (var enumerator = source.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                    yield break;

                T previous = enumerator.Current;

                // One item is always held back, so the last item is never returned. Input 1, 2, 3
                // gives 1, 2. An empty or one-item sequence gives nothing.
                while (enumerator.MoveNext())
                {
                    // Yielding before reading the next item keeps the output lazy and advances the
                    // source one step at a time.
                    yield return previous;
                    previous = enumerator.Current;
                }
            }
        }

        /// <summary>
        /// Returns items up to and including the first item that matches the predicate.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static IEnumerable<T> TakeThroughFirstMatch<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (var item in source)
            {
                // The item is yielded before the predicate runs, so the matching item is included
                // and the caller receives it before the predicate is evaluated on it.
                yield return item;

                if (predicate(item))
                    yield break;
            }
        }
    }
}
