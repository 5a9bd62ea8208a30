/*
 * Holds the data of one ASAP2 variable: address, symbol link, refresh settings, folder membership,
 * annotations and IF_DATA blocks. Type-dependent answers such as size, scalar-ness, MCType,
 * conversion and component names come from the Typedef that subclasses supply, and fall back to
 * defaults when it is null. Address and symbol link are mirrored into the IF_DATA objects: setting
 * Address pushes the value into each object, while SolveReferences pulls the symbol link back out
 * of them. Folder references are stored by name, then resolved to functions in SolveReferences,
 * which also registers this variable with each function it finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
	internal abstract class Variable : NamedBaseItem, IVariable, INamedBaseItem, INamedItem, IComparable<INamedItem>, IItemWithReferences
	{
		/// <summary>
		/// Raw address; only meaningful when mAddressValid is true.
		/// </summary>
		protected uint mAddress;

		/// <summary>
		/// Assigning through AddressExtension also sets HasAddressExtension, so the flag, not a
		/// non-zero value, tells whether an extension was given.
		/// </summary>
		protected short mAddressExtension;

		/// <summary>
		/// Starts false and becomes true only through the Address setter or Copy.
		/// </summary>
		protected bool mAddressValid;

		protected VAnnotations mAnnotations;

		/// <summary>
		/// Folder references by name; Item stays null until SolveReferences resolves it or
		/// AddToFolder sets it directly.
		/// </summary>
		protected List<NamedReference> mFolders;

		protected VIfDataObjects mIfDataObjects;

		protected ushort mMaxRefreshCse;

		protected uint mMaxRefreshRate;

		/// <summary>
		/// Passed by ref to the IF_DATA objects in GetSymbolLinkFromIfDataObject and
		/// GetAddressFromIfDataObject, so they can overwrite it.
		/// </summary>
		protected string mSymbolName;

		protected int mSymbolOffset;

		protected VariantCharacteristic mVariantCharacteristic;

		/// <summary>
		/// Null in this base class. Several members cast the result to Typedef, so an override must
		/// return a Typedef-derived object or null, or those casts throw InvalidCastException.
		/// </summary>
		public virtual ITypedef Typedef => null;

		public string DisplayIdentifier { get; set; }

		public override ObjectType ObjectType => ObjectType.Variable;

		/// <summary>
		/// False whenever there is no typedef.
		/// </summary>
		public virtual bool IsScalarValue
		{
			get
			{
				Typedef typedef = (Typedef)Typedef;
				if (typedef != null)
				{
					return typedef.IsScalarValue;
				}
				return false;
			}
		}

		public string SymbolName
		{
			get
			{
				return mSymbolName;
			}
			set
			{
				mSymbolName = value;
			}
		}

		/// <summary>
		/// Both null and empty count as having no symbol name.
		/// </summary>
		public bool HasSymbolName => !string.IsNullOrEmpty(mSymbolName);

		public int SymbolOffset
		{
			get
			{
				return mSymbolOffset;
			}
			set
			{
				mSymbolOffset = value;
			}
		}

		public string MemorySegmentName { get; set; }

		/// <summary>
		/// Only a DataValueTypedef carries a conversion; any other typedef, or none, gives null.
		/// </summary>
		public IConversionMethod Conversion => (Typedef as DataValueTypedef)?.Conversion;

		/// <summary>
		/// The setter does more than store the value: it marks the address valid and writes it into
		/// every IF_DATA object. Copy assigns mAddress directly and so skips both steps.
		/// </summary>
		public uint Address
		{
			get
			{
				return mAddress;
			}
			set
			{
				mAddress = value;
				mAddressValid = true;
				SetAddressToIfDataObject(mAddress);
			}
		}

		public bool HasAddressExtension { get; set; }

		/// <summary>
		/// Assigning 0 still marks the extension as present.
		/// </summary>
		public short AddressExtension
		{
			get
			{
				return mAddressExtension;
			}
			set
			{
				mAddressExtension = value;
				HasAddressExtension = true;
			}
		}

		public IAnnotations Annotations => mAnnotations;

		public virtual bool Virtual => false;

		public virtual bool Dependent => false;

		public virtual bool WriteAccess => false;

		/// <summary>
		/// The current Address is passed to the typedef to compute the size. Without a typedef the
		/// size is 0.
		/// </summary>
		public virtual uint ObjectSize
		{
			get
			{
				Typedef typedef = (Typedef)Typedef;
				if (typedef != null)
				{
					return typedef.GetObjectSize(Address);
				}
				return 0u;
			}
		}

		public bool AddressValid => mAddressValid;

		public IEnumerable<INamedReference> Folders => mFolders;

		/// <summary>
		/// True as soon as any resolved folder reference points to a Function or a Group.
		/// Unresolved references (Item null) are skipped.
		/// </summary>
		public bool HasGroupAssignment
		{
			get
			{
				foreach (NamedReference mFolder in mFolders)
				{
					Folder folder = (Folder)mFolder.Item;
					if (folder != null)
					{
						ObjectType objectType = folder.ObjectType;
						if (objectType == ObjectType.Function || objectType == ObjectType.Group)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		public string ModelLink { get; set; }

		public bool HasMaxRefresh { get; set; }

		/// <summary>
		/// Setting either refresh value turns HasMaxRefresh on. Only the HasMaxRefresh setter
		/// itself can turn it off again.
		/// </summary>
		public ushort MaxRefreshCse
		{
			get
			{
				return mMaxRefreshCse;
			}
			set
			{
				mMaxRefreshCse = value;
				HasMaxRefresh = true;
			}
		}

		public uint MaxRefreshRate
		{
			get
			{
				return mMaxRefreshRate;
			}
			set
			{
				mMaxRefreshRate = value;
				HasMaxRefresh = true;
			}
		}

		public MCType MCType
		{
			get
			{
				Typedef typedef = (Typedef)Typedef;
				if (typedef != null)
				{
					return typedef.MCType;
				}
				return MCType.Unknown;
			}
		}

		public IIfDataObjects IfDataObjects => mIfDataObjects;

		/// <summary>
		/// Unknown when there is no typedef.
		/// </summary>
		public VariableType VariableType => Typedef?.VariableType ?? VariableType.Unknown;

		/// <summary>
		/// Only VariantCharacteristic instances are kept. Any other IVariantCharacteristic is
		/// stored as null by the "as" cast.
		/// </summary>
		public IVariantCharacteristic VariantCharacteristic
		{
			get
			{
				return mVariantCharacteristic;
			}
			set
			{
				mVariantCharacteristic = value as VariantCharacteristic;
			}
		}

		/// <summary>
		/// Strings start empty rather than null, so the AreEqual comparisons and the length checks
		/// in GetMinimalASAP2Version find values they can use.
		/// </summary>
		internal Variable(string name, string comment, ushort partialDatabaseIndex, IModule module)
			: base(name, comment, partialDatabaseIndex, module)
		{
			DisplayIdentifier = string.Empty;
			mAddress = 0u;
			mAddressValid = false;
			mAddressExtension = 0;
			HasAddressExtension = false;
			mSymbolName = string.Empty;
			mSymbolOffset = 0;
			ModelLink = string.Empty;
			MemorySegmentName = string.Empty;
			mFolders = new List<NamedReference>();
			mAnnotations = new VAnnotations();
			mMaxRefreshCse = 0;
			mMaxRefreshRate = 0u;
			HasMaxRefresh = false;
			mIfDataObjects = new VIfDataObjects();
			mVariantCharacteristic = null;
		}

		/// <summary>
		/// Asks each resolved folder to replace its reference to this variable with null. The local
		/// mFolders list is not cleared here.
		/// </summary>
		public void RemoveFromAllFolders()
		{
			foreach (INamedReference folder in Folders)
			{
				((Folder)folder.Item)?.ReplaceVariableReference(this, null);
			}
		}

		/// <summary>
		/// Finds the first IF_DATA instance that has a CANAPE_EXT or CANAPE element together with a
		/// LINK_MAP struct. From that struct it reads element 5 (data-type-valid flag), element 6
		/// (CANape type code) and element 7 (bit offset), and returns true. Instances without
		/// LINK_MAP are skipped. An exception is reported and the search goes on with the next
		/// object. Returns false when no LINK_MAP is found.
		/// </summary>
		public bool GetExtendedSymbolLinkInformation(out bool dataTypeValid, out DataType baseDataType, out ulong bitMask)
		{
			_ = ObjectTypeName;
			DataValueTypedef dataValueTypedef = Typedef as DataValueTypedef;
			dataTypeValid = false;
			baseDataType = DataType.Unknown;
			bitMask = 0uL;
			foreach (IIfDataObject ifDataObject in IfDataObjects.IfDataObjects)
			{
				if (!(((IfDataObject)ifDataObject).IfDataInstance is IfDataInstance ifDataInstance))
				{
					continue;
				}
				try
				{
					if (ifDataInstance.HasElement("CANAPE_EXT") || ifDataInstance.HasElement("CANAPE"))
					{
						if (!(ifDataInstance.FindChild("LINK_MAP") is IfDataStruct ifDataStruct))
						{
							continue;
						}
						dataTypeValid = (ushort)((IfDataValue)ifDataStruct.ElementAt(5)).Value != 0;
						ushort dataType = (ushort)((IfDataValue)ifDataStruct.ElementAt(6)).Value;
						ushort bitOffset = (ushort)((IfDataValue)ifDataStruct.ElementAt(7)).Value;
						CANapeDataType canapeDataType = new CANapeDataType((EnumDataType)dataType, 0);
						baseDataType = canapeDataType.GetBaseDatatyp(bitOffset);
						bitMask = 0uL;
						// Only integer types get a mask. Example: a type mask of 0xFF with bit
						// offset 4 gives 0xFF0.
						if (canapeDataType.IsIntType)
						{
							bitMask = canapeDataType.BitMask << bitOffset;
							if (dataValueTypedef != null)
							{
								ByteOrder resultingByteOrder = dataValueTypedef.ResultingByteOrder;
								// For Motorola order the mask is shifted further, by 8 bits per
								// unaffected byte. Example: real size 4 and 2 affected bytes give
								// a shift of 16, so 0xFF0 becomes 0xFF00000.
								if (resultingByteOrder == ByteOrder.Motorola)
								{
									int realByteSizeFromInternal = canapeDataType.GetRealByteSizeFromInternal(bitOffset, resultingByteOrder);
									int affectedBytes = canapeDataType.GetAffectedBytes(bitOffset, resultingByteOrder);
									int unaffectedBytes = realByteSizeFromInternal - affectedBytes;
									bitMask <<= 8 * unaffectedBytes;
								}
							}
						}
						// Also returns true for non-integer types, with bitMask left at 0.
						return true;
					}
				}
				catch (Exception ex)
				{
					string message = string.Format(Resources.kStrIfDataAddressUpdateError2, ObjectTypeName, mName, "CANAPE_EXT");
					NotificationHandler.ErrorMessage(ErrorCode.WrongAmlDescription, this, message, ex);
				}
			}
			return false;
		}

		/// <summary>
		/// The inverse of GetExtendedSymbolLinkInformation, but it writes into every matching
		/// LINK_MAP, not only the first one. Byte order comes from the typedef if it has one,
		/// otherwise from the module.
		/// </summary>
		public void SetExtendedSymbolLinkInformation(bool dataTypeValid, DataType baseDataType, ulong bitMask)
		{
			ByteOrder byteOrder = (Typedef as DataValueTypedef)?.ResultingByteOrder ?? mModule.ByteOrder;
			foreach (IIfDataObject ifDataObject in IfDataObjects.IfDataObjects)
			{
				if (!(((IfDataObject)ifDataObject).IfDataInstance is IfDataInstance ifDataInstance))
				{
					continue;
				}
				try
				{
					if (ifDataInstance.HasElement("CANAPE_EXT") || ifDataInstance.HasElement("CANAPE"))
					{
						if (!(ifDataInstance.FindChild("LINK_MAP") is IfDataStruct ifDataStruct))
						{
							continue;
						}
						// CANapeDataType turns the base type, mask and byte order into the type
						// code and bit offset stored in elements 6 and 7.
						CANapeDataType canapeDataType = new CANapeDataType(baseDataType, bitMask, byteOrder);
						((IfDataValue)ifDataStruct.ElementAt(5)).Value = (ushort)(dataTypeValid ? 1 : 0);
						((IfDataValue)ifDataStruct.ElementAt(6)).Value = (ushort)canapeDataType.EnumDataType;
						((IfDataValue)ifDataStruct.ElementAt(7)).Value = canapeDataType.BitOffset;
					}
				}
				catch (Exception ex)
				{
					string message = string.Format(Resources.kStrIfDataAddressUpdateError3, ObjectTypeName, mName, "CANAPE_EXT");
					NotificationHandler.ErrorMessage(ErrorCode.WrongAmlDescription, this, message, ex);
				}
			}
		}

		public void AddFolderReference(string name, ReferenceType refType)
		{
			mFolders.Add(new NamedReference(name, refType));
		}

		/// <summary>
		/// The result is false only when an unnamed DataValueTypedef fails to resolve. A missing
		/// memory segment or a missing folder function is reported, but the result stays true.
		/// </summary>
		public override bool SolveReferences()
		{
			bool result = true;
			// A named typedef is not solved here; only an unnamed one is resolved, in the context
			// of this variable.
			if (Typedef is DataValueTypedef dataValueTypedef && !dataValueTypedef.HasName() && !dataValueTypedef.SolveReferences(this, ObjectTypeName))
			{
				result = false;
			}
			if (!string.IsNullOrEmpty(MemorySegmentName) && mModule.FindMemorySegment(MemorySegmentName) == null)
			{
				string message = string.Format(Resources.kStrUndefinedMemorySegment, ObjectTypeName, mName, MemorySegmentName);
				NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, message, null);
			}
			foreach (NamedReference folder in mFolders)
			{
				// References that are already resolved are skipped, so calling this again does not
				// add the variable to a function a second time.
				if (folder.Item != null)
				{
					continue;
				}
				// Unresolved folder names are looked up only as functions.
				IFunction function = mModule.FindFunction(folder.Name);
				if (function == null)
				{
					string message2 = string.Format(Resources.kStrUndefinedFunction, ObjectTypeName, mName, folder.Name);
					NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, message2, null);
				}
				else
				{
					folder.Item = function;
					NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
					// The back-reference added to the function depends on the kind: LocMeasurement
					// for measurements, DefCharacteristic for everything else.
					ReferenceType refType = ((MCType == MCType.Measurement) ? ReferenceType.LocMeasurement : ReferenceType.DefCharacteristic);
					((IFolder)function).AddVariable(mName, refType, true);
				}
			}
			// Runs last, so the symbol name and offset found in IF_DATA replace whatever values
			// were set before.
			GetSymbolLinkFromIfDataObject();
			return result;
		}

		/// <summary>
		/// Pushes the symbol name and offset into each IF_DATA object. A new CANAPE_EXT block is
		/// built from text only when forceCreatingIfData is set and no object accepted the link.
		/// </summary>
		public void UpdateSymbolLinkInIfData(bool forceCreatingIfData = false)
		{
			bool flag = false;
			foreach (IIfDataObject ifDataObject in mIfDataObjects.IfDataObjects)
			{
				if (((IfDataObject)ifDataObject).SetSymbolLink(mSymbolName, mSymbolOffset, mModule, this))
				{
					flag = true;
				}
			}
			if (!forceCreatingIfData || flag)
			{
				return;
			}
			// Example: symbol "x" with offset 4 produces the line LINK_MAP "x" 0x0 0 0 4 0 0x0 0.
			string text = "      /begin IF_DATA CANAPE_EXT\n        100";
			text += "\n        LINK_MAP \"";
			text += mSymbolName;
			text += "\" 0x0 0 0 ";
			text += mSymbolOffset;
			text += " 0 0x0 0\n      /end IF_DATA";
			mIfDataObjects.CreateIfDataObject(text, "CANAPE_EXT");
		}

		public void SetAddressToIfDataObject(uint address)
		{
			foreach (IIfDataObject ifDataObject in mIfDataObjects.IfDataObjects)
			{
				((IfDataObject)ifDataObject).SetAddress(address, mModule, this);
			}
		}

		/// <summary>
		/// Each top-level query starts with an empty set of already-checked variables, which is
		/// then passed down the typedef walk.
		/// </summary>
		public bool IsDependentOnVariable(IVariable variable)
		{
			HashSet<IVariable> alreadyCheckedVariables = new HashSet<IVariable>();
			return IsDependentOnVariable(variable, alreadyCheckedVariables);
		}

		/// <summary>
		/// Lazily tests every other variable of the module, running one full dependency walk for
		/// each.
		/// </summary>
		public IEnumerable<IVariable> ReferencedVariables()
		{
			foreach (Variable item in mModule.Variables)
			{
				if (item != this && IsDependentOnVariable(item))
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// The reverse query: yields the module variables whose typedefs depend on this one.
		/// </summary>
		public IEnumerable<IVariable> ReferencingVariables()
		{
			foreach (Variable item in mModule.Variables)
			{
				if (item != this && item.IsDependentOnVariable(this))
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Tries three ways in order. First, an existing IF_DATA object that accepts the display
		/// properties (stop at the first one). Second, a new CANAPE_EXT tagged union built from the
		/// module's AML definitions, if they define CANAPE_EXT. Third, a block parsed from text.
		/// </summary>
		public void SetDefaultDisplayProperties(uint color, double displayMin, double displayMax)
		{
			bool flag = false;
			foreach (IIfDataObject ifDataObject in mIfDataObjects.IfDataObjects)
			{
				if (((IfDataObject)ifDataObject).SetDefaultDisplayProperties(color, displayMin, displayMax, mModule, this))
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				return;
			}
			IAmlDefinition amlDefinition = AmlDefinition.SearchAmlMember("IF_DATA", mModule.AmlDefinitions);
			if (AmlDefinition.SearchAmlMember("CANAPE_EXT", mModule.AmlDefinitions) != null)
			{
				try
				{
					IfDataTaggedUnion ifDataTaggedUnion = (IfDataTaggedUnion)mModule.IfDataFactory.CreateIfDataTaggedUnion(amlDefinition);
					IfDataStruct ifDataStruct = (IfDataStruct)ifDataTaggedUnion.SetChildElement("CANAPE_EXT");
					((IfDataValue)ifDataStruct.ElementAt(0)).Value = (short)100;
					IfDataStruct ifDataStruct2 = (IfDataStruct)((IfDataTaggedStruct)ifDataStruct.ElementAt(1)).InsertElement("DISPLAY");
					((IfDataValue)ifDataStruct2.ElementAt(0)).Value = (int)color;
					((IfDataValue)ifDataStruct2.ElementAt(1)).Value = displayMin;
					((IfDataValue)ifDataStruct2.ElementAt(2)).Value = displayMax;
					mIfDataObjects.CreateIfDataObject(ifDataTaggedUnion, "CANAPE_EXT");
					flag = true;
				}
				catch (Exception ex)
				{
					string message = string.Format(Resources.kStrCannotSetColorInIfData, ObjectTypeName, mName);
					NotificationHandler.ErrorMessage(ErrorCode.WrongAmlDescription, this, message, ex);
				}
			}
			// This text fallback also runs when the AML-based build threw an exception. Example:
			// color 0xFF0000, min 0, max 100 give "DISPLAY 0xFF0000 0 100".
			if (!flag)
			{
				string text = "      /begin IF_DATA CANAPE_EXT\n        100\n        DISPLAY 0x";
				text += color.ToString("X");
				text += " ";
				text += displayMin.ToString("G12");
				text += " ";
				text += displayMax.ToString("G12");
				text += "\n      /end IF_DATA";
				mIfDataObjects.CreateIfDataObject(text, "CANAPE_EXT");
			}
		}

		/// <summary>
		/// A folder is a duplicate only when both its name (compared with AreEqual) and its
		/// reference type match. The same folder under a different reference type is added again.
		/// Item is set at once, so SolveReferences skips this entry.
		/// </summary>
		public void AddToFolder(IFolder folder, ReferenceType refType)
		{
			if (folder != null && !mFolders.Any((NamedReference item) => item.Name.AreEqual(folder.Name) && item.ReferenceType == refType))
			{
				NamedReference namedReference = new NamedReference(folder.Name, refType);
				namedReference.Item = folder;
				mFolders.Add(namedReference);
			}
		}

		/// <summary>
		/// The address, refresh values, strings, IF_DATA and annotations are compared here. The
		/// address-valid flag, typedef, folders and variant characteristic are not compared.
		/// </summary>
		public override bool IsEqual(INamedItem item, bool ignoreName = false)
		{
			if (!base.IsEqual(item, ignoreName))
			{
				return false;
			}
			Variable variable = item as Variable;
			// If item is not a Variable, the null-lifted comparison is unequal and the method
			// returns false. This keeps the later lines from dereferencing null.
			if (mAddress != variable?.mAddress)
			{
				return false;
			}
			if (mAddressExtension != variable.mAddressExtension)
			{
				return false;
			}
			if (HasAddressExtension != variable.HasAddressExtension)
			{
				return false;
			}
			if (mSymbolOffset != variable.mSymbolOffset)
			{
				return false;
			}
			if (mMaxRefreshCse != variable.mMaxRefreshCse)
			{
				return false;
			}
			if (mMaxRefreshRate != variable.mMaxRefreshRate)
			{
				return false;
			}
			if (HasMaxRefresh != variable.HasMaxRefresh)
			{
				return false;
			}
			if (!DisplayIdentifier.AreEqual(variable.DisplayIdentifier))
			{
				return false;
			}
			if (!mSymbolName.AreEqual(variable.mSymbolName))
			{
				return false;
			}
			if (!ModelLink.AreEqual(variable.ModelLink))
			{
				return false;
			}
			if (!MemorySegmentName.AreEqual(variable.MemorySegmentName))
			{
				return false;
			}
			if (!mIfDataObjects.IsEqual(variable.mIfDataObjects))
			{
				return false;
			}
			if (!mAnnotations.IsEqual(variable.mAnnotations))
			{
				return false;
			}
			return true;
		}

		public override void ChangeName(string newName)
		{
			mModule.RenameVariable(this, newName);
		}

		public override void DeleteFromDatabase(bool keepReferenceName, bool keepReferencesUntouched)
		{
			mModule.DeleteVariable(this, keepReferenceName, keepReferencesUntouched);
		}

		/// <summary>
		/// The old module's MoveVariable runs before mModule is switched. Afterwards the typedef is
		/// moved to the new module, except for an Instance.
		/// </summary>
		public override void MoveToModule(IModule module, string newName)
		{
			mModule.MoveVariable(this, module, newName);
			mModule = (Module)module;
			if (!(this is Instance))
			{
				((Typedef)Typedef).SetModule(module);
			}
		}

		/// <summary>
		/// Takes the maximum of the base, annotation and typedef versions, then raises it for the
		/// features used. Example: base 150 with a 300-character symbol name gives 160 (symbol name
		/// present), then 171 (longer than 255).
		/// </summary>
		public override ushort GetMinimalASAP2Version()
		{
			ushort minimalVersion = base.GetMinimalASAP2Version();
			minimalVersion = Math.Max(minimalVersion, mAnnotations.GetMinimalAsap2Version());
			if (Typedef != null)
			{
				minimalVersion = Math.Max(minimalVersion, Typedef.GetMinimalASAP2Version());
			}
			if (minimalVersion < 170 && !string.IsNullOrEmpty(ModelLink))
			{
				minimalVersion = 170;
			}
			if (minimalVersion < 160 && HasSymbolName)
			{
				minimalVersion = 160;
			}
			if (minimalVersion < 160 && DisplayIdentifier?.Length > 255)
			{
				minimalVersion = 160;
			}
			if (minimalVersion < 160 && MemorySegmentName?.Length > 255)
			{
				minimalVersion = 160;
			}
			if (minimalVersion < 171 && SymbolName?.Length > 255)
			{
				minimalVersion = 171;
			}
			if (minimalVersion < 171 && ModelLink?.Length > 255)
			{
				minimalVersion = 171;
			}
			return minimalVersion;
		}

		/// <summary>
		/// Without a typedef a variable depends on nothing.
		/// </summary>
		internal virtual bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
		{
			Typedef typedef = Typedef as Typedef;
			if (typedef != null && typedef.IsDependentOnVariable(variable, alreadyCheckedVariables))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// An Instance contributes no references through its typedef here.
		/// </summary>
		public virtual void GetReferencesToVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences)
		{
			if (!(this is Instance) && Typedef is Typedef typedef)
			{
				typedef.GetReferencesToVariables(variableReferences, this);
			}
		}

		public virtual void DetermineDataType()
		{
		}

		/// <summary>
		/// Every object may overwrite the name and offset through ref, so the last object that
		/// writes wins.
		/// </summary>
		protected void GetSymbolLinkFromIfDataObject()
		{
			foreach (IIfDataObject ifDataObject in mIfDataObjects.IfDataObjects)
			{
				((IfDataObject)ifDataObject).GetSymbolLink(ref mSymbolName, ref mSymbolOffset, mModule, this);
			}
		}

		public virtual void Copy(IVariable source)
		{
			Copy((Variable)source);
		}

		/// <summary>
		/// Copies the fields directly, so the Address setter does not run and IF_DATA is not
		/// rewritten. Annotations and IF_DATA objects are cloned one by one. The name and the
		/// folders are not copied, and the variant characteristic is reset to null. For anything
		/// other than an Instance, the source typedef is copied into the existing typedef of this
		/// variable.
		/// </summary>
		internal virtual void Copy(Variable source)
		{
			Comment = source.Comment;
			DisplayIdentifier = source.DisplayIdentifier;
			HasMaxRefresh = source.HasMaxRefresh;
			mMaxRefreshCse = source.mMaxRefreshCse;
			mMaxRefreshRate = source.mMaxRefreshRate;
			mAddress = source.mAddress;
			mAddressValid = source.mAddressValid;
			mAddressExtension = source.mAddressExtension;
			HasAddressExtension = source.HasAddressExtension;
			mSymbolName = source.mSymbolName;
			mSymbolOffset = source.mSymbolOffset;
			ModelLink = source.ModelLink;
			MemorySegmentName = source.MemorySegmentName;
			mAnnotations.RemoveAnnotations();
			foreach (IAnnotation annotation in source.mAnnotations.Annotations)
			{
				mAnnotations.Add((Annotation)((Annotation)annotation).Clone());
			}
			mIfDataObjects.RemoveIfDataObjects();
			foreach (IIfDataObject ifDataObject in source.mIfDataObjects.IfDataObjects)
			{
				mIfDataObjects.Add((IfDataObject)((IfDataObject)ifDataObject).Clone());
			}
			if (!(this is Instance) && source.Typedef != null)
			{
				((Typedef)Typedef).Copy((Typedef)source.Typedef);
			}
			mVariantCharacteristic = null;
		}

		/// <summary>
		/// The first object that reports an address decides the result: base plus symbol offset.
		/// Example: base 0x1000 with offset 8 gives 0x1008. When no object reports one, the method
		/// returns 0 and leaves addressValid unchanged.
		/// </summary>
		internal uint GetAddressFromIfDataObject(ref bool addressValid)
		{
			uint baseAddress = 0u;
			foreach (IIfDataObject ifDataObject in mIfDataObjects.IfDataObjects)
			{
				if (((IfDataObject)ifDataObject).GetAddress(ref baseAddress, ref mSymbolOffset, ref mSymbolName, mModule, this))
				{
					addressValid = true;
					return (uint)(baseAddress + mSymbolOffset);
				}
			}
			return 0u;
		}

		/// <summary>
		/// Iterates over a snapshot made by ToList, so entries can be removed during the loop.
		/// Folders are matched by reference.
		/// </summary>
		internal void RemoveFromFolder(Folder folder)
		{
			foreach (NamedReference item in mFolders.ToList())
			{
				if ((object)(item.Item as Folder) == folder)
				{
					mFolders.Remove(item);
				}
			}
		}

		/// <summary>
		/// Like the overload above, but only entries with the given reference type are removed.
		/// </summary>
		internal void RemoveFromFolder(Folder folder, ReferenceType refType)
		{
			foreach (NamedReference item in mFolders.ToList())
			{
				if ((object)(item.Item as Folder) == folder && item.ReferenceType == refType)
				{
					mFolders.Remove(item);
				}
			}
		}

		/// <summary>
		/// Only an unnamed DataValueTypedef is updated here.
		/// </summary>
		internal virtual void ReplaceConversionMethod(ConversionMethod oldConversion, ConversionMethod newConversion, bool keepReferenceName)
		{
			if (Typedef is DataValueTypedef dataValueTypedef && !dataValueTypedef.HasName())
			{
				dataValueTypedef.ReplaceConversionMethod(oldConversion, newConversion, keepReferenceName);
			}
		}

		internal void ReplaceFolderReferences(Folder oldFolder, Folder newFolder)
		{
			global::Vector.MCD.ASAP2.DataModel.Internal.Module.ReplaceFolderReferenceInList(oldFolder, newFolder, mFolders);
		}

		internal virtual void ReplaceTypedefReference(Typedef oldTypedef, Typedef newTypedef)
		{
		}

		internal virtual void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
		{
		}

		/// <summary>
		/// Removes the folder entries completely instead of just unresolving them. SolveReferences
		/// therefore cannot restore them afterwards.
		/// </summary>
		internal override void ResetAllReferences()
		{
			base.ResetAllReferences();
			if (!(this is IInstance))
			{
				(Typedef as Typedef)?.ResetAllReferences();
			}
			mFolders.Clear();
		}

		/// <summary>
		/// Collects the resolved folders and each variant criterion, in addition to what the base
		/// class and the typedef report.
		/// </summary>
		internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
		{
			base.GetItemsReferencedByMe(items);
			if (!(this is IInstance))
			{
				(Typedef as Typedef)?.GetItemsReferencedByMe(items);
			}
			foreach (NamedReference mFolder in mFolders)
			{
				if (mFolder.Item != null)
				{
					items.Add(mFolder.Item);
				}
			}
			if (mVariantCharacteristic == null)
			{
				return;
			}
			foreach (IVariantCriterion criterion in mVariantCharacteristic.Criterions)
			{
				items.Add((INamedItem)criterion);
			}
		}

		internal virtual void SolveThisReferences()
		{
		}

		internal virtual bool SolveTypeDefinition()
		{
			return true;
		}

		internal bool UsesConversionMethod(IConversionMethod conversion)
		{
			if (Typedef is DataValueTypedef dataValueTypedef)
			{
				return dataValueTypedef.UsesConversionMethod(conversion);
			}
			return false;
		}

		internal virtual void GetReferencingItemsForConversionMethods(Dictionary<IConversionMethod, List<Tuple<INamedItem, INamedBaseItem>>> referencingItems)
		{
			if (!(this is IInstance))
			{
				(Typedef as DataValueTypedef)?.GetReferencingItemsForConversionMethods(referencingItems, this);
			}
		}

		internal void GetReferencingItemsForRecordLayouts(Dictionary<IRecordLayout, ICollection<INamedBaseItem>> referencingItems)
		{
			if (!(this is IInstance))
			{
				(Typedef as CalibrationTypedef)?.GetReferencingItemsForRecordLayouts(referencingItems, this);
			}
		}

		internal virtual void GetReferencingItemsForTypedefs(Dictionary<ITypedef, ICollection<INamedBaseItem>> referencingItems)
		{
		}

		public virtual IEnumerable<string> GetAllComponentNames()
		{
			List<VariableComponentInformation> res = GetComponentList();
			foreach (VariableComponentInformation item in res)
			{
				yield return item.Name;
			}
		}

		/// <summary>
		/// The first entry is the variable itself under its own name. The typedef then appends its
		/// components.
		/// </summary>
		internal virtual List<VariableComponentInformation> GetComponentList()
		{
			List<VariableComponentInformation> res = new List<VariableComponentInformation>
			{
				new VariableComponentInformation(this, mName, Typedef as Typedef)
			};
			if (Typedef is Typedef typedef)
			{
				typedef.ExtendNameListByComponents(ref res, false);
			}
			return res;
		}

		/// <summary>
		/// The name must match exactly and case-sensitively, and additionalCheck must accept the
		/// component's typedef. Components without a typedef never match.
		/// </summary>
		internal virtual bool HasPath(string path, Func<ITypedef, bool> additionalCheck)
		{
			if (!(Typedef is Typedef))
			{
				return false;
			}
			foreach (VariableComponentInformation component in GetComponentList())
			{
				if (component.Name.Equals(path) && component.Typedef != null && additionalCheck(component.Typedef))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Records the reference only when it points to a Variable that is already a key in the
		/// dictionary. Other references are ignored.
		/// </summary>
		internal static void AddVariableReferenceToDictionary(NamedReference namedRef, Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences, INamedBaseItem affectedItem)
		{
			if (namedRef.Item is Variable key && variableReferences.TryGetValue(key, out var value))
			{
				value.Item1.Add(namedRef);
				value.Item2.Add(affectedItem);
			}
		}
	}
}
