/*
 * Represents a bitfield member of a user-defined type, adding a bit offset and bit size to what
 * the base member entry stores. The two constructors differ only in whether the member's type is a
 * base type or an enum table. Trace writes these values as one line between begin and end markers.
 */
using System.IO;
using Vector.MCD.LinkMap.DataModel.Trace;

namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    public class BitfieldDataEntry : MemberDataEntry, IBitfieldDataEntry
    {
        public BitfieldDataEntry(ulong uniqueId, string name, IBaseEntryType type, IUdtBaseEntryType parentUdt, uint bitOffset, uint byteOffset, uint bitSize, short addressExtension, bool addressExtensionIsValid)
            : base(uniqueId, name, type, parentUdt, byteOffset, addressExtension, addressExtensionIsValid)
        {
            BitOffset = bitOffset;
            BitSize = bitSize;
        }




        /// <summary>
        /// Same as the constructor above, but for a bitfield whose type is an enum table.
        /// </summary>
        public BitfieldDataEntry(ulong uniqueId, string name, IEnumTable type, IUdtBaseEntryType parentUdt, uint bitOffset, uint byteOffset, uint bitSize, short addressExtension, bool addressExtensionIsValid)
            : base(uniqueId, name, type, parentUdt, byteOffset, addressExtension, addressExtensionIsValid)
        {
            BitOffset = bitOffset;
            BitSize = bitSize;
        }

        #region IBitfieldDataEntry Members

        public uint BitOffset { get; }

        public uint BitSize { get; }

        #endregion

        /// <summary>
        /// Traces the state of the instance.
        /// </summary>
        /// <param name="sw">The sw.</param>
        public override void Trace(TextWriter sw)
        {
            // Nothing is written when tracing is off or the writer is null, so passing null is
            // harmless.
            if (Tracing.IsActive == false)
                return;

            if (sw == null)
                return;

            sw.WriteLine("{ Begin of Trace of Bitfield ===");
            // Offset is the byte offset that the constructor passed to the base class.
            string s = string.Format("Name: {0}, BitOffset: {1}, BitSize: {2}, ByteOffset: {3}, UniqueId: {4}", this.Name, this.BitOffset, this.BitSize, this.Offset, this.UniqueId);
            sw.WriteLine(s);
            sw.WriteLine("} End of Trace of Bitfield ===");
        }
    }
}
