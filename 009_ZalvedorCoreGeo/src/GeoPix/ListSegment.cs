using System;
using System.Collections;
using System.Collections.Generic;

namespace Zalvedor.Core.Geo.GeoPix
{
    /// <summary>
    /// A view of <c>count</c> items of a list from <c>start</c> on, like ArraySegment for a List.
    /// Items can be replaced through it; its length is fixed.
    /// </summary>
    public readonly struct ListSegment<T> : IList<T>, IReadOnlyList<T>
    {
        private readonly List<T> _list;
        private readonly int _start, _count;

        public ListSegment(List<T> list, int start, int count)
        {
            if (list == null) throw new ArgumentNullException(nameof(list));
            if (start < 0 || count < 0 || start + count > list.Count) throw new ArgumentOutOfRangeException(nameof(count));
            _list = list;
            _start = start;
            _count = count;
        }

        public int Count => _count;
        public bool IsReadOnly => false;

        public T this[int index]
        {
            get => _list[Check(index)];
            set => _list[Check(index)] = value;
        }

        private int Check(int index)
        {
            if ((uint)index >= (uint)_count) throw new ArgumentOutOfRangeException(nameof(index));
            return _start + index;
        }

        public int IndexOf(T item)
        {
            int i = _list.IndexOf(item, _start, _count);
            return i < 0 ? -1 : i - _start;
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public void CopyTo(T[] array, int arrayIndex) => _list.CopyTo(_start, array, arrayIndex, _count);

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < _count; i++)
            {
                yield return _list[_start + i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        void IList<T>.Insert(int index, T item) => throw new NotSupportedException();
        void IList<T>.RemoveAt(int index) => throw new NotSupportedException();
        void ICollection<T>.Add(T item) => throw new NotSupportedException();
        void ICollection<T>.Clear() => throw new NotSupportedException();
        bool ICollection<T>.Remove(T item) => throw new NotSupportedException();
    }
}
