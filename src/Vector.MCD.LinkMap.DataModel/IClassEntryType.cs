using System.Collections.Generic;
using Vector.MCD.LinkMap.DataModel.Symbols;

namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A entry type of a class.
    /// </summary>
    public interface IClassEntryType : IUdtBaseEntryType
    {
        /// <summary>
        /// Delivers entries of the base classes as a set of class entry types
        /// </summary>
        List<BaseClassInfo> BaseClasses { get; }

        /// <summary>
        /// Get the ClassEntryTyp of a base class with the specified name.
        /// </summary>
        /// <param name="name">A name of a base class</param>
        /// <returns>Returns the respective class entry type if the base class is found. Otherwise the method returns null.</returns>
        BaseClassInfo GetBaseClass(string name);

        /// <summary>
        /// Delivers a list with all static data members that are defined in a class scope.
        /// </summary>
        List<IMemberStaticDataEntry> StaticDataMembers { get; }

        /// <summary>
        /// Delivers a list with all static data members that are defined in a class scope including all StaticDataMembers from the BaseClasses
        /// </summary>
        List<IMemberStaticDataEntry> StaticDataMembersAll { get; }

        /// <summary>
        /// Get the Member Data Entry for the specified name.
        /// </summary>
        /// <param name="name">The name of a static data member</param>
        /// <param name="considerBaseClasses">Defines if base class are considered to be part of search</param>
        /// <returns>
        /// Returns the MemberStaticDataEntry if the entry is found.
        /// Returns null if no static data member with the respective name has been found.
        /// </returns>
        IMemberStaticDataEntry GetStaticDataMember(string name, bool considerBaseClasses);

        /// <summary>
        /// Returns true if the class entry is a struct, otherwise returns false when its a class
        /// </summary>
        bool IsStruct { get; }
    }
}
