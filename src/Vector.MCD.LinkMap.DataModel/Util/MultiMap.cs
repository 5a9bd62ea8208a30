/*
 * Maps each key to a list of values that keeps insertion order and allows duplicates.
 * GetValuesForKey hands out a copy, while the indexer and TryGetValue expose the stored list
 * itself, so changes made through them alter the map.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vector.MCD.LinkMap.DataModel.Util
{
    public class MultiMap<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> mDictKey2Values = new Dictionary<TKey, List<TValue>>();

        public void Add(TKey key, TValue value)
        {
            List<TValue> list;
            if (mDictKey2Values.TryGetValue(key, out list))
            {
                list.Add(value);
                return;
            }
            list = new List<TValue> { value };
            mDictKey2Values[key] = list;
        }

        public void Remove(TKey key)
        {
            mDictKey2Values.Remove(key);
        }

        public IEnumerable<TKey> Keys { get { return mDictKey2Values.Keys; } }

        public IList<TValue> GetValuesForKey(TKey key)
        {
            List<TValue> list;
            return mDictKey2Values.TryGetValue(key, out list) ? list.ToList() : new List<TValue>();
        }

        /// <summary>
        /// An unknown key is added with an empty list, so the caller can append to the result and
        /// the values stay under that key; Count then includes the key.
        /// </summary>
        public IList<TValue> this[TKey key]
        {
            get
            {
                List<TValue> list;
                if (mDictKey2Values.TryGetValue(key, out list))
                    return list;
                list = new List<TValue>();
                mDictKey2Values.Add(key, list);
                return list;
            }
        }

        /// <summary>
        /// Leaves valueList null when the key is absent. The method returns nothing, so callers
        /// must test the list for null.
        /// </summary>
        public void TryGetValue(TKey key, out List<TValue> valueList)
        {
            valueList = null;
            mDictKey2Values.TryGetValue(key, out valueList);
            return;
        }

        public void Clear()
        {
            mDictKey2Values.Clear();
        }

        /// <summary>
        /// Counts keys, not the values stored under them.
        /// </summary>
        public int Count()
        {
            return mDictKey2Values.Count;
        }
    }

}
