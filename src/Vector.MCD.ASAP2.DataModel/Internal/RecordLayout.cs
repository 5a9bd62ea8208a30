/*
 * Models one ASAP2 record layout: an ordered list of components plus optional local alignments,
 * fixed axis point counts and static flags, used to compute the memory size of calibration
 * objects. Assigning any Alignment* or FixNumberOf* property also sets its matching Has* flag, so
 * the constructor's false defaults last only until a value is written. SolveReferences copies step
 * sizes from the module's IF_DATA into components that already exist, so the components must be
 * added first. GetMaxSize walks the components by Position, pads each one through CheckAlignment
 * and GetAlignment, and adds sizes from the Sizeof* helpers. IsReferenced and
 * UpdateDataTypeInReferencingObjects scan the module's variables and typedefs for calibration
 * typedefs that use this layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
	/// <summary>
	/// Data object to represent an ASAP2 record layout.
	/// </summary>
	internal class RecordLayout : NamedBaseItem, IRecordLayout
	{
		#region Constructor and Initialization           
	
		/// <summary>
		/// Constructor 
		/// </summary>
		internal RecordLayout(string name, string comment, ushort partialDatabaseIndex, IModule module)
			: base(name, comment, partialDatabaseIndex, module)
		{
			// All Has* flags start false and the backing numbers start at 0; the property setters
			// below switch a flag to true, so these defaults only describe a layout that has not
			// been configured yet.
			HasLocalAlignmentByte = false;
			HasLocalAlignmentWord = false;
			HasLocalAlignmentLong = false;
			HasLocalAlignmentFloat16 = false;
			HasLocalAlignmentFloat32 = false;
			HasLocalAlignmentDouble = false;
			HasLocalAlignmentInt64 = false;
			HasFixNumberOfXAxisPoints = false;
			HasFixNumberOfYAxisPoints = false;
			HasFixNumberOfZAxisPoints = false;
			HasFixNumberOf4AxisPoints = false;
			HasFixNumberOf5AxisPoints = false;
			StaticRecordLayout = false;
			StaticAddressOffsets = false;
			// List order is insertion order, not Position order; FindComponent returns the first
			// match and IsEqual compares entries index by index.
			mComponents = new List<RecordLayoutComponent>();
		}
		#endregion

		/// <summary>
		/// Scans every IF_DATA object of the module. For those with a CANAPE_MODULE element and a
		/// RECORD_LAYOUT_STEPSIZE list, it takes each struct whose first element equals this
		/// layout's name and copies elements 1 to 6 into the step sizes of the FncValues and X, Y,
		/// Z, 4 and 5 axis point components, where present. Any exception, such as a failed cast or
		/// a struct with too few elements, stops the rest of that IF_DATA object and is reported as
		/// an UnresolvedReference error. The loop then continues with the next object.
		/// </summary>
		public override bool SolveReferences()
		{
			foreach (var obj in (mModule.IfDataObjects.IfDataObjects))
			{
                IfDataInstance moduleData = obj.IfDataInstance as IfDataInstance;
                if (moduleData != null)
                {
                    try
                    {
                        if (moduleData.HasElement("CANAPE_MODULE"))
                        {
                            var stepSizeData = moduleData.FindChild("RECORD_LAYOUT_STEPSIZE") as IfDataList;
                            if (stepSizeData != null)
                            {
                                //Step sizes an fnc value, axis points x/y/z can be found here
                                foreach (IfDataStruct dataStruct in stepSizeData.ListElements)
                                {
                                    // Element 0 of each struct is the layout name; only structs
                                    // matching this layout change anything.
                                    if (Comparison.AreEqual(((IfDataString)dataStruct.ElementAt(0)).Text, mName))
                                    {
                                        // A component that does not exist is skipped, so a value
                                        // in the struct is ignored when the layout has no matching
                                        // component.
                                        RecordLayoutComponent component = FindComponent(RecordLayoutComponentType.FncValues) as RecordLayoutComponent;
                                        if (component != null)
                                        {
                                            component.StepSize = (UInt16)((IfDataValue)dataStruct.ElementAt(1)).Value;
                                        }

                                        component = FindComponent(RecordLayoutComponentType.AxisPointsX) as RecordLayoutComponent;
                                        if (component != null)
                                        {
                                            component.StepSize = (UInt16)((IfDataValue)dataStruct.ElementAt(2)).Value;
                                        }

                                        component = FindComponent(RecordLayoutComponentType.AxisPointsY) as RecordLayoutComponent;
                                        if (component != null)
                                        {
                                            component.StepSize = (UInt16)((IfDataValue)dataStruct.ElementAt(3)).Value;
                                        }

                                        component = FindComponent(RecordLayoutComponentType.AxisPointsZ) as RecordLayoutComponent;
                                        if (component != null)
                                        {
                                            component.StepSize = (UInt16)((IfDataValue)dataStruct.ElementAt(4)).Value;
                                        }

                                        component = FindComponent(RecordLayoutComponentType.AxisPoints4) as RecordLayoutComponent;
                                        if (component != null)
                                        {
                                            component.StepSize = (UInt16)((IfDataValue)dataStruct.ElementAt(5)).Value;
                                        }

                                        component = FindComponent(RecordLayoutComponentType.AxisPoints5) as RecordLayoutComponent;
                                        if (component != null)
                                        {
                                            component.StepSize = (UInt16)((IfDataValue)dataStruct.ElementAt(6)).Value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The message names this layout so the user can find the malformed step
                        // size entry.
                        string message = string.Format(Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrIfDataFormatErrorRecordLayoutStepSize, mName);
                        this.NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, message, null);
                    }
                }
            }
			// Returns true even after an error has been reported; failures show up only through
			// the notification handler.
			return true;
		}
		
		#region Implementation of IObjectType

		public override ObjectType ObjectType
		{
			get { return ObjectType.RecordLayout; }
		}

		public override string ObjectTypeName
		{
			get { return Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrRecordLayout; }
		}

		#endregion

		#region Implementation of IRecordLayout
		
		/// <summary>
		/// Starts from the base class minimum, raises it to the largest minimum of any component,
		/// then raises it to a fixed floor for each feature in use. Each check only raises the
		/// value, so their order does not change the result. Example: a base of 150 with
		/// HasLocalAlignmentInt64 set gives 160; if HasLocalAlignmentFloat16 is also set, the first
		/// check already gives 171 and the 160 checks leave it unchanged.
		/// </summary>
		public override ushort GetMinimalASAP2Version()
		{
			ushort minVersion = base.GetMinimalASAP2Version();

			foreach (RecordLayoutComponent component in mComponents)
			{
				minVersion = Math.Max(minVersion, component.GetMinimalASAP2Version());
			}

			if( minVersion < 171
				&& HasLocalAlignmentFloat16)
				minVersion = 171;	

			if( minVersion < 170
				&& StaticAddressOffsets)
				minVersion = 170;	

			if( minVersion < 160
				&& HasFixNumberOf4AxisPoints)
				minVersion = 160;
			if( minVersion < 160
				&&HasFixNumberOf5AxisPoints)
				minVersion = 160;
			if( minVersion < 160
				&& HasLocalAlignmentInt64)
				minVersion = 160;	
			if( minVersion < 160
				&& StaticRecordLayout)
				minVersion = 160;	

			return minVersion;
		}

		/// <summary>
		/// Yields components lazily in list order; adding or removing components while a caller is
		/// still enumerating makes the List enumerator throw InvalidOperationException.
		/// </summary>
		public IEnumerable<IRecordLayoutComponent> Components
		{
			get
			{
				foreach (RecordLayoutComponent component in mComponents)
				{
					yield return component;
				}
			}
		}

		/// <summary>
		/// True if any module variable has a CalibrationTypedef that uses this layout, or any
		/// CalibrationTypedef in the module's typedef list does. Variables are checked first, and
		/// the typedef list is scanned only when no variable matched.
		/// </summary>
		public bool IsReferenced
		{
			get
			{
				if (mModule.Variables.Where(variable => variable.Typedef is CalibrationTypedef).Any(variable =>
					((CalibrationTypedef)variable.Typedef).UsesRecordLayout(this)))
				{
					return true;
				}
				else if (mModule.Typedefs.OfType<CalibrationTypedef>().Any(typeDef => typeDef.UsesRecordLayout(this)))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Recomputes the data type from this layout for every variable and typedef that uses it,
		/// and collects them in a new list on every call. A variable is passed as its own target to
		/// its typedef; a standalone typedef is passed as its own target. Returns whether anything
		/// was touched.
		/// </summary>
		public bool UpdateDataTypeInReferencingObjects(
			out List<INamedBaseItem> modifiedObjects)
		{
			modifiedObjects = new List<INamedBaseItem>();

			foreach (var variable in mModule.Variables)
			{
				CalibrationTypedef calTypedef = variable.Typedef as CalibrationTypedef;
				if (calTypedef != null)
				{
					if (calTypedef.UsesRecordLayout(this))
					{
						modifiedObjects.Add(variable);

						calTypedef.DetermineDataTypeFromLayout(variable, variable.ObjectTypeName);
					}
				}
			}
			foreach (var typeDef in mModule.Typedefs)
			{
				CalibrationTypedef calTypedef = typeDef as CalibrationTypedef;
				if (calTypedef != null)
				{
					if (calTypedef.UsesRecordLayout(this))
					{
						modifiedObjects.Add(calTypedef);

						calTypedef.DetermineDataTypeFromLayout(calTypedef, calTypedef.ObjectTypeName);
					}
				}
			}
			return modifiedObjects.Count > 0;
		}
        #endregion

        #region Implementation of IAlignment

        /// <summary>
        /// Set to true by the matching Alignment* setter and copied and compared separately in
        /// CreateCopy and IsEqual. GetMinimalASAP2Version reads the Int64 and Float16 flags.
        /// </summary>
        public bool HasLocalAlignmentByte { get; set; }

		public bool HasLocalAlignmentWord { get; set; }

		public bool HasLocalAlignmentLong { get; set; }

		public bool HasLocalAlignmentInt64 { get; set; }

		public bool HasLocalAlignmentFloat16 { get; set; }

		public bool HasLocalAlignmentFloat32 { get; set; }

		public bool HasLocalAlignmentDouble { get; set; }


		/// <summary>
		/// A local alignment of 0 means that none is set, and the module's alignment for that width
		/// is used instead. The Has* flags are not consulted here. Example: AlignmentWord 0 and
		/// module AlignmentWord 2 give 2 for SWord or UWord. Data types not listed return 1, which
		/// CheckAlignment treats as no padding.
		/// </summary>
		public ushort GetAlignment(DataType dataType)
		{
			switch (dataType)
			{
				case DataType.SByte:
				case DataType.UByte:
					return (AlignmentByte == 0) ? mModule.AlignmentByte : AlignmentByte;
				case DataType.SWord:
				case DataType.UWord:
					return (AlignmentWord == 0) ? mModule.AlignmentWord : AlignmentWord;
				case DataType.SLong:
				case DataType.ULong:
					return (AlignmentLong == 0) ? mModule.AlignmentLong : AlignmentLong;
				case DataType.SInt64:
				case DataType.UInt64:
					return (AlignmentInt64 == 0) ? mModule.AlignmentInt64 : AlignmentInt64;
				case DataType.Float16:
					return (AlignmentFloat16 == 0) ? mModule.AlignmentFloat16 : AlignmentFloat16;
				case DataType.Float32:
					return (AlignmentFloat32 == 0) ? mModule.AlignmentFloat32 : AlignmentFloat32;
				case DataType.Double:
					return (AlignmentDouble == 0) ? mModule.AlignmentDouble : AlignmentDouble;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Writing any value, including 0, marks the byte alignment as local. GetAlignment still
		/// falls back to the module value when the stored value is 0.
		/// </summary>
		public ushort AlignmentByte
		{
			get { return _alignmentByte; }
			set
			{
				_alignmentByte = value;
				HasLocalAlignmentByte = true;
			}
		}

		public ushort AlignmentWord
		{
			get { return _alignmentWord; }
			set
			{
				_alignmentWord = value;
				HasLocalAlignmentWord = true;
			}
		}

		public ushort AlignmentLong
		{
			get { return _alignmentLong; }
			set
			{
				_alignmentLong = value;
				HasLocalAlignmentLong = true;
			}
		}
		public ushort AlignmentInt64
		{
			get { return _alignmentInt64; }
			set
			{
				_alignmentInt64 = value;
				HasLocalAlignmentInt64 = true;
			}
		}

		public ushort AlignmentFloat16
		{
			get { return _alignmentFloat16; }
			set
			{
				_alignmentFloat16 = value;
				HasLocalAlignmentFloat16 = true;
			}
		}

		public ushort AlignmentFloat32
		{
			get { return _alignmentFloat32; }
			set
			{
				_alignmentFloat32 = value;
				HasLocalAlignmentFloat32 = true;
			}
		}

		public ushort AlignmentDouble
		{
			get { return _alignmentDouble; }
			set
			{
				_alignmentDouble = value;
				HasLocalAlignmentDouble = true;
			}
		}

		/// <summary>
		/// Setting this raises GetMinimalASAP2Version to at least 160; StaticAddressOffsets raises
		/// it to at least 170.
		/// </summary>
		public bool StaticRecordLayout { get; set; }

		public bool StaticAddressOffsets { get; set; }
		#endregion Alignment

		/// <summary>
		/// Set by the matching FixNumberOf* setter; the 4 and 5 flags raise GetMinimalASAP2Version
		/// to at least 160.
		/// </summary>
		public bool HasFixNumberOfXAxisPoints { get; set; }

		public bool HasFixNumberOfYAxisPoints { get; set; }

		public bool HasFixNumberOfZAxisPoints { get; set; }

		public bool HasFixNumberOf4AxisPoints { get; set; }

		public bool HasFixNumberOf5AxisPoints { get; set; }

		/// <summary>
		/// Like the alignment setters, any assignment also sets HasFixNumberOfXAxisPoints, even
		/// when the value is 0.
		/// </summary>
		public ushort FixNumberOfXAxisPoints
		{
			get { return _fixNumberOfXAxisPoints; }
			set
			{
				_fixNumberOfXAxisPoints = value;
				HasFixNumberOfXAxisPoints = true;
			}
		}

		public ushort FixNumberOfYAxisPoints
		{
			get { return _fixNumberOfYAxisPoints; }
			set
			{
				_fixNumberOfYAxisPoints = value;
				HasFixNumberOfYAxisPoints = true;
			}
		}

		public ushort FixNumberOfZAxisPoints
		{
			get { return _fixNumberOfZAxisPoints; }
			set
			{
				_fixNumberOfZAxisPoints = value;
				HasFixNumberOfZAxisPoints = true;
			}
		}

		public ushort FixNumberOf4AxisPoints
		{
			get { return _fixNumberOf4AxisPoints; }
			set
			{
				_fixNumberOf4AxisPoints = value;
				HasFixNumberOf4AxisPoints = true;
			}
		}

		public ushort FixNumberOf5AxisPoints
		{
			get { return _fixNumberOf5AxisPoints; }
			set
			{
				_fixNumberOf5AxisPoints = value;
				HasFixNumberOf5AxisPoints = true;
			}
		}

		/// <summary>
		/// Appends without checking for an existing component of the same type or position; lookups
		/// by type or position then return whichever was added first.
		/// </summary>
		public IRecordLayoutComponent CreateComponent(RecordLayoutComponentType type, ushort position, DataType dataType)
		{
			RecordLayoutComponent component = new RecordLayoutComponent(type, position, dataType);
			mComponents.Add(component);
			return component;
		}

		/// <summary>
		/// Appended as is, with no duplicate check, in the same way as CreateComponent.
		/// </summary>
		public void AddComponent(IRecordLayoutComponent component)
		{
			mComponents.Add(component as RecordLayoutComponent);
		}
		/// <summary>
		/// Returns the first component of the given type, or null if none exists.
		/// </summary>
		public IRecordLayoutComponent FindComponent(RecordLayoutComponentType type)
		{
			return mComponents.FirstOrDefault(c => c.ComponentType == type);
		}

        /// <summary>
        /// Create a Copy of this INamedBaseItem object with the given name.
        /// </summary>
		public override INamedBaseItem CreateCopy(string newName)
		{
			// The Alignment* and FixNumberOf* setters force every Has* flag on the copy to true.
			// The Has* assignments must therefore come after the value assignments so they restore
			// this layout's real flags; swapping the two blocks would mark every value as local or
			// fixed. Components are rebuilt through the RecordLayoutComponent copy constructor
			// rather than added as the same instances.
			RecordLayout newItem = new RecordLayout(newName, Comment, this.PartialDatabaseIndex, mModule);

			newItem.AlignmentByte = this.AlignmentByte;
			newItem.AlignmentWord = this.AlignmentWord;
			newItem.AlignmentLong = this.AlignmentLong;
			newItem.AlignmentFloat16 = this.AlignmentFloat16;
			newItem.AlignmentFloat32 = this.AlignmentFloat32;
			newItem.AlignmentDouble = this.AlignmentDouble;
			newItem.AlignmentInt64 = this.AlignmentInt64;

			newItem.HasLocalAlignmentByte = this.HasLocalAlignmentByte;
			newItem.HasLocalAlignmentWord = this.HasLocalAlignmentWord;
			newItem.HasLocalAlignmentLong = this.HasLocalAlignmentLong;
			newItem.HasLocalAlignmentFloat16 = this.HasLocalAlignmentFloat16;
			newItem.HasLocalAlignmentFloat32 = this.HasLocalAlignmentFloat32;
			newItem.HasLocalAlignmentDouble = this.HasLocalAlignmentDouble;
			newItem.HasLocalAlignmentInt64 = this.HasLocalAlignmentInt64;

			newItem.StaticRecordLayout = this.StaticRecordLayout;
			newItem.StaticAddressOffsets = this.StaticAddressOffsets;

			newItem.FixNumberOfXAxisPoints = this.FixNumberOfXAxisPoints;
			newItem.FixNumberOfYAxisPoints = this.FixNumberOfYAxisPoints;
			newItem.FixNumberOfZAxisPoints = this.FixNumberOfZAxisPoints;
			newItem.FixNumberOf4AxisPoints = this.FixNumberOf4AxisPoints;
			newItem.FixNumberOf5AxisPoints = this.FixNumberOf5AxisPoints;

			newItem.HasFixNumberOfXAxisPoints = this.HasFixNumberOfXAxisPoints;
			newItem.HasFixNumberOfYAxisPoints = this.HasFixNumberOfYAxisPoints;
			newItem.HasFixNumberOfZAxisPoints = this.HasFixNumberOfZAxisPoints;
			newItem.HasFixNumberOf4AxisPoints = this.HasFixNumberOf4AxisPoints;
			newItem.HasFixNumberOf5AxisPoints = this.HasFixNumberOf5AxisPoints;

			foreach (RecordLayoutComponent component in mComponents)
			{
				newItem.mComponents.Add( new RecordLayoutComponent ( component ) );
			}
			
			return newItem;
		}

		#region RecordLayout components
		
		/// <summary>
		/// Returns the first component whose Position equals the argument, or null; GetMaxSize uses
		/// this to visit components in position order.
		/// </summary>
		public IRecordLayoutComponent FindComponent(ushort position)
		{
			return mComponents.FirstOrDefault(c => c.Position == position);
		}
		
		/// <summary>
		/// Removes only the first component of that type; returns false when there is none, because
		/// the null lookup result passes through the overload below.
		/// </summary>
		public bool RemoveComponent(RecordLayoutComponentType type)
		{
			return RemoveComponent(FindComponent(type));
		}
		
		/// <summary>
		/// Null or a component of another IRecordLayoutComponent implementation fails the cast and
		/// yields false; otherwise List.Remove removes the first matching entry.
		/// </summary>
		public bool RemoveComponent(IRecordLayoutComponent component)
		{
			RecordLayoutComponent internalComponent = component as RecordLayoutComponent;
			
			if (internalComponent != null)
			{
				return mComponents.Remove(internalComponent);
			}
			
			return false;
		}

		#endregion

		/// <summary>
		/// Equal only if the base comparison passes, the other item is a RecordLayout, every
		/// alignment value and Has* flag, every fixed axis count and flag and both static flags
		/// match, and the components match pairwise by list index. The same components added in a
		/// different order therefore compare unequal.
		/// </summary>
		public override bool IsEqual(INamedItem item, bool ignoreName = false)
		{
			if (!base.IsEqual(item, ignoreName))
			{
				return false;
			}
			
			RecordLayout refItem = item as RecordLayout;

			if (refItem == null)
			{
				return false;
			}
				
			if (this.AlignmentByte != refItem.AlignmentByte)
			{
				return false;
			}
				
			if (this.AlignmentWord != refItem.AlignmentWord)
			{
				return false;
			}

			if (this.AlignmentLong != refItem.AlignmentLong)
			{
				return false;
			}

			if (this.AlignmentFloat16 != refItem.AlignmentFloat16)
			{
				return false;
			}

			if (this.AlignmentFloat32 != refItem.AlignmentFloat32)
			{
				return false;
			}

			if (this.AlignmentDouble != refItem.AlignmentDouble)
			{
				return false;
			}

			if (this.AlignmentInt64 != refItem.AlignmentInt64)
			{
				return false;
			}

			if (refItem.HasLocalAlignmentByte != this.HasLocalAlignmentByte)
			{
				return false;
			}

			if (refItem.HasLocalAlignmentWord != this.HasLocalAlignmentWord)
			{
				return false;
			}

			if (refItem.HasLocalAlignmentLong != this.HasLocalAlignmentLong)
			{
				return false;
			}

			if (refItem.HasLocalAlignmentFloat16 != this.HasLocalAlignmentFloat16)
			{
				return false;
			}

			if (refItem.HasLocalAlignmentFloat32 != this.HasLocalAlignmentFloat32)
			{
				return false;
			}

			if (refItem.HasLocalAlignmentDouble != this.HasLocalAlignmentDouble)
			{
				return false;
			}

			if (refItem.HasLocalAlignmentInt64 != this.HasLocalAlignmentInt64)
			{
				return false;
			}

			if (this.FixNumberOfXAxisPoints != refItem.FixNumberOfXAxisPoints)
			{
				return false;
			}

			if (this.FixNumberOfYAxisPoints != refItem.FixNumberOfYAxisPoints)
			{
				return false;
			}

			if (this.FixNumberOfZAxisPoints != refItem.FixNumberOfZAxisPoints)
			{
				return false;
			}

			if (this.FixNumberOf4AxisPoints != refItem.FixNumberOf4AxisPoints)
			{
				return false;
			}

			if (this.FixNumberOf5AxisPoints != refItem.FixNumberOf5AxisPoints)
			{
				return false;
			}

			if (refItem.HasFixNumberOfXAxisPoints != this.HasFixNumberOfXAxisPoints)
			{
				return false;
			}

			if (refItem.HasFixNumberOfYAxisPoints != this.HasFixNumberOfYAxisPoints)
			{
				return false;
			}

			if (refItem.HasFixNumberOfZAxisPoints != this.HasFixNumberOfZAxisPoints)
			{
				return false;
			}

			if (refItem.HasFixNumberOf4AxisPoints != this.HasFixNumberOf4AxisPoints)
			{
				return false;
			}

			if (refItem.HasFixNumberOf5AxisPoints != this.HasFixNumberOf5AxisPoints)
			{
				return false;
			}

			if (this.StaticRecordLayout != refItem.StaticRecordLayout)
			{
				return false;
			}

			if (this.StaticAddressOffsets != refItem.StaticAddressOffsets)
			{
				return false;
			}
			
			if (this.mComponents.Count != refItem.mComponents.Count)
			{
				return false;
			}

			for (int i = 0; i < this.mComponents.Count; i++)
			{
				if (!this.mComponents[i].IsEqual(refItem.mComponents[i]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// References in the module are cleared before the item is deleted, unless the caller asks
		/// to keep them as they are; keepReferenceName is passed on to that replacement.
		/// </summary>
		public override void DeleteFromDatabase(bool keepReferenceName, bool keepReferencesUntouched)
		{
			if (keepReferencesUntouched == false)
				this.mModule.ReplaceRecordLayoutReferences(this, null, keepReferenceName);

			mModule.DeleteNamedItem(this);
		}

		/// <summary>
		/// The move is done by the old module, so it has to be called before mModule is reassigned.
		/// An IModule that is not a Module makes the cast throw InvalidCastException.
		/// </summary>
		public override void MoveToModule(IModule module, String newName)
		{
			mModule.MoveNamedItem(this, (Module)module, newName);
			mModule = (Module)module;
		}

		/// <summary>
		/// Maps an axis index of 0 to 4 to the axis points component type that DataTypeAxisPts
		/// looks up.
		/// </summary>
		private static readonly Dictionary<Int32, RecordLayoutComponentType> sComponentTypeMap = new Dictionary<int, RecordLayoutComponentType>()
		{
			{0, RecordLayoutComponentType.AxisPointsX},
			{1, RecordLayoutComponentType.AxisPointsY},
			{2, RecordLayoutComponentType.AxisPointsZ},
			{3, RecordLayoutComponentType.AxisPoints4},
			{4, RecordLayoutComponentType.AxisPoints5},
		};

 		/// <summary>
		/// Converts an axis number and the axis component type to an enumeration type value.
		/// </summary>
		/// <param name="componentType">Axis component type</param>
		/// <param name="axisNumber">Axis number</param>
		public RecordLayoutComponentType GetAxisComponent(AxisRecordLayoutComponentType componentType, int axisNumber)
		{
			// Axis numbers run from 0 for X to 4 for the fifth axis. The result is the X member of
			// the chosen family plus the axis number, which relies on the five members of each
			// family having consecutive enum values; for example, DistanceOperator with axis 2
			// gives DistanceOperatorX + 2.
			if (axisNumber > 4)
			{
				throw new IndexOutOfRangeException("axisNumber");
			}

			switch (componentType)
			{
				case AxisRecordLayoutComponentType.AxisPoints:
					return (RecordLayoutComponentType)((int)RecordLayoutComponentType.AxisPointsX + axisNumber);
				case AxisRecordLayoutComponentType.DistanceOperator:
					return (RecordLayoutComponentType)((int)RecordLayoutComponentType.DistanceOperatorX + axisNumber);
				case AxisRecordLayoutComponentType.NoAxisPoints:
					return (RecordLayoutComponentType)((int)RecordLayoutComponentType.NoAxisPointsX + axisNumber);
				case AxisRecordLayoutComponentType.OffsetOperator:
					return (RecordLayoutComponentType)((int)RecordLayoutComponentType.OffsetOperatorX + axisNumber);
				case AxisRecordLayoutComponentType.RipAddr:
					return (RecordLayoutComponentType)((int)RecordLayoutComponentType.RipAddrX + axisNumber);
				case AxisRecordLayoutComponentType.ShiftOperator:
					return (RecordLayoutComponentType)((int)RecordLayoutComponentType.ShiftOperatorX + axisNumber);
				case AxisRecordLayoutComponentType.SourceAddr:
					return (RecordLayoutComponentType)((int)RecordLayoutComponentType.SourceAddrX + axisNumber);
				default:
					throw new ArgumentException("componentType");
			}
		}


		/// <summary>
		/// An axis number outside 0 to 4 is searched as a component of type Unknown. When no
		/// component is found, the method returns false and dataType is DataType.Unknown.
		/// </summary>
		internal bool DataTypeAxisPts(int axisNumber, out DataType dataType)
		{
			RecordLayoutComponentType searchType;

			if (!sComponentTypeMap.TryGetValue(axisNumber, out searchType))
			{
				searchType = RecordLayoutComponentType.Unknown;
			}

			IRecordLayoutComponent component = FindComponent(searchType);

			if (component != null)
			{
				dataType = component.DataType;
				return true;
			}

			dataType = DataType.Unknown;

			return false;
		}

		internal bool DataTypeFncValues(out DataType dataType)
		{
			IRecordLayoutComponent component = FindComponent(RecordLayoutComponentType.FncValues);

			if (component != null)
			{
				dataType = component.DataType;
				return true;
			}

			dataType = DataType.Unknown;

			return false;
		}
		
		/// <summary>
		/// Reports the data type and MaxNumber of the AxisRescale component; without one, both
		/// outputs are Unknown and 0 and the method returns false.
		/// </summary>
		internal bool DataTypeResAxis(out DataType dataType, out ushort maxCount )
		{
			IRecordLayoutComponent component = FindComponent(RecordLayoutComponentType.AxisRescale);

			if (component != null)
			{
				dataType = component.DataType;
				maxCount = component.MaxNumber;
				return true;
			}

			dataType = DataType.Unknown;
			maxCount = 0;

			return false;
		}


		/// <summary>
		/// Returns the maximal size of a calibration variable if it had a given x-, y- and z-dimension.
		/// </summary>
		/// <param name="dimX">X-dimension of variable</param>
		/// <param name="dimY">Y-dimension of variable</param>
		/// <param name="dimZ">Z-dimension of variable</param>
		/// <param name="dim4">4-dimension of variable</param>
		/// <param name="dim5">5-dimension of variable</param>
		/// <param name="startAddress">Start address of variable</param>
		/// <returns>Size in elements</returns>
		internal UInt32 GetMaxSize(UInt16 dimX, UInt16 dimY, UInt16 dimZ, UInt16 dim4, UInt16 dim5, UInt32 startAddress)
		{
			if (dimX == 0)
			{
				dimX = 1;
			}
			if (dimY == 0)
			{
				dimY = 1;
			}
			if (dimZ == 0)
			{
				dimZ = 1;
			}
			if (dim4 == 0)
			{
				dim4 = 1;
			}
			if (dim5 == 0)
			{
				dim5 = 1;
			}

			UInt32 offset = 0;
			// maxPosition becomes the largest component Position plus one, which bounds the
			// position scan below.
			UInt16 maxPosition = 0;

			foreach (RecordLayoutComponent component in mComponents)
			{
				maxPosition = Math.Max(maxPosition, (UInt16)(component.Position + 1));
			}

			// Positions are visited from 1 upward and looked up one by one, so the layout is
			// summed in Position order whatever the list order is. A component at position 0 is
			// never counted.
			for (UInt16 position = 1; position <= maxPosition;++position)
			{
				RecordLayoutComponent component = FindComponent(position) as RecordLayoutComponent;

				if (component != null)
				{
					// A component stored through a pointer is aligned as the pointer's integer
					// type, not as its own data type. An address type missing from the map makes
					// the dictionary indexer throw KeyNotFoundException.
					DataType dataType = (component.AddressType == AddressType.Direct)
						? component.DataType : sAddressTypeDataTypeMap[component.AddressType];
						
					// Padding is added before each component's size. Example, assuming
					// ByteCount(UWord) is 2 and word alignment is 2: with startAddress 1,
					// NoAxisPointsX as UWord is padded by 1 and then adds 2, giving 3. AxisPointsX
					// as UWord with dimX 3 needs no padding ((1+3) % 2 = 0) and adds 6, giving 9.
					CheckAlignment(dataType, startAddress, ref offset);

					switch (component.ComponentType)
					{
						case RecordLayoutComponentType.FncValues:
							offset += SizeofFncValues(component, dimX, dimY, dimZ, dim4, dim5);
							continue;
						case RecordLayoutComponentType.AxisPointsX:
							offset += SizeofAxisPts(component, dimX);
							continue;
						case RecordLayoutComponentType.AxisPointsY:
							offset += SizeofAxisPts(component, dimY);
							continue;
						case RecordLayoutComponentType.AxisPointsZ:
							offset += SizeofAxisPts(component, dimZ);
							continue;
						case RecordLayoutComponentType.AxisPoints4:
							offset += SizeofAxisPts(component, dim4);
							continue;
						case RecordLayoutComponentType.AxisPoints5:
							offset += SizeofAxisPts(component, dim5);
							continue;
						case RecordLayoutComponentType.AxisRescale:
							offset += SizeofRescaleAxisPts(component, dimX);
							continue;
						case RecordLayoutComponentType.Identification:
						case RecordLayoutComponentType.NoAxisPointsX:
						case RecordLayoutComponentType.NoAxisPointsY:
						case RecordLayoutComponentType.NoAxisPointsZ:
						case RecordLayoutComponentType.NoAxisPoints4:
						case RecordLayoutComponentType.NoAxisPoints5:
						case RecordLayoutComponentType.SourceAddrX:
						case RecordLayoutComponentType.SourceAddrY:
						case RecordLayoutComponentType.SourceAddrZ:
						case RecordLayoutComponentType.SourceAddr4:
						case RecordLayoutComponentType.SourceAddr5:
						case RecordLayoutComponentType.RipAddrX:
						case RecordLayoutComponentType.RipAddrY:
						case RecordLayoutComponentType.RipAddrZ:
						case RecordLayoutComponentType.RipAddr4:
						case RecordLayoutComponentType.RipAddr5:
						case RecordLayoutComponentType.RipAddrW:
						case RecordLayoutComponentType.ShiftOperatorX:
						case RecordLayoutComponentType.ShiftOperatorY:
						case RecordLayoutComponentType.ShiftOperatorZ:
						case RecordLayoutComponentType.ShiftOperator4:
						case RecordLayoutComponentType.ShiftOperator5:
						case RecordLayoutComponentType.DistanceOperatorX:
						case RecordLayoutComponentType.DistanceOperatorY:
						case RecordLayoutComponentType.DistanceOperatorZ:
						case RecordLayoutComponentType.DistanceOperator4:
						case RecordLayoutComponentType.DistanceOperator5:
						case RecordLayoutComponentType.OffsetOperatorX:
						case RecordLayoutComponentType.OffsetOperatorY:
						case RecordLayoutComponentType.OffsetOperatorZ:
						case RecordLayoutComponentType.OffsetOperator4:
						case RecordLayoutComponentType.OffsetOperator5:
						case RecordLayoutComponentType.NumberRescale:
						case RecordLayoutComponentType.Reserved:
							// Each of these single-value components adds the byte count of one
							// element of its data type, or of the pointer type when indirect.
							// Component types not listed get padding but add no size.
							offset += VDataType.ByteCount(dataType);
							continue;
					}
				}
			}

			return offset;
		}

		/// <summary>
		/// A direct component takes one element per axis point, for example ByteCount times a
		/// dimension of 8. An indirect one takes only the size of its pointer, whatever the
		/// dimension.
		/// </summary>
		internal UInt32 SizeofAxisPts(IRecordLayoutComponent component, UInt16 dimension)
		{
			return (component.AddressType == AddressType.Direct)
				? (UInt32)VDataType.ByteCount(component.DataType) * dimension
				: sAddressTypeSizeMap[component.AddressType];
		}

		internal UInt32 SizeofFncValues(IRecordLayoutComponent component,
		                                UInt16 dimX, UInt16 dimY, UInt16 dimZ, UInt16 dim4, UInt16 dim5)
		{
			// An indirect function value block with alternating index mode adds nothing here.
			if (component.AddressType != AddressType.Direct
				&& (component.IndexMode == IndexMode.AlternateX || component.IndexMode == IndexMode.AlternateY))
			{
				return 0;
			}

			// Direct function values take one element for each cell of the product of all five
			// dimensions; with dimX 4, dimY 3 and all other dimensions treated as 1, UByte values
			// take 12 elements.
			return (component.AddressType == AddressType.Direct)
				? (UInt32)VDataType.ByteCount(component.DataType) * dimX * dimY * dimZ * dim4 * dim5
				: sAddressTypeSizeMap[component.AddressType];
		}

		internal UInt32 SizeofRescaleAxisPts(IRecordLayoutComponent component, UInt16 dimension)
		{
			// Rescale axis points take two elements for each point of the dimension; an indirect
			// component takes only the pointer size.
			return (component.AddressType == AddressType.Direct)
				? (UInt32)2 * dimension * VDataType.ByteCount(component.DataType)
				: sAddressTypeSizeMap[component.AddressType];
		}

		/// <summary>
		/// Byte size of each pointer type; used in place of the data size when a component is
		/// indirect.
		/// </summary>
		private static readonly Dictionary<AddressType, UInt32> sAddressTypeSizeMap = new Dictionary<AddressType, uint>()
		                                                                              	{
		                                                                              		{AddressType.BytePointer, 1},
		                                                                              		{AddressType.WordPointer, 2},
		                                                                              		{AddressType.LongPointer, 4},
		                                                                              		{AddressType.Int64Pointer, 8},
		                                                                              	};

		/// <summary>
		/// Integer type of each pointer width; used by GetMaxSize to choose the alignment of an
		/// indirect component.
		/// </summary>
		private static readonly Dictionary<AddressType, DataType> sAddressTypeDataTypeMap = new Dictionary<AddressType, DataType>()
		                                                                                    	{
		                                                                                    		{AddressType.BytePointer, DataType.UByte},
		                                                                                    		{AddressType.WordPointer, DataType.UWord},
		                                                                                    		{AddressType.LongPointer, DataType.ULong},
		                                                                                    		{AddressType.Int64Pointer, DataType.UInt64},
		                                                                                    	};

		/// <summary>
		/// Advances offset until startAddress + offset is a multiple of the alignment for the data
		/// type. Alignment 0 or 1 adds nothing; the 0 check also avoids a modulo by zero. Example:
		/// startAddress 6, offset 3 and alignment 4 give 9 % 4 = 1, so 3 bytes are added and the
		/// absolute address becomes 12.
		/// </summary>
		private void CheckAlignment(DataType dataType, UInt32 startAddress, ref UInt32 offset)
		{
			UInt16 alignment = GetAlignment(dataType);

			if ((alignment != 1) &&
			    (alignment != 0))
			{
				UInt32 checkAlignedResult = (startAddress + offset)%alignment;

				if (checkAlignedResult != 0)
				{
					offset += ((UInt32)alignment - checkAlignedResult);
				}
			}
		}
		
		#region Member
		/// <summary>
		/// Owned component list, kept in insertion order; Position, not list index, decides the
		/// order used in size calculations.
		/// </summary>
		private readonly List<RecordLayoutComponent> mComponents;
		private UInt16 _alignmentByte;
		private UInt16 _alignmentWord;
		private UInt16 _alignmentLong;
		private UInt16 _alignmentInt64;
		private UInt16 _alignmentFloat16;
		private UInt16 _alignmentFloat32;
		private UInt16 _alignmentDouble;
		private UInt16 _fixNumberOfXAxisPoints;
		private UInt16 _fixNumberOfYAxisPoints;
		private UInt16 _fixNumberOfZAxisPoints;
		private UInt16 _fixNumberOf4AxisPoints;
		private UInt16 _fixNumberOf5AxisPoints;
		
		#endregion

	}
}
