// Stand-in: the PDB interpreter of the old linker map reader was native code on Windows' DIA SDK, which
// no managed code provides. This stand-in reads no PDB file: ReadPdbFile and IsValidPdbFile answer false.
using Vector.MCD.LinkMapReader;

internal class VPdbInterpreter
{
    public bool ReadPdbFile(VMapFile mapFile, VFormatReader formatReader)
    {
        return false;
    }

    public unsafe bool IsValidPdbFile(sbyte* fileName)
    {
        return false;
    }

    public static unsafe void GetArrayFormat(int arrayIndexForm, sbyte* indexString, int indexStringLength, int countOfDimensions, uint* indexArray)
    {
    }
}
