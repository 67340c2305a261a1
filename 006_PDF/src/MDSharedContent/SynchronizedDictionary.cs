using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MDSharedContent
{
    /// <summary>
    /// A dictionary that several threads may use at once. Reading a missing key gives the default
    /// value instead of throwing.
    /// </summary>
    public class SynchronizedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();

        public TValue this[TKey key]
        {
            get
            {
                lock (items)
                    return items.TryGetValue(key, out var value) ? value : default(TValue);
            }
            set
            {
                lock (items)
                    items[key] = value;
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            lock (items)
                return items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
