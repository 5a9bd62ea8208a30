namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// The codes of the updater's messages.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Numbering starts at 1, so the later codes follow as 2, 3 and so on.
        /// </summary>
        WrongAmlDescription = 1,
        MapSymbolNotFound,
        EmptyEpkString,
        DifferentEpk,
        ChangedBaseDataType,
        ChangedSize,
        CreatedTypedef,
        ChangedDimension,
        DuplicateEnumValue
    }
}
