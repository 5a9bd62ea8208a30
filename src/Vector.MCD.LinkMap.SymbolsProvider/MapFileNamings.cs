/*
 * Supplies two stateless lookups keyed by map format number. One is a table of display names with
 * descriptions from the resources, used to build reader format descriptors. The other gives the
 * ini section under which a format's options are written and read. The table is rebuilt on each
 * call, and a format absent from a lookup gets empty strings.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.LinkMapReader;
using Vector.MCD.LinkMap.SymbolsProvider.Properties;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
	internal static class MapFileNamings
	{
		/// <summary>
		/// Returns a new dictionary on each call, so a caller may change it without affecting
		/// others; each value is (display name, description).
		/// </summary>
		public static Dictionary<MapFormatNumber, Tuple<string, string>> GetMapFileFormats()
		{
			// Unknown has an empty description, and ReadFile rejects it before this table is
			// consulted.
			Dictionary<MapFormatNumber, Tuple<string, string>> formats = new Dictionary<MapFormatNumber, Tuple<string, string>>
			{
				{
					MapFormatNumber.Unknown, new Tuple<string, string>("Unknown", "")
				},
				{
					MapFormatNumber.ASCII_Fixed_Length, new Tuple<string, string>("Standard", Resources.kDescrASCIIReader_0)
				},
				{
					MapFormatNumber.IEEE, new Tuple<string, string>("IEEE (Tasking,Cosmic,Microtec)", Resources.kDescrIEEEReader)
				},
				{
					MapFormatNumber.TI, new Tuple<string, string>("TI TMS470", Resources.kDescrTIReader)
				},
				{
					MapFormatNumber.COFF, new Tuple<string, string>("COFF", Resources.kDescrCOFFReader_19)
				},
				{
					MapFormatNumber.DiabData, new Tuple<string, string>("DiabData", Resources.kDescrDiabDataReader)
				},
				{
					MapFormatNumber.ELF_DWARF_16_Bit, new Tuple<string, string>("ELF/DWARF 16 Bit", Resources.kDescrELFReader_30)
				},
				{
					MapFormatNumber.ELF_DWARF_32_Bit, new Tuple<string, string>("ELF/DWARF 32/64 Bit", Resources.kDescrELFReader_31)
				},
				{
					MapFormatNumber.Greenhill_Multi_2000, new Tuple<string, string>("Greenhill Multi 2000", Resources.kDescrGreenhillReader)
				},
				{
					MapFormatNumber.COFF_auto, new Tuple<string, string>("COFF settings auto detected", Resources.kDescrCOFFReader_39)
				},
				{
					MapFormatNumber.NEC, new Tuple<string, string>("NEC CC78K/0 v35", Resources.kDescrNECReader)
				},
				{
					MapFormatNumber.Microsoft_extended, new Tuple<string, string>("Microsoft extended", Resources.kDescrMicrosoftReader_41)
				},
				{
					MapFormatNumber.COFF_DWARF, new Tuple<string, string>("COFF/DWARF", Resources.kDescrDWARFReader_44)
				},
				{
					MapFormatNumber.UBROF, new Tuple<string, string>("UBROF Binary (IAR)", Resources.kDescrUBROFReader)
				},
				{
					MapFormatNumber.Microsoft_vc8_std, new Tuple<string, string>("Microsoft standard VC8",Resources.kDescrMicrosoftReader_51)
				},
				{
					MapFormatNumber.Microsoft_vc8_dll, new Tuple<string, string>("Microsoft VC8 (MATLAB DLL)", Resources.kDescrMicrosoftReader_52)
				},
				{
					MapFormatNumber.Microsoft_vc8_c_dll, new Tuple<string, string>("Microsoft VC8 C++ (MATLAB DLL)", Resources.kDescrMicrosoftReader_53)
				},
				{
					MapFormatNumber.Microsoft_pdb, new Tuple<string, string>("Microsoft PDB", Resources.kDescrMicrosoftReader_54)
				},
				{
					MapFormatNumber.Microsoft_c_dll, new Tuple<string, string>("Microsoft VC++ (MATLAB DLL)", Resources.kDescrMicrosoftReader_55)
				},
				{
					MapFormatNumber.EXE_DWARF, new Tuple<string, string>("EXE/DWARF", Resources.kDescrDWARFREader_56)
				},
				{
					MapFormatNumber.ELF_DWARF_Ext, new Tuple<string, string>("ELF/DWARF, Extended C++ support", Resources.kDescrDWARFREader_131)
				},
				{
					MapFormatNumber.COFF_DWARF_Ext, new Tuple<string, string>("COFF/DWARF, Extended C++ support", Resources.kDescrDWARFREader_144)
				},

				{
					MapFormatNumber.Microsoft_pdb_Ext, new Tuple<string, string>("Microsoft PDB, Extended C++ support", Resources.kDescrMicrosoftReader_154)
				},
				{
					MapFormatNumber.EXE_DWARF_Ext, new Tuple<string, string>("EXE/DWARF, Extended C++ support", Resources.kDescrDWARFREader_156)
				},
			};

			return formats;
		}

		/// <summary>
		/// Maps a format to the ini section used when writing and reading the older reader's
		/// options. The COFF, DWARF, OMF and PDB variants each share one section per family.
		/// </summary>
		public static string GetSectionForMapFormat(MapFormatNumber format)
		{
			switch (format)
			{
				case MapFormatNumber.COFF:
				case MapFormatNumber.COFF_auto:
					return "COFF";

				case MapFormatNumber.ELF_DWARF_16_Bit:
				case MapFormatNumber.ELF_DWARF_32_Bit:
				case MapFormatNumber.COFF_DWARF:
				case MapFormatNumber.EXE_DWARF:
				// The Ext formats are listed here too, although ReadFile sends them to the PDB and
				// DWARF readers, which never receive the ini file.
				case MapFormatNumber.ELF_DWARF_Ext:
				case MapFormatNumber.COFF_DWARF_Ext:
				case MapFormatNumber.EXE_DWARF_Ext:
					return "ELF";

				case MapFormatNumber.UBROF:
					return "UBROF";

				case MapFormatNumber.IEEE:
					return "IEEE";

				// The OMF numbers have a section here but no entry in GetMapFileFormats.
				case MapFormatNumber.Omf96:
				case MapFormatNumber.OMF96_binary:
				case MapFormatNumber.OMF166_binary:
				case MapFormatNumber.OMF251_binary:
					return "OMF";

				case MapFormatNumber.Greenhill_Multi_2000:
					return "GREENHILL";

				case MapFormatNumber.Microsoft_pdb:
				case MapFormatNumber.Microsoft_pdb_Ext:
					return "PDB";
			}

			// Empty for every format not listed above, for example ASCII_Fixed_Length.
			return "";
		}
	}
}
