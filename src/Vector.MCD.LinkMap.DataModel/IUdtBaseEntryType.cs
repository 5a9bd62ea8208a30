using System.Collections.Generic;

namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// Base for C_Struct, C_Class and C_Union
    /// </summary>
    public interface IUdtBaseEntryType : IEntryType, IScope
    {
        /// <summary>
        /// Delivers a list of all member data entries
        /// </summary>
        List<IMemberDataEntry> DataMembers { get; }

        /// <summary>
        /// Delivers all member date of this class including all data members of the based classes.
        /// </summary>
        List<IMemberDataEntry> DataMembersAll { get; }

        /// <summary>
        /// Gets the member data entry of the specified name.
        /// Depending on the flag "considerBaseClasses", 
        /// either only the member variables of the UDT itself or all
        /// variables of the UDT and its base classes are considered.
        /// </summary>
        /// <param name="name"> The name of the member data entry that should be found </param>
        /// <param name="considerBaseClasses"> Switch to toggle restriction of search to the UDT itself or extended to the base classes</param>
        /// <returns> </returns>
        IMemberDataEntry GetDataMember(string name, bool considerBaseClasses);

        /// <summary>
        /// Gets the overall offset (in Bytes), which the target data member has to the start of the UDT. 
        /// The UDT entry includes all its base classes as well as all base classes of these classes (recursively).
        /// This means that the targetDataMember can describe a data member of the given class (_this)
        /// itself, or talk about the data of any of its Base classes (recursively).
        /// Under all these fulfilled conditions, the found offset will be returned.
        /// If the target member is not found within _this and its dependencies, the method will return 0.
        /// </summary>
        /// <param name="dataMember">The dataEntry describes a member of _this, which has its offset relative to the base of _this.
        /// This might be a data member of some base class as well.</param>
        /// <returns>Byte offset (decimal, unsigned) relative to the base of _this</returns>
        ulong GetOffset(IMemberDataEntry dataMember);

        /// <summary>
        /// Return if the entry type is a Union
        /// </summary>
        bool IsUnion { get; }
    }
}
