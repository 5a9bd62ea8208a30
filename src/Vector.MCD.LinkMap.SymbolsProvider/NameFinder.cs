/*
 * Finds the first data member of a user-defined type whose dot-separated name is a prefix of a
 * given name path.
 */
using System.Collections.Generic;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.SymbolsProvider.EntryNames;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
	internal static class NameFinder
	{
		/// <summary>
		/// Tries members in DataMembersAll order and drops empty parts from leading, trailing or
		/// doubled dots, so a member with no parts never matches. Example: names [a, b, c] match
		/// member "a.b", while "a.x" fails at the second part. Returns null when nothing matches.
		/// </summary>
		public static IMemberDataEntry FindMatchingMember(List<IName> names, IUdtBaseEntryType udtEntryType)
		{
			IMemberDataEntry memberDataEntry = null;

			int namesNum = names.Count;
			foreach (IMemberDataEntry dataEntry in udtEntryType.DataMembersAll)
			{
				string[] dataEntryParts = dataEntry.Name.Split('.');
				var dataEntryList = new List<string>();
				foreach (string p in dataEntryParts)
				{
					if (!string.IsNullOrEmpty(p))
						dataEntryList.Add(p);
				}

				int dataEntryListNum = dataEntryList.Count;
				if (dataEntryListNum <= namesNum)
				{
					bool isMatching = false;

					int j;
					for (j = 0; j < dataEntryListNum; j++)
					{
						if (dataEntryList[j] == names[j].Name)
						{
							isMatching = true;
						}
						else
						{
							isMatching = false;
							break;
						}
					}
					if (isMatching && j == dataEntryListNum)
					{
						memberDataEntry = dataEntry;
						break;
					}
				}
			}

			return memberDataEntry;
		}
	}
}
