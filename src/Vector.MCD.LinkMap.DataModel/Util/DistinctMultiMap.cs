/*
 * Maps each key to a set of distinct values, backed by a dictionary of HashSets, so adding a value
 * already stored under that key has no effect. Readers get copies as lists, and their order
 * follows HashSet enumeration, which is not guaranteed to be insertion order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vector.MCD.LinkMap.DataModel.Util
{
    public class DistinctMultiMap<TKey, TValue>
    {
        private readonly Dictionary<TKey, HashSet<TValue>> mDictKey2Values = new Dictionary<TKey, HashSet<TValue>>();

        public void Add(TKey key, TValue value)
        {
            HashSet<TValue> list;
            if (mDictKey2Values.TryGetValue(key, out list))
            {
                list.Add(value);
                return;
            }
            list = new HashSet<TValue> {value};
            mDictKey2Values[key] = list;
        }

        public void Remove(TKey key)
        {
            mDictKey2Values.Remove(key);
        }

        public ICollection<TKey> Keys { get { return mDictKey2Values.Keys; } }

        public bool ContainsKey(TKey key)
        {
            return mDictKey2Values.ContainsKey(key);
        }


        public IList<TValue> GetValuesForKey(TKey key)
        {
            HashSet<TValue> list;
            return mDictKey2Values.TryGetValue(key, out list) ? list.ToList() : new List<TValue>();
        }

        /// <summary>
        /// Unlike GetValuesForKey, reading an unknown key registers it with an empty set, so
        /// ContainsKey and Keys then include it. The returned list is a copy, so adding to it does
        /// not change the map.
        /// </summary>
        public IList<TValue> this[TKey key]
        {
            get
            {
                HashSet<TValue> list;
                if (mDictKey2Values.TryGetValue(key, out list))
                    return list.ToList();
                list = new HashSet<TValue>();
                mDictKey2Values.Add(key, list);
                return list.ToList();
            }
        }

        public void Clear()
        {
            mDictKey2Values.Clear();
        }
    }
}
