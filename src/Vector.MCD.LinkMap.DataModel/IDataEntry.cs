namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// The base interface for all data entries (non types)
    /// </summary>
    public interface IDataEntry : ILmrObject
    {
        /// <summary>
        /// The parent of a data entry for a non member is typically some kind of scope (like function or lexical block)
        /// </summary>
        IScope Scope { get; }

        /// <summary>
        /// The name of a data entry
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The type of the respective data entry
        /// </summary>
        IEntryType Type { get; }

        /// <summary>
        /// True: A global data entry has an address. A local entry, a stack-variable, does not have an address
        /// </summary>
        bool HasAddress { get; }
       
        /// <summary>
        /// The address of a data entry. Attention: This value is only valid if HasAddress delivers true
        /// </summary>
        ulong Address { get; }

        /// <summary>
        /// Some architectures (Infineon Blackfin Processors, Renesas RH850) expand a defined address size;
        /// if this value returns true the AddressExtenstion property is valid.
        /// </summary>
        bool AddressExtensionValid { get; }

        /// <summary>
        /// Some architectures (Infineon Blackfin Processors, Renesas RH850) expand a defined address size;
        /// for these architectures the property AddressExtension provides the respective extended address data.
        /// The value is only relevant if the property AddressExtensionValid returns true.
        /// </summary>
        short AddressExtension { get; }
    }
}
