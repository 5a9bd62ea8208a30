// -----------------------------------------------------------------------------
//  HEADER
//  KEYWORDS:        ASAP
//  DESCRIPTION:     Internal C# source file for implementation of Internal
//                     ASAP2 objects.
//
// -----------------------------------------------------------------------------

using System;
using System.Collections;
using System.Collections.Generic;

using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
	/// <summary>
	/// Multi-map from a name key to a list of items, so several items may share the same name.
	/// Items are added under their Name or under an explicit key, and are removed by reference
	/// identity.
	/// </summary>
	public class NamedItemCollection<T> : IEnumerable<KeyValuePair<string, List<T>>> where T : INamedItem
	{
		private readonly Dictionary<string, List<T>> mDictionary = new Dictionary<string, List<T>>();

		/// <summary>
		/// Reading an unknown key creates and stores an empty list, so after the read ContainsKey
		/// returns true for it and Keys includes it.
		/// </summary>
		public ICollection<T> this[string key]
		{
			get
			{
				if (key == null)
				{
					throw new ArgumentNullException(nameof(key));
				}
				if (!mDictionary.ContainsKey(key))
				{
					mDictionary[key] = new List<T>();
				}
				return mDictionary[key];
			}
		}

		public ICollection<string> Keys
		{
			get { return mDictionary.Keys; }
		}

		public ICollection<List<T>> Values
		{
			get { return mDictionary.Values; }
		}

		/// <summary>
		/// Sums the sizes of all lists, so the count is of items rather than of keys.
		/// </summary>
		public int Count
		{
			get
			{
				int count = 0;
				foreach (var keyAndList in mDictionary)
				{
					count += keyAndList.Value.Count;
				}
				return count;
			}
		}

		IEnumerator<KeyValuePair<string, List<T>>> IEnumerable<KeyValuePair<string, List<T>>>.GetEnumerator()
		{
			return mDictionary.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mDictionary.GetEnumerator();
		}

		/// <summary>
		/// Returns the earliest-added item for the name, or default(T) (null for reference types)
		/// when the key is missing or its list is empty. A null name makes TryGetValue throw.
		/// </summary>
		public T FindFirst(string name)
		{
			List<T> list;
			mDictionary.TryGetValue(name, out list);
			if (list != null && list.Count > 0)
			{
				return list[0];
			}
			return default(T);
		}

		public IEnumerable<T> Enumerate()
		{
			foreach (var keyAndList in mDictionary)
			{
				foreach (var item in keyAndList.Value)
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// The key is value.Name; a null Name makes the indexer throw ArgumentNullException.
		/// </summary>
		public void Add(T value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}
			this[value.Name].Add(value);
		}

		/// <summary>
		/// The key may differ from value.Name, but Remove looks items up by Name, so an item stored
		/// under another key is not found by Remove.
		/// </summary>
		internal void Add(T value, string key)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}
			if (key == null)
			{
				throw new ArgumentNullException(nameof(key));
			}
			this[key].Add(value);
		}

		/// <summary>
		/// Removes every list entry that is the same object as item, scanning backwards so that
		/// RemoveAt does not shift entries still to be checked. A key whose list becomes empty is
		/// dropped.
		/// </summary>
		public bool Remove(T item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("value");
			}
			List<T> list;
			mDictionary.TryGetValue(item.Name, out list);
			bool result = false;
			if (list != null)
			{
				for (int index = list.Count - 1; index >= 0; index--)
				{
					if (ReferenceEquals(list[index], item))
					{
						list.RemoveAt(index);
						result = true;
					}
				}
				if (list.Count == 0)
				{
					mDictionary.Remove(item.Name);
				}
			}
			return result;
		}

		/// <summary>
		/// Drops the key together with its whole list and returns false if the key was not present.
		/// </summary>
		public bool RemoveAll(string key)
		{
			if (key == null)
			{
				throw new ArgumentNullException(nameof(key));
			}
			return mDictionary.Remove(key);
		}

		public void Clear()
		{
			mDictionary.Clear();
		}

		public bool ContainsKey(string key)
		{
			if (key == null)
			{
				throw new ArgumentNullException(nameof(key));
			}
			return mDictionary.ContainsKey(key);
		}

		/// <summary>
		/// Checks if the given item has a collision with an existing with the same name.
		/// </summary>
		public bool ContainsItem(string key, T item)
		{
			if (key == null)
			{
				throw new ArgumentNullException(nameof(key));
			}
			// Reports a collision when the key holds more than one item, or holds one item that is
			// not IsEqual to item. A missing key or an empty list reports no collision.
			List<T> list;
			if (mDictionary.TryGetValue(key, out list))
			{
				if (list.Count > 1)
					return true;
				if (list.Count == 0)
					return false;
				return !list[0].IsEqual(item);
			}
			return false;
		}
	}

}
