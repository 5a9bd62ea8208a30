/*
 * A named memory segment with program type, memory type, location, start address and size, a list
 * of integer offsets set by index, and IF_DATA objects.
 */
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IMemorySegment  : INamedBaseItem
  {
    ProgramType ProgramType { get; set; }
    MemoryType MemoryType { get; set; }
    MemoryLocation MemoryLocation { get; set; }
    uint Address { get; set; }

    uint Size { get; set; }

    IEnumerable<int> Offsets { get; }

    IIfDataObjects IfDataObjects { get; }

    void SetOffset(int index, int value);
  }
}
