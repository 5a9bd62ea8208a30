/*
 * Rewrites array indices embedded in a symbol name into bracket form, with one pattern per family
 * of index formats. Each case loops: it finds a match, parses the captured digits as UInt32,
 * splices "[n]" in place of the captured group, and tests again until nothing matches. Patterns
 * with a greedy prefix rewrite the rightmost index first. Formats without a case return the name
 * unchanged.
 */
using System;
using System.Text.RegularExpressions;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// Perform all kind of string transformations
    /// </summary>
    public static class StringConverter
    {
        /// <summary>
        /// Convert array index formats to default if necessary
        /// </summary>
        public static string Normalize(string fullName, ArrayIndexForm originalIndexForm)
        {
            // For unlisted forms a null name is returned as null, but for listed forms it makes
            // Regex.IsMatch throw ArgumentNullException.
            string normalizedName = fullName;

            RegexOptions options = RegexOptions.None;
            Regex regex;

            switch (originalIndexForm)
            {
                case ArrayIndexForm.ElfFormat0:
                case ArrayIndexForm.PdbFormat0:
                case ArrayIndexForm.UbrofFormat0:
                case ArrayIndexForm.UbrofFormat4:
                case ArrayIndexForm.UbrofFormat5:
                case ArrayIndexForm.OmfFormat0:
                case ArrayIndexForm.OmfFormat4:
                case ArrayIndexForm.OmfFormat5:
                case ArrayIndexForm.IEEEFormat0:
                    // Each pass rewrites the last '._n_' of a trailing run, and the text after the
                    // run must be empty or start with '.' or '['. Example: "a._1_._2_.b" becomes
                    // "a._1_[2].b", then "a[1][2].b".
                    regex = new Regex(@"^.*(\._[0-9]+_)+([\.\[].*)?$", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        // Substring drops the leading '._' and the trailing '_'. Leading zeros
                        // vanish in the parse, and a digit run above UInt32.MaxValue throws
                        // OverflowException.
                        UInt32 number = UInt32.Parse(group.Value.Substring(2, group.Value.Length - 3));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" +  number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }
                    break;

                case ArrayIndexForm.ElfFormat2:
                    // The first pass turns each 'n_' after '._' into '[n]', right to left.
                    // Example: "a._1_2_" becomes "a._1_[2]", then "a._[1][2]".
                    regex = new Regex(@"^.+\._([0-9]+_)+([\.\[].+)?$", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        UInt32 number = UInt32.Parse(group.Value.Substring(0, group.Value.Length - 1));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" +  number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }

                    // The second pass removes the '._' left before the first bracket, so
                    // "a._[1][2]" becomes "a[1][2]"; the Index - 2 cut takes exactly those two
                    // characters.
                    regex = new Regex(@"^.+\._(\[[0-9]+\])([\.\[].+)?$", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        normalizedName = normalizedName.Substring(0, group.Index - 2) + normalizedName.Substring(group.Index);
                    }
                    break;

                case ArrayIndexForm.ElfFormat3:
                case ArrayIndexForm.OmfFormat2:
                case ArrayIndexForm.OmfFormat3:
                    // Works like the first case but without the leading dot, so "x_1_.y" becomes
                    // "x[1].y" and the underscore before the digits is dropped too.
                    regex = new Regex(@"^.*(_[0-9]+_)+([\.\[].*)?$", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        UInt32 number = UInt32.Parse(group.Value.Substring(1, group.Value.Length - 2));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" +  number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }
                    break;

                case ArrayIndexForm.ElfFormat4:
                case ArrayIndexForm.ElfFormat5:
                case ArrayIndexForm.CoffFormat0:
                    // Same pattern and extraction as the ElfFormat0 group.
                    regex = new Regex(@"^.*(\._[0-9]+_)+([\.\[].*)?$", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        UInt32 number = UInt32.Parse(group.Value.Substring(2, group.Value.Length - 3));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" +  number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }
                    break;

                case ArrayIndexForm.ElfFormat6:
                    // Works like ElfFormat2 with a bare '_' as separator: "a_1_2_" becomes
                    // "a_1_[2]", then "a_[1][2]".
                    regex = new Regex(@"^.+_([0-9]+_)+([\.\[].+)?$", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        UInt32 number = UInt32.Parse(group.Value.Substring(0, group.Value.Length - 1));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" +  number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }

                    // Then the single '_' before the first bracket is cut, so "a_[1][2]" becomes
                    // "a[1][2]".
                    regex = new Regex(@"^.+_(\[[0-9]+\])([\.\[].+)?$", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        normalizedName = normalizedName.Substring(0, group.Index - 1) + normalizedName.Substring(group.Index);
                    }
                    break;

                case ArrayIndexForm.ElfFormat7:
                case ArrayIndexForm.UbrofFormat2:
                case ArrayIndexForm.UbrofFormat3:
                    // The pattern is unanchored, so the leftmost '_n_' directly followed by '.',
                    // '[' or the end is rewritten first. Example: "s_3_.v_4_" becomes "s[3].v_4_",
                    // then "s[3].v[4]".
                    regex = new Regex(@"(_[0-9]+_)(?=\.|\[|\Z)", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        UInt32 number = UInt32.Parse(group.Value.Substring(1, group.Value.Length - 2));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" +  number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }
                    break;

                case ArrayIndexForm.ElfFormat8:
                    // The greedy prefix picks the rightmost '.n' that follows a character other
                    // than a dot. Example: "a.1.2" becomes "a.1[2]", then "a[1][2]"; the digits
                    // need not end the name.
                    regex = new Regex(@"^.*[^\.](\.[0-9]+)", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        UInt32 number = UInt32.Parse(group.Value.Substring(1, group.Value.Length - 1));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" +  number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }
                    break;

                case ArrayIndexForm.PdbFormatMinus:
                    // Strips leading zeros from bracketed indices of two or more digits starting
                    // with 0, so "[05]" becomes "[5]" and "[000]" becomes "[0]". A lone "[0]" is
                    // not matched, so the loop ends.
                    regex = new Regex(@"(\[0[0-9]+\])", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        UInt32 number = UInt32.Parse(group.Value.Substring(2, group.Value.Length - 3));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" +  number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }
                    break;

                case ArrayIndexForm.PdbFormat2:
                case ArrayIndexForm.PdbFormat3:
                    // Each pass rewrites the rightmost '_n_.' group, dot included, to '[n]'; an
                    // index not followed by a dot is left alone.
                    regex = new Regex(@"^.*(_[0-9]+_\.)", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        UInt32 number = UInt32.Parse(group.Value.Substring(1, group.Value.Length - 3));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" +  number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }
                    break;

                case ArrayIndexForm.PdbFormat4:
                    // Matches a run of '._n_.' groups that ends the name or is followed by '.' or
                    // '['. Substring cuts two characters from each end, so "a._3_." becomes
                    // "a[3]".
                    regex = new Regex(@"^.*(\._[0-9]+_\.)+([\.\[].*)?$", options);
                    while (regex.IsMatch(normalizedName))
                    {
                        Group group = regex.Match(normalizedName).Groups[1];
                        UInt32 number = UInt32.Parse(group.Value.Substring(2, group.Value.Length - 4));
                        normalizedName = normalizedName.Substring(0, group.Index) + "[" + number + "]" + normalizedName.Substring(group.Index + group.Length);
                    }
                    break;
            }

            return normalizedName;
        }
    }
}
