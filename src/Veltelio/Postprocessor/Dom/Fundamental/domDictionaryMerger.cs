/*
 * Presents several dictionaries as one, reading the source enumerable again on every call so that
 * dictionaries it yields later are seen. Lookups search the dictionaries in order, and the first
 * one holding a key wins. Enumeration, Keys, Values and Count cover all entries, so a key held
 * twice appears twice. Add and the indexer setter throw; Clear and Remove act on the underlying
 * dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Live dictionary over the dictionaries that an enumerable yields each time it is read.
    /// </summary>
    public class domDictionaryMerger<K, V> : IDictionary<K, V>
    {
        /// <summary>
        /// Enumerated anew by every member, so a lazy query here yields the current set of
        /// dictionaries each time.
        /// </summary>
        private readonly IEnumerable<IDictionary<K, V>> m_dictionaries;

        public domDictionaryMerger(IEnumerable<IDictionary<K, V>> a_dictionaries)
        {
            m_dictionaries = a_dictionaries;
        }

        #region IDictionary Members

        public V this[K a_key]
        {
            get
            {
                V lValue;
                if (!TryGetValue(a_key, out lValue))
                {
                    throw new KeyNotFoundException();
                }
                return lValue;
            }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Keys and Values are copied lists taken now; later changes to the sources don't show in
        /// them.
        /// </summary>
        public ICollection<K> Keys { get { return this.Select(o => o.Key).ToList(); } }

        public ICollection<V> Values { get { return this.Select(o => o.Value).ToList(); } }

        /// <summary>
        /// With dictionaries {a} and {a, b}, Count is 3 and Keys holds a twice.
        /// </summary>
        public int Count { get { return m_dictionaries.Sum(o => o.Count); } }

        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Not supported: there is no dictionary to choose.
        /// </summary>
        public void Add(K a_key, V a_value) { throw new NotSupportedException(); }

        public void Add(KeyValuePair<K, V> a_item) { throw new NotSupportedException(); }

        public void Clear()
        {
            // ToList reads the dictionaries once before any of them is cleared.
            foreach (IDictionary<K, V> lDictionary in m_dictionaries.ToList())
            {
                lDictionary.Clear();
            }
        }

        public bool Contains(KeyValuePair<K, V> a_item) { return m_dictionaries.Any(o => o.Contains(a_item)); }

        public bool ContainsKey(K a_key) { return m_dictionaries.Any(o => o.ContainsKey(a_key)); }

        public void CopyTo(KeyValuePair<K, V>[] a_array, int a_index) { this.ToList().CopyTo(a_array, a_index); }

        /// <summary>
        /// Removes the key from the dictionary that holds it.
        /// </summary>
        public bool Remove(K a_key)
        {
            // Only the first dictionary holding the key loses it; a later dictionary with the same
            // key keeps it, and lookups then find that one.
            IDictionary<K, V> lDictionary = m_dictionaries.FirstOrDefault(o => o.ContainsKey(a_key));
            return lDictionary != null && lDictionary.Remove(a_key);
        }

        /// <summary>
        /// Removes only when some dictionary holds this exact pair; the key is then taken from the
        /// first dictionary holding it.
        /// </summary>
        public bool Remove(KeyValuePair<K, V> a_item) { return Contains(a_item) && Remove(a_item.Key); }

        public bool TryGetValue(K a_key, out V a_value)
        {
            foreach (IDictionary<K, V> lDictionary in m_dictionaries)
            {
                if (lDictionary.TryGetValue(a_key, out a_value))
                {
                    return true;
                }
            }
            // No dictionary had the key, so the out value is default(V), such as null or 0.
            a_value = default(V);
            return false;
        }

        /// <summary>
        /// Lazy: the dictionaries are read as the caller steps through the entries.
        /// </summary>
        public IEnumerator<KeyValuePair<K, V>> GetEnumerator() { return m_dictionaries.SelectMany(o => o).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion
    }
}
