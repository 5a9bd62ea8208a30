using System;

namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    /// <summary>
    /// Maps a map file format plus an index-form option to the format strings used for array
    /// element names.
    /// </summary>
    public static class ArrayIndexingService 
    {
        /// <summary>
        /// Only the listed DWARF, OMF, PDB and UBROF formats read an option. Every other format,
        /// and any option value not listed (null included), yields PdbFormat1.
        /// </summary>
        public static ArrayIndexForm GetArrayIndexForm(MapFormatNumber mapFormat, Func<String, String> getOptionValue)
        {   
            switch (mapFormat)
            {
                case MapFormatNumber.COFF:
                case MapFormatNumber.COFF_auto:
                    return ArrayIndexForm.CoffFormat0;

                case MapFormatNumber.ELF_DWARF_16_Bit:
                case MapFormatNumber.ELF_DWARF_32_Bit:
                case MapFormatNumber.COFF_DWARF:
                case MapFormatNumber.EXE_DWARF:
                    // Option values are matched as exact strings, so " 1" or "01" fall back to the
                    // default.
                    switch (getOptionValue("ELF_ARRAY_INDEX_FORM"))
                    {
                        case "0":
                            return ArrayIndexForm.ElfFormat0;
                        case "1":
                            return ArrayIndexForm.ElfFormat1;
                        case "2":
                            return ArrayIndexForm.ElfFormat2;
                        case "3":
                            return ArrayIndexForm.ElfFormat3;
                        case "4":
                            return ArrayIndexForm.ElfFormat4;
                        case "5":
                            return ArrayIndexForm.ElfFormat5;
                        case "6":
                            return ArrayIndexForm.ElfFormat6;
                        case "7":
                            return ArrayIndexForm.ElfFormat7;
                        case "8":
                            return ArrayIndexForm.ElfFormat8;
                    }
                    // This break leaves the outer switch and reaches the PdbFormat1 default.
                    break;

                case MapFormatNumber.OMF96_binary:
                case MapFormatNumber.OMF166_binary:
                case MapFormatNumber.OMF251_binary:
                    switch (getOptionValue("OMF_ARRAY_INDEX_FORM"))
                    {
                        case "0":
                            return ArrayIndexForm.OmfFormat0;
                        case "1":
                            return ArrayIndexForm.OmfFormat1;
                        case "2":
                            return ArrayIndexForm.OmfFormat2;
                        case "3":
                            return ArrayIndexForm.OmfFormat3;
                        case "4":
                            return ArrayIndexForm.OmfFormat4;
                        case "5":
                            return ArrayIndexForm.OmfFormat5;
                    }
                    break;

                case MapFormatNumber.Microsoft_pdb:
                    switch (getOptionValue("PDB_ARRAY_INDEX_FORM"))
                    {
                        // Only the PDB option accepts "-1".
                        case "-1":
                            return ArrayIndexForm.PdbFormatMinus;
                        case "0":
                            return ArrayIndexForm.PdbFormat0;
                        case "1":
                            return ArrayIndexForm.PdbFormat1;
                        case "2":
                            return ArrayIndexForm.PdbFormat2;
                        case "3":
                            return ArrayIndexForm.PdbFormat3;
                        case "4":
                            return ArrayIndexForm.PdbFormat4;
                    }
                    break;
                case MapFormatNumber.UBROF:
                    switch (getOptionValue("UBROF_ARRAY_INDEX_FORM"))
                    {
                        case "0":
                            return ArrayIndexForm.UbrofFormat0;
                        case "1":
                            return ArrayIndexForm.UbrofFormat1;
                        case "2":
                            return ArrayIndexForm.UbrofFormat2;
                        case "3":
                            return ArrayIndexForm.UbrofFormat3;
                        case "4":
                            return ArrayIndexForm.UbrofFormat4;
                        case "5":
                            return ArrayIndexForm.UbrofFormat5;
                    }
                    break;
            }
            return ArrayIndexForm.PdbFormat1;
        }

        /// <summary>
        /// Resolves the index form from the options first, then builds the templates.
        /// </summary>
        public static void GetArrayIndexTemplate(UInt32 maxIndex, MapFormatNumber mapFormat,
            Func<String, String> getOptionValue, out String indexTemplate1, out String indexTemplate2)
        {
            var arrayIndexForm = GetArrayIndexForm(mapFormat, getOptionValue);
            GetArrayIndexTemplate(maxIndex, mapFormat, arrayIndexForm, out indexTemplate1, out indexTemplate2);
        }

        /// <summary>
        /// Template 1 formats the first index and template 2 every later one. A form that does not
        /// belong to the map format matches no inner case and ends with the bracket default.
        /// </summary>
        public static void GetArrayIndexTemplate(UInt32 maxIndex, MapFormatNumber mapFormat,
            ArrayIndexForm arrayIndexForm, out String indexTemplate1, out String indexTemplate2)
        {
            // Empty strings mark "not set" for the fallback at the end.
            indexTemplate1 = indexTemplate2 = "";
            // Digit count of maxIndex: 0..9 give 1, 10..99 give 2, 100 gives 3. Log10(0) would be
            // negative infinity, hence the guard.
            var numDecimalPlacesForMaxIndex = 1;
            if (maxIndex != 0)
            {
                // Example: maxIndex 11 gives Log10 ≈ 1.04, truncated to 1, plus 1 is 2.
                numDecimalPlacesForMaxIndex = (Int32)Math.Log10(maxIndex) + 1;
            }

            switch (mapFormat)
            {
                // array format : ._%d_._%d_._%d_
                // same for all indices of the array encountered
                case MapFormatNumber.IEEE:
                    // One "0" per digit builds a custom padding format. For maxIndex 11 this gives
                    // "._{0:00}_", and index 3 prints "._03_". Padding is a minimum width, so
                    // larger values print in full. IEEE ignores the index form.
                    indexTemplate1 = "._{0:";
                    for (var digitIndex = 0; digitIndex < numDecimalPlacesForMaxIndex; ++digitIndex)
                    {
                        indexTemplate1 = indexTemplate1 + "0";
                    }
                    indexTemplate1 = indexTemplate1 + "}_";
                    indexTemplate2 = indexTemplate1;
                    break;

                // array format : ._00_._00_._00_
                // same for all indices of the array encountered unless > 99
                case MapFormatNumber.COFF:
                case MapFormatNumber.COFF_auto:
                    // Fixed two-digit padding regardless of maxIndex, so index 123 prints
                    // "._123_". COFF ignores the index form it was given.
                    indexTemplate1 = indexTemplate2 = "._{0:00}_"; // for all indices encountered
                    break;

                // array format : [x][y][z]
                case MapFormatNumber.ELF_DWARF_Ext:
                case MapFormatNumber.COFF_DWARF_Ext:
                case MapFormatNumber.EXE_DWARF_Ext:
                    indexTemplate1 = indexTemplate2 = "[{0}]"; // for all indices encountered
                    break;

                case MapFormatNumber.ELF_DWARF_16_Bit:
                case MapFormatNumber.ELF_DWARF_32_Bit:
                case MapFormatNumber.COFF_DWARF:
                case MapFormatNumber.EXE_DWARF:
                    switch (arrayIndexForm)
                    {
                        // array format : ._x_._y_._z_
                        // same for all indices of the array encountered
                        // used in final map files generated by tasking
                        case ArrayIndexForm.ElfFormat0:
                            indexTemplate1 = indexTemplate2 =  "._{0}_"; // for all indices encountered
                            break;

                        // array format : [x][y][z]
                        // same for all indices of the array encountered
                        case ArrayIndexForm.ElfFormat1:
                            indexTemplate1 = indexTemplate2 = "[{0}]"; // for all indices encountered
                            break;

                        // array format : ._x_y_z_
                        // same for all indices of the array encountered
                        case ArrayIndexForm.ElfFormat2:
                            // Only the first index carries the "._" prefix: {1,2,3} gives
                            // "._1_2_3_".
                            indexTemplate1 = "._{0}_";
                            indexTemplate2 = "{0}_";
                            break;

                        // array format : _%d__%d__%d_
                        // same for all indices of the array encountered
                        // gnu map file format
                        // used for all compilers (that use dwarf) in MiniME
                        case ArrayIndexForm.ElfFormat3:
                            // Same padding as IEEE but without the dot: maxIndex 11 and {1,2} give
                            // "_01__02_".
                            indexTemplate1 = "_{0:";
                            for (var digitIndex = 0; digitIndex < numDecimalPlacesForMaxIndex; ++digitIndex)
                            { 
                                indexTemplate1 = indexTemplate1 + "0"; 
                            }    
                            indexTemplate1 = indexTemplate1 + "}_";
                            indexTemplate2 = indexTemplate1;
                            break;

                        // array format : ._%d_._%d_._%d_
                        // same for all indices of the array encountered
                        case ArrayIndexForm.ElfFormat4:
                            indexTemplate1 = "._{0:";
                            for (var digitIndex = 0; digitIndex < numDecimalPlacesForMaxIndex; ++digitIndex)
                            { 
                                indexTemplate1 = indexTemplate1 + "0"; 
                            }    
                            indexTemplate1 = indexTemplate1 + "}_";
                            indexTemplate2 = indexTemplate1;
                            break;

                        // array format : ._00_._00_._00_
                        // same for all indices of the array encountered (00 with max. 10000 elements)
                        case ArrayIndexForm.ElfFormat5:
                            // The width here ignores maxIndex; wider indices print in full.
                            indexTemplate1 = indexTemplate2 = "._{0:00}_"; // for all indices encountered
                            break;

                        // array format : _x_y_z_
                        // same for all indices of the array encountered
                        // gnu map file format
                        case ArrayIndexForm.ElfFormat6:
                            // {1,2,3} gives "_1_2_3_".
                            indexTemplate1 = "_{0}_";
                            indexTemplate2 = "{0}_";
                            break;
                        // array format : _x__y__z_
                        // same for all indices of the array encountered
                        // gnu map file format
                        case ArrayIndexForm.ElfFormat7:
                            // Each index keeps both underscores, so {1,2} gives "_1__2_".
                            indexTemplate1 = indexTemplate2 = "_{0}_"; // for all indices encountered
                            break;

                        // array format : .x.y.z
                        // same for all indices of the array encountered
                        case ArrayIndexForm.ElfFormat8:
                            // There is no closing separator: {1,2} gives ".1.2".
                            indexTemplate1 = indexTemplate2 = ".{0}"; // for all indices encountered
                            break;
                    }
                    break;

                case MapFormatNumber.OMF96_binary:
                case MapFormatNumber.OMF166_binary:
                case MapFormatNumber.OMF251_binary:
                    switch (arrayIndexForm)
                    {
                        // array format : ._x_._y_._z_
                        // same for all indices of the array encountered
                        case ArrayIndexForm.OmfFormat0:
                            indexTemplate1 = indexTemplate2 = "._{0}_"; // for all indices encountered
                            break;

                        // array format : [x][y][z]
                        case ArrayIndexForm.OmfFormat1:
                            indexTemplate1 = indexTemplate2 = "[{0}]"; // for all indices encountered
                            break;

                        // Same shape as ElfFormat6: {1,2,3} gives "_1_2_3_".
                        case ArrayIndexForm.OmfFormat2:
                            indexTemplate1 = "_{0}_";
                            indexTemplate2 = "{0}_";
                            break;

                        // array format : _%d_%d_%d
                        // same for all indices of the array encountered
                        // used by MiniMEs compilers under OMF binary
                        // HIWARE MiniMEs
                        // COSMIC MiniMEs
                        // IAR MiniMEs
                        case ArrayIndexForm.OmfFormat3:
                            // There is no trailing underscore, so maxIndex 11 and {1,2} give
                            // "_01_02".
                            indexTemplate1 = "_{0:";
                            for (var digitIndex = 0; digitIndex < numDecimalPlacesForMaxIndex; ++digitIndex)
                            {
                                indexTemplate1 = indexTemplate1 + "0";
                            }
                            indexTemplate1 = indexTemplate1 + "}";
                            indexTemplate2 = indexTemplate1;
                            break;

                        // array format : ._%d_._%d_._%d_
                        // same for all indices of the array encountered
                        case ArrayIndexForm.OmfFormat4:
                            indexTemplate1 = "._{0:";
                            for (var digitIndex = 0; digitIndex < numDecimalPlacesForMaxIndex; ++digitIndex)
                            {
                                indexTemplate1 = indexTemplate1 + "0";
                            }
                            indexTemplate1 = indexTemplate1 + "}_";
                            indexTemplate2 = indexTemplate1;
                            break;

                        // array format : ._00_._00_._00_
                        // same for all indices of the array encountered unless > 99
                        case ArrayIndexForm.OmfFormat5:
                            indexTemplate1 = indexTemplate2 = "._{0:00}_"; // for all indices encountered
                            break;
                    }
                    break;

                // array format : [0][1][2]
                // same for all indices of the array encountered
                case MapFormatNumber.Microsoft_pdb_Ext:
                    indexTemplate1 = indexTemplate2 = "[{0}]"; // for all indices encountered
                    break;


                case MapFormatNumber.Microsoft_pdb:
                    switch (arrayIndexForm)
                    {
                        // array format : [00][00][00]
                        // same for all indices of the array encountered
                        // used for e200z346n3 (CodeWarrior) compilers in MinIMEs and DMUEs
                        case ArrayIndexForm.PdbFormatMinus:
                            // Brackets with padding sized by maxIndex: maxIndex 11 and {1,2} give
                            // "[01][02]".
                            indexTemplate1 = "[{0:";
                            for (var digitIndex = 0; digitIndex < numDecimalPlacesForMaxIndex; ++digitIndex)
                            {
                                indexTemplate1 = indexTemplate1 + "0";
                            }
                            indexTemplate1 = indexTemplate1 + "}]";
                            indexTemplate2 = indexTemplate1;
                            break;
                            
                        // array format : ._0_._0_._0_
                        // same for all indices of the array encountered
                        case ArrayIndexForm.PdbFormat0:
                            indexTemplate1 = indexTemplate2 = "._{0}_"; // for all indices encountered
                            break;

                        // array format : [0][0][0]
                        // same for all indices of the array encountered
                        // used in final map files generated by TI tasking tools (in PDB mode only)
                        // used by TI CGTs_470 compiler in MiniMEs case TI470MSP_470MSP_Json
                        case ArrayIndexForm.PdbFormat1:
                            indexTemplate1 = indexTemplate2 = "[{0}]"; // for all indices encountered
                            break;

                        // array format : _0_._0_._0_.
                        // same for all indices of the array encountered
                        // used in final map files generated by Green Hills tools
                        // used by Green Hills compilers in MiniMEs case Greenhills_ppc and DMUEs case ISO_DIS_5_Greenhills_ppc 
                        // used in MinIMEs and DMUEs for Tasking 500, Tasking 800 and Greenhills compilers
                        case ArrayIndexForm.PdbFormat2:
                            // The separator follows each index: {1,2} gives "_1_._2_.".
                            indexTemplate1 = indexTemplate2 = "_{0}_.";
                            break;

                        // array format : _00_._00_._00_.
                        // same for all indices of the array encountered unless > 99
                        // used by Greenhills compilers in DMUE case ISO_DIS_5_Greenhills_ppc
                        case ArrayIndexForm.PdbFormat3:
                            // D2 pads integers to two digits, like "00": {1,2} gives "_01_._02_.".
                            indexTemplate1 = indexTemplate2 = "_{0:D2}_."; // for all indices encountered
                            break;

                        // array format : ._00_.._00_.
                        // same for all indices of the array encountered unless > 99
                        case ArrayIndexForm.PdbFormat4:
                            // {1,2} gives "._01_._02_.".
                            indexTemplate1 = indexTemplate2 = "._{0:D2}_."; // for all indices encountered
                            break;
                    }
                    break;

                case MapFormatNumber.UBROF:
                    switch (arrayIndexForm)
                    {
                        // array format : ._%d_._%d_._%d_ 
                        // same for all indices of the array encountered
                        case ArrayIndexForm.UbrofFormat0:
                            indexTemplate1 = indexTemplate2 = "._{0}_"; // for all indices encountered
                            break;

                        // array format : [x][y][z]
                        case ArrayIndexForm.UbrofFormat1:
                            indexTemplate1 = indexTemplate2 = "[{0}]"; // for all indices encountered
                            break;

                        // Same shape as ElfFormat6 and OmfFormat2.
                        case ArrayIndexForm.UbrofFormat2:
                            indexTemplate1 = "_{0}_";
                            indexTemplate2 = "{0}_";
                            break;

                        case ArrayIndexForm.UbrofFormat3:
                            // Same as OmfFormat3, with no trailing underscore.
                            indexTemplate1 = "_{0:";
                            for (var digitIndex = 0; digitIndex < numDecimalPlacesForMaxIndex; ++digitIndex)
                            {
                                indexTemplate1 = indexTemplate1 + "0";
                            }
                            indexTemplate1 = indexTemplate1 + "}";
                            indexTemplate2 = indexTemplate1;
                            break;

                        // array format : ._%d_._%d_._%d_
                        // same for all indices of the array encountered
                        // seen in WATCOM formats WATFIVE, WATCOM 10.0 (+ UNICODE)
                        // used in MiniMEs by WATCOM 11.0, WATCOM 10.6b8 (+ UNICODE)
                        case ArrayIndexForm.UbrofFormat4:
                            indexTemplate1 = "._{0:";
                            for (var digitIndex = 0; digitIndex < numDecimalPlacesForMaxIndex; ++digitIndex)
                            {
                                indexTemplate1 = indexTemplate1 + "0";
                            }
                            indexTemplate1 = indexTemplate1 + "}_";
                            indexTemplate2 = indexTemplate1;
                            break;

                        // array format : ._00_._00_._00_
                        // same for all indices of the array encountered unless > 99
                        case ArrayIndexForm.UbrofFormat5:
                            indexTemplate1 = indexTemplate2 = "._{0:00}_"; // for all indices encountered
                            break;
                    }
                    break;
            }

            // Any format and form combination not handled above ends here in bracket notation,
            // e.g. {1,2} gives "[1][2]".
            if (string.IsNullOrEmpty(indexTemplate1))
            {
                // defaults for all map file formats
                indexTemplate1 = "[{0}]"; // for all indices encountered
            }

            if (string.IsNullOrEmpty(indexTemplate2))
            {
                // defaults for all map file formats
                indexTemplate2 = "[{0}]"; // for all indices encountered
            }
        }
    }
}
