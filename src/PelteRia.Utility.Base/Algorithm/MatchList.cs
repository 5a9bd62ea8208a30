/*
 * Derives name mappings from a left list of strings to a right list. One way matches both lists
 * against wildcard patterns and pairs values that leave the same remainder once the pattern's
 * literal parts are removed. The other pairs values that differ only in letter case. Both methods
 * start from the current mapping, collect left values not yet mapped, and only when something new
 * is found return a fresh ListMapping through the out parameter. The stored current mapping object
 * is never altered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PelteRia.Utility.Base.Algorithm
{
    public class MatchList
    {
        private IEnumerable<string> leftValues = null;

        private IEnumerable<string> rightValues = null;

        /// <summary>
        /// Stays null until it is supplied or first needed. GetCurrentMapping creates it using the
        /// case setting of that first call and keeps it, even if a later call passes a different
        /// ignoreCase.
        /// </summary>
        private IListMapping currentMapping = null;

        public MatchList(IEnumerable<string> leftValues, IEnumerable<string> rightValues)
        {
            this.leftValues = leftValues;
            this.rightValues = rightValues;
        }

        public MatchList(IEnumerable<string> leftValues, IEnumerable<string> rightValues, IListMapping currentMapping)
        {
            this.leftValues = leftValues;
            this.rightValues = rightValues;
            this.currentMapping = currentMapping;
        }

        private IListMapping GetCurrentMapping(bool ignoreCase)
        {
            if (this.currentMapping == null)
            {
                this.currentMapping = new ListMapping(ignoreCase);
            }
            return this.currentMapping;
        }

        /// <summary>
        /// Example: with patterns "Col_*" and "Column_*", left "Col_Name" and right "Column_Name"
        /// both leave the remainder "Name". They are paired with "Col_Name" as the old name and
        /// "Column_Name" as the new one. Returns false and leaves mappingNew null when nothing new
        /// is found.
        /// </summary>
        public bool MapWithPattern(string leftPattern, string rightPattern, bool ignoreCase, out IListMapping mappingNew)
        {
            mappingNew = null;
            Dictionary<string, string> leftPrepared = this.MatchListPrepare(leftPattern, this.leftValues, ignoreCase);
            if (leftPrepared == null)
            {
                return false;
            }
            Dictionary<string, string> rightPrepared = this.MatchListPrepare(rightPattern, this.rightValues, ignoreCase);
            if (rightPrepared == null)
            {
                return false;
            }
            // Seeded with the existing pairs so that left values which are already mapped are
            // skipped. The seeded pairs are filtered out again by the Contains check, because they
            // already exist in the copy.
            var addValues = new Dictionary<string, string>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
            IListMapping currentMapping = this.GetCurrentMapping(ignoreCase);
            foreach (var pair in currentMapping)
            {
                addValues.Add(pair.Key, pair.Value);
            }
            var mappingChanged = false;
            foreach (KeyValuePair<string, string> pair in leftPrepared)
            {
                if (rightPrepared.ContainsKey(pair.Key) && !addValues.ContainsKey(pair.Value))
                {
                    var leftPrepared_ = rightPrepared[pair.Key];
                    // A pair whose two values are equal under the chosen case rule is skipped,
                    // since mapping a name to itself changes nothing.
                    if (String.Compare(pair.Value, leftPrepared_, ignoreCase) != 0)
                    {
                        addValues.Add(pair.Value, leftPrepared_);
                        mappingChanged = true;
                    }
                }
            }
            if (mappingChanged)
            {
                var currentMappingNew = new ListMapping(currentMapping, ignoreCase);
                foreach (var mapping in addValues)
                {
                    if (!currentMappingNew.Contains(mapping.Key, mapping.Value))
                    {
                        currentMappingNew.Add(mapping.Key, mapping.Value);
                    }
                }
                // The returned mapping is rebuilt as case-sensitive, whatever ignoreCase was.
                mappingNew = new ListMapping(currentMappingNew, false);
            }
            return mappingChanged;
        }

        /// <summary>
        /// Returns a dictionary from remainder to original value for every value the pattern
        /// matches. '*' becomes ".*" and '?' becomes ".?", so '?' matches zero or one character.
        /// All other characters keep their regex meaning, and the regex is unanchored, so it can
        /// match anywhere in the value.
        /// </summary>
        private Dictionary<string, string> MatchListPrepare(string pattern, IEnumerable<string> values, bool ignoreCase)
        {
            Dictionary<string, string> valuesPrepared = null;
            var patternPrepared = pattern;
            if (patternPrepared.Contains('*'))
                patternPrepared = patternPrepared.Replace("*", ".*");
            if (patternPrepared.Contains('?'))
                patternPrepared = patternPrepared.Replace("?", ".?");
            var regex = new Regex(patternPrepared, ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            List<string> valuesMatched = values.ToList().FindAll(regex.IsMatch);
            valuesPrepared = new Dictionary<string, string>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
            foreach (var valueMatched in valuesMatched)
            {

                // The remainder is computed by deleting every occurrence of each literal part,
                // which is always matched case-insensitively as a regex.
                var partsOfPattern = pattern.Split(new char[] { '*', '?' }, StringSplitOptions.RemoveEmptyEntries);
                var valueMatchedNew = valueMatched;
                foreach (var part in partsOfPattern)
                {
                    valueMatchedNew = Regex.Replace(valueMatchedNew, part, String.Empty, RegexOptions.IgnoreCase);
                }
                // When two values leave the same remainder, only the first one in input order is
                // kept.
                if (!valuesPrepared.ContainsKey(valueMatchedNew))
                {
                    valuesPrepared.Add(valueMatchedNew, valueMatched);
                }
            }
            return valuesPrepared;
        }

        /// <summary>
        /// Pairs each left value with the right value that equals it ignoring case but is spelled
        /// differently. Example: left "name" and right "Name" give old "name" mapped to new "Name".
        /// </summary>
        public bool MapIgnoreCase(out IListMapping mappingNew)
        {
            mappingNew = null;
            // Both sides are deduplicated ignoring case, and only the first spelling seen survives
            // on each side.
            var valuesOldLeft = new HashSet<string>(leftValues, StringComparer.OrdinalIgnoreCase);
            var valuesOldRight = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in rightValues)
            {
                if (!valuesOldRight.ContainsKey(pair))
                {
                    valuesOldRight.Add(pair, pair);
                }
            }
            var mappingCurrent = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            IListMapping mappingIst = GetCurrentMapping(true);
            foreach (var pair in mappingIst)
            {
                mappingCurrent.Add(pair.Key, pair.Value);
            }
            var mappingChanged = false;
            foreach (var valueOldLeft in valuesOldLeft)
            {
                if (valuesOldRight.ContainsKey(valueOldLeft) && !mappingCurrent.ContainsKey(valueOldLeft))
                {
                    // CompareTo returns nonzero when the spellings differ, so values that match
                    // exactly are not mapped.
                    if (valuesOldRight[valueOldLeft].CompareTo(valueOldLeft) != 0)
                    {
                        mappingCurrent.Add(valueOldLeft, valuesOldRight[valueOldLeft]);
                        mappingChanged = true;
                    }
                }
            }
            if (mappingChanged)
            {
                var currentMappingNew = new ListMapping(mappingIst, true);
                foreach (var mapping in mappingCurrent)
                {
                    if (!currentMappingNew.Contains(mapping.Key, mapping.Value))
                    {
                        currentMappingNew.Add(mapping.Key, mapping.Value);
                    }
                }
                // Unlike MapWithPattern, the result stays case-insensitive.
                mappingNew = new ListMapping(currentMappingNew, true);
            }
            return mappingChanged;
        }
    }
}
