using System.Collections.Generic;

namespace Default.Utils
{
    /// <summary>
    /// A key with a value. Any pair also serves as a comparer by key, so a list sorted with one of
    /// its own pairs runs from the lowest key.
    /// </summary>
    public class ValuePair<K, V> : IComparer<ValuePair<K, V>>
    {
        public K Key;
        public V Value;

        public ValuePair(K key, V value)
        {
            Key = key;
            Value = value;
        }

        public int Compare(ValuePair<K, V> x, ValuePair<K, V> y)
        {
            return Comparer<K>.Default.Compare(x.Key, y.Key);
        }
    }
}
