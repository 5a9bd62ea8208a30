/*
 * Scans the name once from left to right: a dot only separates and produces nothing, a run of
 * adjacent bracket groups becomes one ArrayFieldName, and any other run of characters up to the
 * next '.' or '[' becomes a FieldName. Null or empty input gives an empty list.
 */
using System.Collections.Generic;

namespace Vector.MCD.LinkMap.SymbolsProvider.EntryNames
{
    /// <summary>
    /// Splits a full entry name into its parts: "a.b[3][4].c" gives a, b, [3][4] and c.
    /// </summary>
    public static class EntryNameParser
    {
        public static List<IName> GetNames(string fullName)
        {
            var names = new List<IName>();
            if (string.IsNullOrEmpty(fullName))
            {
                return names;
            }

            int position = 0;
            while (position < fullName.Length)
            {
                if (fullName[position] == '.')
                {
                    position++;
                }
                else if (fullName[position] == '[')
                {
                    int start = position;
                    var indices = new List<uint>();
                    while (position < fullName.Length && fullName[position] == '[')
                    {
                        // An unclosed bracket takes the rest of the name, which also ends the
                        // loop.
                        int end = fullName.IndexOf(']', position);
                        if (end < 0)
                        {
                            end = fullName.Length - 1;
                        }
                        // Only indices that parse as unsigned numbers are kept, so "[3][#2]" gives
                        // the name "[3][#2]" with the indices {3}.
                        if (uint.TryParse(fullName.Substring(position + 1, end - position - 1), out uint index))
                        {
                            indices.Add(index);
                        }
                        position = end + 1;
                    }
                    names.Add(new ArrayFieldName(fullName.Substring(start, position - start), indices.ToArray()));
                }
                else
                {
                    // A plain name part ends at the next '.' or '[', or at the end of the text.
                    int end = fullName.IndexOfAny(new[] { '.', '[' }, position);
                    if (end < 0)
                    {
                        end = fullName.Length;
                    }
                    names.Add(new FieldName(fullName.Substring(position, end - position)));
                    position = end;
                }
            }
            return names;
        }
    }
}
