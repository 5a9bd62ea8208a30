/*
 * Contract for a two-way mapping between old and new names. Lookups take a flag saying whether the
 * key is a new or an old name, and enumeration yields name pairs.
 */
using System.Collections;
using System.Collections.Generic;

namespace PelteRia.Utility.Base.Algorithm
{
	public interface IListMapping : IEnumerable<KeyValuePair<string, string>>
	{
		void Add(string oldName, string newName);
		void Clear();
		bool ContainsKey(string key, bool keyIsNewName = true);
		int Count { get; }
		bool TryGetValue(string key, out string value, bool keyIsNewName);
		string GetValue(string key, bool keyIsNewName);
		bool Add(IListMapping other);
    }
}
