/*
 * Reads back names that carry scope tags in braces, the form that ScopeHierarchyProvider builds. A
 * name counts as unique when it contains an opening brace. PureName strips the tags, and
 * GetScopeHierarchy turns them into ScopeDescription objects. The static overload builds the same
 * kind of list straight from a data entry's scopes, so a parsed name can be compared with a live
 * symbol.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Symbols;

namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    public class UniqueNameParser
    {
        public UniqueNameParser(String uniqueName)
        {
            Name = uniqueName;
        }

        public static Boolean IsUniqueName(String name)
        {
            // Any opening brace qualifies, even one that is not part of a tag.
            return name.Contains("{");
        }

        public Boolean IsNormalName
        {
            get { return !IsUniqueName(Name); }
        }

        public String Name { get; }

        public String PureName
        {
            get
            {
                if (IsNormalName)
                {
                    return Name;
                }
                // The lazy match removes each tag separately, so "x{ab}{cd}" becomes "x".
                return Regex.Replace(Name, @"{.*?}", "");
            }
        }

        public List<ScopeDescription> GetScopeHierarchy()
        {
            var listOfScopeDescriptions = new List<ScopeDescription>();
            var separators = new[] { '{' };
            // Splitting on '{' leaves one piece per tag plus the text before the first brace.
            var unparsedTags = Name.Split(separators);

            var first = true;
            var delimiter = new[] { ':' };
            foreach (var tag in unparsedTags)
            {
                // skip first entry, because it is not a tag (prefix)
                if (first)
                {
                    first = false;
                    continue;
                }

                // Only the first colon splits, so a name holding "::" keeps it: "K:a::b}" gives
                // kind "K" and name "a::b". Pieces without a colon or with an unknown kind are
                // skipped, and the list keeps text order.
                var arrTag = tag.TrimEnd('}').Split(delimiter, 2);
                if (arrTag.Length == 2)
                {
                    var typeTag = arrTag[0];
                    if (typeTag == UniqueNameTags.NamespaceTagRaw)
                    {
                        var scopeType = typeof(Namespace);
                        var scopeTagName = arrTag[1];
                        listOfScopeDescriptions.Add(new ScopeDescription(scopeType, scopeTagName));
                    }
                    if (typeTag == UniqueNameTags.ClassTagRaw)
                    {
                        var scopeType = typeof(ClassEntryType);
                        var scopeTagName = arrTag[1];
                        listOfScopeDescriptions.Add(new ScopeDescription(scopeType, scopeTagName));
                    }
                    if (typeTag == UniqueNameTags.FunctionTagRaw)
                    {
                        var scopeType = typeof(Function);
                        var scopeTagName = arrTag[1];
                        listOfScopeDescriptions.Add(new ScopeDescription(scopeType, scopeTagName));
                    }
                    if (typeTag == UniqueNameTags.CompileUnitTagRaw)
                    {
                        var scopeType = typeof(CompileUnit);
                        var scopeTagName = arrTag[1];
                        listOfScopeDescriptions.Add(new ScopeDescription(scopeType, scopeTagName));
                    }
                }
            }
            return listOfScopeDescriptions;
        }

        public static List<ScopeDescription> GetScopeHierarchy(IDataEntry dataEntry)
        {
            if (dataEntry == null)
                throw new ArgumentNullException(nameof(dataEntry));
            var listDesc = ScopeHierarchyProvider.GetScopeHierarchyDescription(dataEntry.Scope);
            if (listDesc.Count > 0)
            {
                var item = listDesc[0];
                // Drops an innermost block scope named "1". The exact type check does not match
                // subclasses of BlockScope.
                if (item.TypeOfScope == typeof(BlockScope) && item.Name == "1")
                {
                    listDesc.Remove(item);
                }
            }
            return listDesc;
        }
    }
}
