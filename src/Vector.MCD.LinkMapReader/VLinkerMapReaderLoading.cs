using System;
using System.IO;
using Vector.MCD.LinkMap.Contract.Interfaces;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// Reading a map file: choosing the format reader for the format and letting it read the file.
    /// </summary>
    partial class VLinkerMapReader
    {
        private const int kResultFailed = unchecked((int)0x80004005);

        // the IAR formats that the IAR reader reads beside ELinkerReaderFormat.IAR: the ACE format and the two ObjF formats
        private const int kIarAceFormat = 11;
        private const int kIarObjFFormat = 57;
        private const int kIarAceObjFFormat = 58;

        public override void InitLanguage(short languageId)
        {
            // the texts of the reader are English in every language
        }

        public override IMapFile ReadInFile(MapFileFormat format, string path, string namePrefix, string namePostfix)
        {
            return DoReadInFile(format, path, namePrefix, namePostfix, null, null);
        }

        public override IMapFile ReadInFileWithIni(MapFileFormat format, string path, string namePrefix, string namePostfix, string iniFile, string iniFileSection)
        {
            return DoReadInFile(format, path, namePrefix, namePostfix, iniFile, iniFileSection);
        }

        /// <summary>
        /// Reads the map file with the format reader of its format, with the reader's settings and callbacks.
        /// A format without a reader, a file that cannot be opened and a file that the reader does not recognise are signalled as errors.
        /// </summary>
        /// <returns>true if the format reader read the file</returns>
        private bool LoadFile(VMapFile mapFile, string iniFile, string iniFileSection)
        {
            mIniFile = iniFile;
            mIniFileSection = iniFileSection;

            VFormatReader formatReader = CreateFormatReader(mapFile.Format.Id);
            if (formatReader == null)
            {
                SignalError(string.Format("The map format {0} cannot be read.", mapFile.Format.Id), mapFile.Path);
                return false;
            }

            formatReader.SetLinkerMapReaderCallbacks(this);
            formatReader.InitHideSettings(HideStructBase, HideArrayBase, HideUnionBase);
            formatReader.SetUseDoubleAddressMode(DoubleAddressMode);
            formatReader.Init();
            mapFile.SetFormatReader(formatReader);
            mapFile.SetHasTypeInfos(formatReader.HasTypeInfo());
            mapFile.IsFlatList = !formatReader.HasTypeInfo();

            int result;
            try
            {
                result = formatReader.Read(mapFile);
            }
            catch (IOException e)
            {
                SignalError(string.Format("The MAP file '{0}' cannot be read: {1}", mapFile.Path, e.Message), mapFile.Path);
                return false;
            }
            catch (UnauthorizedAccessException e)
            {
                SignalError(string.Format("The MAP file '{0}' cannot be read: {1}", mapFile.Path, e.Message), mapFile.Path);
                return false;
            }

            if (result != 0)
            {
                SignalError(string.Format("The MAP file '{0}' is not a map file of the format {1}.", mapFile.Path, mapFile.Format.Id), mapFile.Path);
                return false;
            }
            return true;
        }

        private static VFormatReader CreateFormatReader(int formatId)
        {
            switch (formatId)
            {
                case (int)ELinkerReaderFormat.IAR:
                case kIarAceFormat:
                case kIarObjFFormat:
                case kIarAceObjFFormat:
                    return new VIARReader();
                default:
                    return null;
            }
        }

        private void SignalError(string message, string path)
        {
            SignalErrorCallback?.Invoke(ErrorSeverity.Error, unchecked((uint)kResultFailed), path, message);
        }
    }
}
