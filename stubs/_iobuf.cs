// Stand-in: the C runtime's FILE structure, which VM166Reader hands to msvcrt's fgets. Its fields are the
// C runtime's own; the reader only passes a pointer to it.
namespace Vector.MCD.LinkMapReader
{
    internal struct _iobuf
    {
    }
}
