using System.Collections.Generic;

namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A type for an enumeration.
    /// Also this enum table inherits from IEntryType, so that is must be possible
    /// to interpret also 
    /// </summary>
    public interface IEnumTable : IEntryType
    {
        /// <summary>
        /// The number of enum pairs.
        /// </summary>
        int EnumCount { get; }
        
        /// <summary>
        /// For the enum index return the enum value
        /// </summary>
        /// <param name="index">The index of the enum entry</param>
        /// <returns></returns>
        int GetEnumValue(int index);

        /// <summary>
        /// A list of key/value pairs defined for an enum, like given below:
        /// enum PowerLevel
        /// {
        ///    PwrLvl1 (0)     [Key = 0;   Value = PwrLvl1];
        ///    PwrLvl2 (3)     [Key = 3;   Value = PwrLvl2];
        ///    PwrLvl3 (17)    [Key = 17;  Value = PwrLvl3];
        /// }
        /// 
        /// Attention: The value 'key' is ValueName !!!!! 
        /// </summary>
        List<KeyValuePair<int, string>> EnumPairs { get; }
        
        /// <summary>
        /// A sorted list of enum pairs; the sorting algorithms work on value as key.
        /// </summary>
        List<KeyValuePair<int, string>> SortedEnumPairs { get; }
        
        /// <summary>
        /// For the element index delivers the name of the assigned enum value.
        /// For the above example, for index = 1, this method would return 'PwrLvl3'.
        /// </summary>
        /// <param name="index">The index of the enum value</param>
        string GetEnumText(int index);

        /// <summary>
        /// This property delivers the basic type that an enum is based on.
        /// </summary>
        IUnderlyingType UnderlyingType { get; }
    }
}
