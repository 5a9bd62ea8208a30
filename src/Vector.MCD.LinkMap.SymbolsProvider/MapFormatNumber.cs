/*
 * Numbers the linker map formats as short values, most of them copied from ELinkerReaderFormat, so
 * a number can be cast between the two enums and compared with MapFileFormat.Id. Besides the
 * reader's own values, the enum adds two negative markers, three IAR numbers written as plain
 * literals, and four extended numbers derived from other members.
 */
using Vector.MCD.LinkMapReader;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// The linker map formats by the numbers that users write as MAP_FORMAT. The formats of the old
    /// linker map reader have its numbers; the extended formats (above 100) are read by the PDB and DWARF readers.
    /// </summary>
    public enum MapFormatNumber : short
    {
        None = -2,
        Unknown = -1,
        ASCII_Fixed_Length = (short)ELinkerReaderFormat.Standard,
        IEEE = (short)ELinkerReaderFormat.IEEE,
        TI = (short)ELinkerReaderFormat.TITMS470,
        COFF = (short)ELinkerReaderFormat.COFF,
        DiabData = (short)ELinkerReaderFormat.DiabData,
        ELF_DWARF_16_Bit = (short)ELinkerReaderFormat.ELFDWARF16Bit,
        ELF_DWARF_32_Bit = (short)ELinkerReaderFormat.ELFDWARF32_64Bit,
        Greenhill_Multi_2000 = (short)ELinkerReaderFormat.GreenhillMulti2000,
        COFF_auto = (short)ELinkerReaderFormat.COFFAutoDetected,
        NEC = (short)ELinkerReaderFormat.NECCC78Kv35,
        Microsoft_extended = (short)ELinkerReaderFormat.MicrosoftExtended,
        COFF_DWARF = (short)ELinkerReaderFormat.COFFDWARF,
        UBROF = (short)ELinkerReaderFormat.UBROFBinary,
        Microsoft_vc8_std = (short)ELinkerReaderFormat.MicrosoftStandardVC8,
        Microsoft_vc8_dll = (short)ELinkerReaderFormat.MicrosoftVC8Matlab,
        Microsoft_vc8_c_dll = (short)ELinkerReaderFormat.MicrosoftVC8CppMatlab,
        Microsoft_pdb = (short)ELinkerReaderFormat.MicrosoftVC8PDB,
        Microsoft_c_dll = (short)ELinkerReaderFormat.MicrosoftVCMatlab,
        EXE_DWARF = (short)ELinkerReaderFormat.EXEDWARF,
        Omf96 = (short)ELinkerReaderFormat.Omf96m96,
        OMF96_binary = (short)ELinkerReaderFormat.OMF96Binary,
        OMF166_binary = (short)ELinkerReaderFormat.OMF166Binary,
        OMF251_binary = (short)ELinkerReaderFormat.OMF251Binary,
        /// <summary>
        /// 11, 57 and 58 match the kIar constants in VLinkerMapReader, and CreateFormatReader sends
        /// them, like IarMapFormat12, to VIARReader.
        /// </summary>
        IarAceMapFormat11 = 11,
        IarMapFormat12 = (short)ELinkerReaderFormat.IAR,
        IarMapFormat12_ObjF = 57,
        IarAceMapFormat11_ObjF = 58,
        /// <summary>
        /// Each extended number is its base member plus 100, so subtracting 100 gives back the base
        /// member; referring to a member of the same enum needs no cast.
        /// </summary>
        ELF_DWARF_Ext = ELF_DWARF_32_Bit + 100,
        COFF_DWARF_Ext = COFF_DWARF + 100,
        Microsoft_pdb_Ext = Microsoft_pdb + 100,
        EXE_DWARF_Ext = EXE_DWARF + 100
    }
}
