// -----------------------------------------------------------------------------
//  HEADER
//  KEYWORDS:        ASAP
//  DESCRIPTION:     Internal C# source file for implementation of Internal
//                     ASAP2 objects.
//
// -----------------------------------------------------------------------------
using Vector.MCD.ASAP2.DataModel.Interface;
using System.Collections.Generic;


namespace Vector.MCD.ASAP2.DataModel.Internal
{
	/// <summary>
	/// Implementation of interface IMemorySegment.
	/// </summary>
	internal class MemorySegment : NamedBaseItem, IMemorySegment
	{
		/// <summary>
		/// Each IF_DATA object in this set is cloned by Copy and compared by IsEqual.
		/// </summary>
		private readonly VIfDataObjects mIfDataObjects;
		/// <summary>
		/// Always holds exactly five entries. SetOffset, Copy and IsEqual index slots 0 to 4
		/// directly.
		/// </summary>
		private readonly List<int> mOffsets;

		/// <summary>
		/// When isLayout is true, the memory type is preset to Flash and the location to Intern;
		/// otherwise both start as Unknown. The comment is empty and the partial database index is
		/// 0.
		/// </summary>
		internal MemorySegment(string name, bool isLayout, IModule module) : base(name, string.Empty, 0, module)
		{
			ProgramType = ProgramType.Unknown;
			MemoryType = MemoryType.Unknown;
			MemoryLocation = MemoryLocation.Unknown;
			if (isLayout)
			{
				MemoryType = MemoryType.Flash;
				MemoryLocation = MemoryLocation.Intern;
			}
			Address = 0;
			Size = 0;
			mOffsets = new List<int>();
			for (int i = 0; i < 5; i++)
			{
				mOffsets.Add(0);
			}
			mIfDataObjects = new VIfDataObjects();
		}

		public override ObjectType ObjectType
		{
			get { return ObjectType.MemorySegment; }
		}

		public override string ObjectTypeName { get { return Properties.Resources.kStrMemorySegment; } }

		public ProgramType ProgramType { get; set; }
		public MemoryType MemoryType { get; set; }
		public MemoryLocation MemoryLocation { get; set; }
		public uint Address { get; set; }
		public uint Size { get; set; }
		/// <summary>
		/// Yields the current offset values without handing out the list itself, so callers cannot
		/// change the offsets except through SetOffset.
		/// </summary>
		public IEnumerable<int> Offsets
		{
			get
			{
				foreach (int i in mOffsets)
				{
					yield return i;
				}
			}
		}
		public IIfDataObjects IfDataObjects
		{
			get { return mIfDataObjects; }
		}

		/// <summary>
		/// An index outside 0 to 4 is ignored without any error.
		/// </summary>
		public void SetOffset(int index, int value)
		{
			if (index >= 0 && index < 5)
			{
				mOffsets[index] = value;
			}
		}

		/// <summary>
		/// The new segment is created with isLayout false; Copy then overwrites its memory type and
		/// location with the source's values.
		/// </summary>
		public override INamedBaseItem CreateCopy(string newName)
		{
			MemorySegment result = new MemorySegment(newName, false, mModule);
			result.Copy(this);
			return result;
		}

		/// <summary>
		/// Existing IF_DATA objects are removed first and each object of the source is cloned, so
		/// the two segments do not share IF_DATA instances.
		/// </summary>
		private void Copy(MemorySegment source)
		{
			Comment = source.Comment;
			//Copy if data objects
			mIfDataObjects.RemoveIfDataObjects();
			foreach (IfDataObject ifDataObject in source.mIfDataObjects.IfDataObjects)
			{
				mIfDataObjects.Add(ifDataObject.Clone() as IfDataObject);
			}
			//copy offsets
			for (int i = 0; i < 5; i++)
			{
				mOffsets[i] = source.mOffsets[i];
			}

			ProgramType = source.ProgramType;
			MemoryType = source.MemoryType;
			MemoryLocation = source.MemoryLocation;
			Address = source.Address;
			Size = source.Size;
		}

		public override bool IsEqual(INamedItem item, bool ignoreName = false)
		{
			if (!base.IsEqual(item, ignoreName))
				return false;

			MemorySegment memorySegment = item as MemorySegment;
			if (memorySegment == null)
				return false;

			// Compare items

			// IF_DATA
			if (!mIfDataObjects.IsEqual(memorySegment.mIfDataObjects))
				return false;

			if (ProgramType != memorySegment.ProgramType)
				return false;
			if (MemoryType != memorySegment.MemoryType)
				return false;
			if (MemoryLocation != memorySegment.MemoryLocation)
				return false;
			if (Address != memorySegment.Address)
				return false;
			if (Size != memorySegment.Size)
				return false;
			for (int i = 0; i < 5; i++)
			{
				if (mOffsets[i] != memorySegment.mOffsets[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// The item is moved inside the old module before mModule is switched. A module that is not
		/// a Module makes the cast throw.
		/// </summary>
		public override void MoveToModule(IModule module, string newName)
		{
			mModule.MoveNamedItem(this, (Module) module, newName);
			mModule = (Module) module;
		}

		public override ushort GetMinimalASAP2Version()
		{
			ushort minVersion = base.GetMinimalASAP2Version();
			if (minVersion < 170) // A2ML V1.7 is added
			{
				// Only the NotInEcu memory type needs version 170.
				if (MemoryType == MemoryType.NotInEcu)
				{
					minVersion = 170;
				}
			}
			return minVersion;
		}
	}
}
