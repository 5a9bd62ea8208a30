/*
 * Top-level map-file reader. The constructor fills Formats with one MapFileFormat per linker
 * format, keyed by an ELinkerReaderFormat id, and the lookup methods scan that list by id.
 * Settings are plain bool fields behind properties. Progress, cancel, INI, dialog-selection and
 * help requests go to optional callback delegates, each with a fixed answer when none is set.
 * DoReadInFile builds a VMapFile that points back to this reader and hands it to LoadFile. The
 * settings-dialog methods return zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// This class impelments the holder for the IMapFile class holding 
    /// all the data parsed from a map file.
    /// This is an internal class of the DLL and won't be accessed directly from
    /// outside the DLL.
    /// </summary>
    partial class VLinkerMapReader : ILinkerMapReader, ILinkerMapReaderCallbacks, IDisposable
    {
        short mFormatsCount = 57;
        /// <summary>
        /// Backing store for the Formats property; both name the same list.
        /// </summary>
        public List<MapFileFormat> mFormats;
        List<IMapFile> mFiles;

        String mIniFile = null;
        String mIniFileSection = null;

        /// <summary>
        /// Backing flags for the setting properties below. All start false.
        /// </summary>
        bool mSetting_CollisionRename = false;
        bool mSetting_HideStructBase = false;
        bool mSetting_HideArrayBase = false;
        bool mSetting_HideUnionBase = false;
        bool mSetting_DoubleAddressMode = false;
        bool mSetting_DeactivateCompression = false;

        public VLinkerMapReader()
            : base()
        {
            // Assigned through the Formats setter, which stores the list in mFormats.
            Formats = new List<MapFileFormat>();

            // Each entry pairs an ELinkerReaderFormat value cast to int with a display name and an
            // empty third argument. Lookups scan this list front to back, so if two entries shared
            // an id, the earlier one would be found.
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.Archimedes, "Archimedes", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.BorlandC16Bit, "BorlandC 16 Bit", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.BorlandC32Bit, "BorlandC 32 Bit", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.COFF, "COFF", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.COFFAutoDetected, "COFF settings auto detected", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.COFFDWARF, "COFF/DWARF", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.Cosmic, "Cosmic", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.DiabData, "DiabData", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.ELFDWARF16Bit, "ELF/DWARF 16 Bit", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.ELFDWARF32_64Bit, "ELF/DWARF 32/64 Bit", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.EXEDWARF, "EXE/DWARF", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.FujitsuSoftuneMAPMP1, "Fujitsu Softune (.map; .mp1)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.FujitsuSoftuneMPS, "Fujitsu Softune 3..8(.mps)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.GNU, "GNU", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.GNU16x, "GNU 16x", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.GNU68k, "GNU 68k", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.GNUVxWorks, "GNU VxWorks", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.GreenhillMulti2000, "Greenhill Multi 2000", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.HEWSH7055, "HEW SH7055", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.HiTechHC05, "HiTech HC05", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.HitachiH8S, "Hitachi H8S", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.HiwareHC12, "Hiware HC12", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.IAR, "IAR", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.IARHC12, "IAR HC12", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.ICCAVR, "ICCAVR", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.IEEE, "IEEE (Tasking,Cosmic,Microtec)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.ISI, "ISI", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.Keil16x, "Keil 16x", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.Keil16xStatic, "Keil 16x (static)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.Keil8051, "Keil 8051", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.LN308M16C80, "LN308(MITSUBISHI) for M16C/80", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.M166, "M166", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.Metrowerks, "Metrowerks", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.MicrosoftVCMatlab, "Microsoft VC++ (MATLAB DLL)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.MicrosoftVC8Matlab, "Microsoft VC8 (MATLAB DLL)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.MicrosoftVC8CppMatlab, "Microsoft VC8 C++ (MATLAB DLL)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.MicrosoftVC8PDB, "Microsoft VC8 Debug file (pdb)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.MicrosoftExtended, "Microsoft extended", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.MicrosoftStandard, "Microsoft standard", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.MicrosoftStandardVC8, "Microsoft standard VC8", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.MicrowareHawk, "Microware Hawk", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.MicrowareHawkPlugAndPlayASCII, "Microware Hawk Plug&Play ASCII", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.NECCC78Kv35, "NEC CC78K/0 v35", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.OMF166Binary, "OMF166 Binary (Keil C166)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.OMF251Binary, "OMF251 Binary (Keil C251)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.OMF96Binary, "OMF96 Binary (Tasking C196)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.Omf96m96, "Omf96 (.m96)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.RenesasM32RM32192ASCII, "Renesas M32R/M32192 ASCII", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.SDS, "SDS", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.Standard, "Standard", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.TIC6711, "TI C6711", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.TITMS470, "TI TMS470", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.UBROFBinary, "UBROF Binary (IAR)", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.VisualDSP, "VisualDSP", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.VisualDSPDos, "VisualDSP DOS", ""));
            Formats.Add(new MapFileFormat((int)ELinkerReaderFormat.Watcom, "Watcom", ""));
        }


        /// <summary>
        /// Linear search over Formats comparing each Id with id. It returns the first match, or
        /// null when no format has that id, so callers must check for null.
        /// </summary>
        public override MapFileFormat GetFormatById(UInt16 id)
        {
            int i;
            for (i = 0; i < Formats.Count; i++)
            {
                if (Formats[i].Id == id)
                {
                    return Formats[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Reads and replaces mFormats directly. Assigning null makes both lookups throw when they
        /// read Formats.Count.
        /// </summary>
        public override List<MapFileFormat> Formats
        {
            get { return mFormats; }
            set { mFormats = value; }
        }

        /// <summary>
        /// Shares mSetting_CollisionRename with SettingCollisionRename. This property is the one
        /// whose setter changes it.
        /// </summary>
        public override bool RenameCollisions
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mSetting_CollisionRename; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { mSetting_CollisionRename = value; }
        }

        /// <summary>
        /// The setter discards its value, so this property only mirrors RenameCollisions.
        /// </summary>
        public virtual bool SettingCollisionRename
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mSetting_CollisionRename; }
            [param: MarshalAs(UnmanagedType.U1)]
            set {}
        }

        /// <summary>
        /// The setter discards its value. The flag changes only through DeactivateCompression.
        /// </summary>
        public virtual bool SettingDeactivateCompression
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mSetting_DeactivateCompression; }
            [param: MarshalAs(UnmanagedType.U1)]
            set {}
        }

        /// <summary>
        /// These property setters only store the flag. They do not call InitHideSettings or
        /// SetUseDoubleAddressMode on any VFormatReader themselves.
        /// </summary>
        public override bool HideStructBase
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mSetting_HideStructBase; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { mSetting_HideStructBase = value; }
        }

        public override bool HideArrayBase
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mSetting_HideArrayBase; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { mSetting_HideArrayBase = value; }
        }

        public override bool HideUnionBase
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mSetting_HideUnionBase; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { mSetting_HideUnionBase = value; }
        }

        public override bool DoubleAddressMode
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mSetting_DoubleAddressMode; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { mSetting_DoubleAddressMode = value; }
        }

        public override bool DeactivateCompression
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return mSetting_DeactivateCompression; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { mSetting_DeactivateCompression = value; }
        }

        /// <summary>
        /// Opens no dialog and always returns 0, whatever handle or format is passed.
        /// </summary>
        public override UInt16 OpenSettingsDialogModalInternalIni(IntPtr handle, UInt16 initialFormat, [MarshalAs(UnmanagedType.U1)] bool showExpertSettings)
        {
            return 0;
        }

        /// <summary>
        /// Returns a zero handle, so no property sheet is created.
        /// </summary>
        public override IntPtr OpenSettingsDialogPropPageInternalIni(UInt16 initialFormat, [MarshalAs(UnmanagedType.U1)] bool showExpertSettings)
        {
            IntPtr propSheet = new IntPtr(0);
            return propSheet;
        }

        /// <summary>
        /// Reports cancellation only through HasCanceledCallback. With no callback set, reading is
        /// never treated as cancelled.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasCancelled()
        {
            if (HasCanceledCallback != null)
            {
                return HasCanceledCallback();
            }
            return false;
        }
        /// <summary>
        /// Returns true when the progress value reached a callback and false when none is set. The
        /// false result tells the caller that progress is not being shown, not that progress
        /// failed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool SetProgressValue(int progress)
        {
            if (SetProgressValueCallback != null)
            {
                SetProgressValueCallback(progress);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same pattern as SetProgressValue: true only when SetProgressIntervalCallback exists and
        /// was called with the range.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool SetProgressInterval(int progMin, int progMax)
        {
            if (SetProgressIntervalCallback != null)
            {
                SetProgressIntervalCallback(progMin, progMax);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Without a callback no INI file is written and the result is false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool WriteIniFile()
        {
            if (WriteIniFileCallback != null)
            {
                return WriteIniFileCallback();
            }
            return false;
        }

        /// <summary>
        /// With no callback this reports success, so callers go on as if the selections were
        /// applied.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetSettingsDlgUserSelections(int initialFormat, [MarshalAs(UnmanagedType.U1)] bool showExpertSettings)
        {
            if(SetSettingsDlgUserSelectionCallback != null)
            {
                return(SetSettingsDlgUserSelectionCallback(initialFormat,showExpertSettings));
            }
            return true; // we do not need to set any selections
        }

        /// <summary>
        /// With no callback this also reports true, so a missing help handler does not appear as a
        /// failure.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool HelpButtonPressed(UInt32 helpId)
        {
            if (HelpButtonPressedCallback != null)
            {
                return (HelpButtonPressedCallback(helpId));
            }
            return true;
        }

        /// <summary>
        /// Same linear search as GetFormatById, but it takes a 32-bit id. It returns the first
        /// match or null.
        /// </summary>
        public MapFileFormat GetFormatForId(UInt32 formatId)
        {
            int i;
            for (i = 0; i < Formats.Count; i++)
            {
                if (Formats[i].Id == formatId)
                {
                    return Formats[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Fills a new VMapFile with this reader, the format, path, prefix and postfix before
        /// LoadFile runs, so LoadFile receives a fully set-up object. The INI file and section go
        /// only to LoadFile and are not stored in mIniFile or mIniFileSection. The same object is
        /// returned after loading.
        /// </summary>
        private IMapFile DoReadInFile(MapFileFormat format, string path, string namePrefix, string namePostfix,
          string iniFile, string iniFileSection)
        {
            VMapFile mapFile = new VMapFile();
            mapFile.LinkerMapReader = this;
            mapFile.Format = format;
            mapFile.Path = path;
            mapFile.NamePrefix = namePrefix;
            mapFile.NamePostfix = namePostfix;
            LoadFile(mapFile, iniFile, iniFileSection);

               return mapFile;
        }

               
       
        /// <summary>
        /// Sealed so subclasses customize cleanup only through Dispose(bool). Finalization is
        /// suppressed after it runs.
        /// </summary>
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

       /// <summary>
       /// Empty here, so disposing this class releases nothing by itself.
       /// </summary>
       protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
       {
       }
    }
}
