/*
 * Keeps a one-to-one mapping between old and new names in two dictionaries, one keyed by new name
 * and one by old name. Every mutating method updates both together, so lookups agree in both
 * directions. Enumeration yields pairs with the new name as key and the old name as value, and
 * case sensitivity is fixed when the mapping is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PelteRia.Utility.Base.Algorithm
{
	public class ListMapping : IListMapping
	{
		private Dictionary<string, string> _MappingNewToOld;

		private Dictionary<string, string> _MappingOldToNew;

		public ListMapping(bool ignoreCase = false)
		{
			Construct(null, ignoreCase);
		}

		public ListMapping(IListMapping mapping, bool ignoreCase = false)
		{
			Construct(mapping, ignoreCase);
		}

		/// <summary>
		/// Copies pairs from another mapping, where Key is the new name and Value the old one. A
		/// repeated new or old name makes Dictionary.Add throw ArgumentException.
		/// </summary>
		private void Construct(IListMapping mapping, bool ignoreCase)
		{
			_MappingNewToOld = new Dictionary<string, string>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
			_MappingOldToNew = new Dictionary<string, string>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);

			if (mapping != null)
			{
				foreach (var map in mapping)
				{
					_MappingNewToOld.Add(map.Key, map.Value);
					_MappingOldToNew.Add(map.Value, map.Key);
				}
			}

		}

		/// <summary>
		/// Throws ArgumentException if either name is already mapped, which is why MatchList checks
		/// Contains before calling it.
		/// </summary>
		public void Add(string oldName, string newName)
		{
			_MappingNewToOld.Add(newName, oldName);
			_MappingOldToNew.Add(oldName, newName);
		}

		public void Clear()
		{
			_MappingNewToOld.Clear();
			_MappingOldToNew.Clear();
		}

		public bool ContainsKey(string key, bool keyIsNewName = true)
		{
			if (keyIsNewName)
			{
				return _MappingNewToOld.ContainsKey(key);
			}
			else
			{
				return _MappingOldToNew.ContainsKey(key);
			}
		}

		public int Count
		{
			get { return _MappingNewToOld.Count; }
		}

		public bool TryGetValue(string key, out string value, bool keyIsNewName = true)
		{
			if (keyIsNewName)
			{
				return _MappingNewToOld.TryGetValue(key, out value);
			}
			else
			{
				return _MappingOldToNew.TryGetValue(key, out value);
			}
		}

		public string GetValue(string key, bool keyIsNewName = true)
		{
			if (keyIsNewName)
			{
				return _MappingNewToOld[key];
			}
			else
			{
				return _MappingOldToNew[key];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _MappingNewToOld.GetEnumerator();
		}

		IEnumerator<KeyValuePair<string, string>> IEnumerable<KeyValuePair<string, string>>.GetEnumerator()
		{
			return _MappingNewToOld.GetEnumerator();
		}



		/// <summary>
		/// True when either name already occurs on either side, meaning that adding the pair would
		/// collide: p is checked as a new and as an old name, and so is p_2. Example: with new "B"
		/// mapped to old "A", Contains("A", "X") is true.
		/// </summary>
		public bool Contains(string p, string p_2)
		{
			if (_MappingNewToOld.ContainsKey(p))
				return true;
			if (_MappingOldToNew.ContainsKey(p_2))
				return true;
			if (_MappingNewToOld.ContainsKey(p_2))
				return true;
			if (_MappingOldToNew.ContainsKey(p))
				return true;
			return false;
		}


		/// <summary>
		/// Merges pairs from other and skips any whose new or old name is already present. Returns
		/// true only if at least one pair was added.
		/// </summary>
		public bool Add(IListMapping other)
		{
			var mappingChanged = false;
			foreach (var mapping in other)
			{
				if (!_MappingNewToOld.ContainsKey(mapping.Key) && !_MappingOldToNew.ContainsKey(mapping.Value))
				{
					_MappingNewToOld.Add(mapping.Key, mapping.Value);
					_MappingOldToNew.Add(mapping.Value, mapping.Key);
					mappingChanged = true;
				}
			}
			return mappingChanged;
		}
	}
}
