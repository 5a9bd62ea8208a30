using System;
using System.Collections.Generic;
using Vector.MCD.LinkMap.Contract.Interfaces;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// The linker map reader: reads a map file in one of its formats.
    /// </summary>
    public abstract class ILinkerMapReader : IProgressNotifier, IDisposable
    {
        /// <summary>
        /// Delegate properties stay null until the host assigns them, so callers must check for
        /// null before invoking.
        /// </summary>
        public SignalErrorDelegate SignalErrorCallback { get; set; }

        public SetProgressValueDelegate SetProgressValueCallback { get; set; }

        public SetProgressIntervalDelegate SetProgressIntervalCallback { get; set; }

        public SetProgressTextDelegate SetProgressTextCallback { get; set; }

        /// <summary>
        /// Takes no arguments, so the reader can only poll it between steps and cannot be
        /// interrupted mid-step.
        /// </summary>
        public Func<bool> HasCanceledCallback { get; set; }

        public Func<bool> WriteIniFileCallback { get; set; }

        /// <summary>
        /// The int is a format number and the first bool the expert-settings flag, in the order
        /// OpenSettingsDialog* takes them.
        /// </summary>
        public Func<int, bool, bool> SetSettingsDlgUserSelectionCallback { get; set; }

        public Func<uint, bool> HelpButtonPressedCallback { get; set; }

        /// <summary>
        /// The list is settable, so callers must not keep a reference across a reassignment.
        /// </summary>
        public abstract List<MapFileFormat> Formats { get; set; }

        public abstract bool RenameCollisions { get; set; }

        public abstract bool HideStructBase { get; set; }

        public abstract bool HideArrayBase { get; set; }

        public abstract bool HideUnionBase { get; set; }

        public abstract bool DoubleAddressMode { get; set; }

        public abstract bool DeactivateCompression { get; set; }

        /// <summary>
        /// Takes a ushort, while MapFileFormat.Id is an int and the callbacks use a uint: an id
        /// above 65535 cannot be looked up here.
        /// </summary>
        public abstract MapFileFormat GetFormatById(ushort id);

        /// <summary>
        /// Returns a ushort format number, the same width as initialFormat.
        /// </summary>
        public abstract ushort OpenSettingsDialogModalInternalIni(IntPtr handle, ushort initialFormat, bool showExpertSettings);

        public abstract IntPtr OpenSettingsDialogPropPageInternalIni(ushort initialFormat, bool showExpertSettings);

        /// <summary>
        /// Sets the language of the reader's texts (CultureTypes.LangDll of the SymbolsProvider).
        /// </summary>
        public abstract void InitLanguage(short languageId);

        /// <summary>
        /// Reads a map file with the default settings of its format.
        /// </summary>
        public abstract IMapFile ReadInFile(MapFileFormat format, string path, string namePrefix, string namePostfix);

        /// <summary>
        /// Reads a map file with the settings of its format in a section of an INI file.
        /// </summary>
        public abstract IMapFile ReadInFileWithIni(MapFileFormat format, string path, string namePrefix, string namePostfix, string iniFile, string iniFileSection);

        public abstract void Dispose();
    }
}
