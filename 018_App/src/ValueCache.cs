using System;
using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// Keeps the values made by a factory, one per key, until they are removed.
    /// </summary>
    internal sealed class ValueCache<TKey, TValue>
    {
        private readonly Func<TKey, TValue> factory;
        private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

        public ValueCache(Func<TKey, TValue> factory)
        {
            this.factory = factory;
        }

        public TValue this[TKey key]
        {
            get
            {
                lock (values)
                {
                    TValue value;
                    if (!values.TryGetValue(key, out value))
                    {
                        value = factory(key);
                        values.Add(key, value);
                    }
                    return value;
                }
            }
        }

        public bool Remove(TKey key)
        {
            lock (values)
            {
                return values.Remove(key);
            }
        }
    }
}
