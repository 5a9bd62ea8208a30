namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// Settings of the old linker map reader, for regression tests only.
    /// </summary>
    public class RegrTestSettingsForOldReader
    {
        /// <summary>
        /// Every flag defaults to false until a regression test sets it.
        /// </summary>
        public bool RenameCollisions { get; set; }

        public bool DeactivateCompression { get; set; }

        public bool HideStructBase { get; set; }

        public bool HideArrayBase { get; set; }

        public bool HideUnionBase { get; set; }
    }
}
