namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    /// <summary>
    /// The tags of the scopes in a unique name: name{tag:scope}{tag:scope}..., the innermost scope first.
    /// A tag is written with its ':' and parsed without it (the Raw form).
    /// </summary>
    public static class UniqueNameTags
    {
        public const string NameForGlobalNamespace = "global";

        public const string NamespaceTagRaw = "NS";
        public const string ClassTagRaw = "CL";
        public const string FunctionTagRaw = "FN";
        public const string CompileUnitTagRaw = "CU";

        /// <summary>
        /// Each tag is its raw form plus ':', e.g. NamespaceTag is "NS:". Changing a raw form
        /// changes both what is written and what is parsed.
        /// </summary>
        public const string NamespaceTag = NamespaceTagRaw + ":";
        public const string ClassTag = ClassTagRaw + ":";
        public const string FunctionTag = FunctionTagRaw + ":";
        public const string CompileUnitTag = CompileUnitTagRaw + ":";
    }
}
