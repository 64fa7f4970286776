using System.Collections.Generic;

namespace Support
{
    /// <summary>
    /// Collects items for an array. Free drops what was collected when the result is not needed.
    /// </summary>
    internal sealed class ListBuilder<T>
    {
        private readonly List<T> items = new List<T>();

        private ListBuilder() { }

        public static ListBuilder<T> New() => new ListBuilder<T>();

        public int Count => items.Count;

        public void Add(T item) => items.Add(item);

        public void EnsureCapacity(int capacity) => items.EnsureCapacity(items.Count + capacity);

        public void Clear() => items.Clear();

        public void Free()
        {
            items.Clear();
            items.TrimExcess();
        }

        public T[] ToArray() => items.ToArray();

        public List<T>.Enumerator GetEnumerator() => items.GetEnumerator();
    }
}
