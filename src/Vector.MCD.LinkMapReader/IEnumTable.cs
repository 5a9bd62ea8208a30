/*
 * Abstract base for a named table that holds a list of IEnumTablePair entries; each subclass
 * provides the storage behind both properties.
 */
using System.Collections.Generic;

namespace Vector.MCD.LinkMapReader
{
	public abstract class IEnumTable
	{
		public abstract string Name
		{
			get;
			set;
		}

		public abstract List<IEnumTablePair> EnumTablePairs
		{
			get;
			set;
		}

		public IEnumTable()
		{
		}
	}
}
