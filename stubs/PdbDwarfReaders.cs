// Stand-ins: the PDB and DWARF readers of the extended map formats (numbers above 100) were native code on
// Windows' DIA SDK and a DWARF library, which no managed code provides. They read nothing: each reports that
// the reader is not available and answers false. MAPUpdaterCmd refuses these formats before reading.
using Vector.MCD.LinkMap.Contract.Interfaces;

namespace Vector.MCD.LinkMap.Reader.PDB
{
    public class VPdbReader : IProgressNotifier
    {
        public SignalErrorDelegate SignalErrorCallback { get; set; }
        public SetProgressValueDelegate SetProgressValueCallback { get; set; }
        public SetProgressIntervalDelegate SetProgressIntervalCallback { get; set; }
        public SetProgressTextDelegate SetProgressTextCallback { get; set; }

        public void InitLanguage(short languageId)
        {
        }

        public void ReadAllTypes(bool readAllTypes)
        {
        }

        public bool ReadPdbFile(string filePath)
        {
            SignalErrorCallback?.Invoke(ErrorSeverity.Error, 0, filePath, "The PDB reader is not available.");
            return false;
        }
    }
}

namespace Vector.MCD.LinkMap.Reader.DWARF
{
    public enum DWARFContainerType
    {
        ELF,
        COFF,
        EXE
    }

    public class VDWARFReader : IProgressNotifier
    {
        public SignalErrorDelegate SignalErrorCallback { get; set; }
        public SetProgressValueDelegate SetProgressValueCallback { get; set; }
        public SetProgressIntervalDelegate SetProgressIntervalCallback { get; set; }
        public SetProgressTextDelegate SetProgressTextCallback { get; set; }

        public void InitLanguage(short languageId)
        {
        }

        public void ReadAllTypes(bool readAllTypes)
        {
        }

        public bool Read(string filePath, DWARFContainerType containerType)
        {
            SignalErrorCallback?.Invoke(ErrorSeverity.Error, 0, filePath, "The DWARF reader is not available.");
            return false;
        }
    }
}
