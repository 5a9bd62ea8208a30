/*
 * Describes where a symbol lives by walking its scope chain from the innermost scope outward
 * through ParentScope. One method renders the chain as brace-delimited tags joined into one
 * string, which UniqueNameParser later splits apart. The other returns ScopeDescription objects
 * that carry each scope's runtime type and name. In the text form a compile unit is named by its
 * disambiguated path; in the description form it is named by its plain file name without
 * extension.
 */
using System;
using Vector.MCD.LinkMap.DataModel;
using System.Collections.Generic;
using Vector.MCD.LinkMap.DataModel.Symbols;

namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    class ScopeHierarchyProvider
    {
        static String BraceOpen { get { return "{"; } }
        static String BraceClose { get { return "}"; } }

        internal static String GetScopeHierarchyAsTextFor(IScope scope, CompileUnitNameProvider compileUnitNameProvider)
        {
            var unnamedScope = "";
            var scopes = scope;
            // Tags are appended innermost first, so a function's tag comes before the tags of its
            // enclosing scopes.
            while (scopes != null)
            {
                var uniqueScopeTag = CreateNamedTagForScope(scopes, compileUnitNameProvider);
                unnamedScope += uniqueScopeTag;
                scopes = scopes.ParentScope;
            }
            return unnamedScope;
        }

        internal static List<ScopeDescription> GetScopeHierarchyDescription(IScope scope)
        {
            var scopeDescriptions = new List<ScopeDescription>();
            var scopes = scope;
            while (scopes != null)
            {
                // The runtime type is recorded, so equality with parsed tags needs the exact
                // classes Namespace, ClassEntryType, Function or CompileUnit.
                var scopeType = scopes.GetType();
                // The global namespace gets the shared placeholder name, the same one the text
                // form uses.
                var scopeName = scopes.IsGlobalScope ? UniqueNameTags.NameForGlobalNamespace : scopes.NameOfScope;
                var cu = scopes as CompileUnit;
                if (cu != null)
                {
                    scopeName = cu.FileNameWithoutExtension;
                }
                // Unlike the text form, every scope produces an entry here, block scopes included.
                scopeDescriptions.Add(new ScopeDescription(scopeType, scopeName));
                scopes = scopes.ParentScope;
            }
            return scopeDescriptions;
        }

        static String CreateNamedTagForScope(IScope scope, CompileUnitNameProvider compileUnitNameProvider)
        {
            var locationScope = "";
            // don't care about blockscopes
            var compilationEntry = scope as ICompileUnit;
            // The checks run in this order, and the first interface the scope implements decides
            // its tag. A scope that matches none adds an empty string.
            if (compilationEntry != null)
            {
                var originalCUName = compilationEntry.Name;
                // Each compile-unit tag goes through the provider, whose first call indexes all
                // compile units.
                var cuName = compileUnitNameProvider.GetUniqueCompileUnitName(originalCUName);
                return NamedTagForCompileUnit(cuName);
            }
            var ns = scope as INamespace;
            if (ns != null)
            {
                // global namespace (there can be just one)
                if(ns.IsGlobalScope)
                {
                    return NamedTagForNamespace(UniqueNameTags.NameForGlobalNamespace);
                }
                return NamedTagForNamespace(ns.NameOfScope);
            }
            var classtype = scope as IClassEntryType;
            if (classtype != null)
            {
                return NamedTagForClass(classtype.NameOfScope);
            }
            var function = scope as IFunction;
            if (function != null)
            {
                return NamedTagForFunction(function.NameOfScope);
            }
            return locationScope;
        }

        static String NamedTagForFunction(String functionName)
        {
            // Every tag is an opening brace, a kind tag, the name and a closing brace, and the
            // parser relies on that brace framing.
            return String.Format("{0}{1}{2}{3}", BraceOpen, UniqueNameTags.FunctionTag, functionName, BraceClose);
        }

        static String NamedTagForCompileUnit(String compileUnitName)
        {
            return String.Format("{0}{1}{2}{3}", BraceOpen, UniqueNameTags.CompileUnitTag, compileUnitName, BraceClose);
        }

        static String NamedTagForNamespace(String namespaceName)
        {
            return String.Format("{0}{1}{2}{3}", BraceOpen, UniqueNameTags.NamespaceTag, namespaceName, BraceClose);
        }

        static String NamedTagForClass(String className)
        {
            return String.Format("{0}{1}{2}{3}", BraceOpen, UniqueNameTags.ClassTag, className, BraceClose);
        }
    }
}
