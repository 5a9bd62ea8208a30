namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// This interface acts as base type element of all other derived
    /// type entries
    /// </summary>
    public interface IBaseEntryType : IUnderlyingType
    { 

        /// <summary>
        /// Return the internal data type number as used by the DCI service
        /// </summary>
        uint GetCanapeInternalDataType();
    }
}
