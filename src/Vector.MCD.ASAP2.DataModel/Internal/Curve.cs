using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
	[CLSCompliant(false)]
	internal class Curve : Characteristic, ICurve
	{
		#region Constructor
		internal Curve(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
		{
			mTypeDefinition = new LookupTableTypedef(VariableType.Curve, String.Empty, String.Empty, 0, module);
			GuardRails = false;
            // An empty name means the curve has no comparison quantity.
            mComparisonQuantity = new NamedReference(String.Empty, ReferenceType.RefMeasurement);
		}
		#endregion


		#region Properties
		/// <summary>
		/// The guard rails property
		/// </summary>
		public bool GuardRails { get; set; }

		/// <summary>
		/// The comparison quantity property
		/// </summary>
		public bool HasComparisonQuantity
		{
			get { return !mComparisonQuantity.Empty; }
			
		}

        /// <summary>
        /// Name of comparison quantity
        /// </summary>
        public string ComparisonQuantityName
        {
            get { return mComparisonQuantity.Name; }
            set { mComparisonQuantity.Name = value; }
        }

		public IVariable ComparisonQuantity
		{
            get { return mComparisonQuantity.Item as IVariable; }
		}

		public override ITypedef Typedef => mTypeDefinition;
		#endregion

		#region Overrides
		/// <summary>
		/// Compare items with each other
		/// </summary>
		/// <param name="item">INamedItem to compare with this</param>
		/// <param name="ignoreName">whether to ignore the name</param>
		/// <returns>value signifying whether two items are equal (true) or not (false)</returns>
		public override bool IsEqual(INamedItem item, bool ignoreName = false)
		{
			if(!base.IsEqual(item, ignoreName))
			{
				return false;
			}

			Curve specificItem = item as Curve;
			if (null == specificItem)
			{
				return false;
			}

			if(GuardRails != specificItem.GuardRails)
			{
				return false;
			}

			// not checking items, just names (could lead to recursion because item A is compared against item B, which is compared against item A...)
			if (!Comparison.AreEqual(mComparisonQuantity.Name, specificItem.mComparisonQuantity.Name))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Solve references - to be overridden in derived classes
		/// </summary>
		public override bool SolveReferences()
		{
			// Base failures are kept; a failure here only adds to them.
			bool valid = base.SolveReferences();
            
			// comparison quantity
		    if (!mComparisonQuantity.Empty && mComparisonQuantity.Item == null)
		    {
		        IVariable compQ = mModule.FindReferencedVariable(
		            mComparisonQuantity.Name,
		            true,
		            t => t is IMeasurementTypedef);

		        if (compQ == null)
		        {
		            string message = String.Format(Properties.Resources.kStrMissingComparisonQuantity, mName, mComparisonQuantity.Name);
		            NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, message, null);
		            valid = false;
		        }
		        else
		        {
		            mComparisonQuantity.Item = compQ;
		            NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
		        }
		    }

		    return valid;
		}

		/// <summary>
		/// Get minimal ASAP2 version this item requires
		/// </summary>
		/// <returns>minimal ASAP2 version that supports this type of object</returns>
		public override ushort GetMinimalASAP2Version()
		{
			ushort minVersion = base.GetMinimalASAP2Version();

			// check for length of name could be exceeded
			if (minVersion < 160)
			{
                // A comparison quantity name over 255 characters needs at least version value 160.
                if(ComparisonQuantityName?.Length > 255)
				{
					minVersion = 160;
				}
			}

			return minVersion;
		}

		/// <summary>
		/// Create a copy of this item
		/// </summary>
		/// <returns>copy of this (with certain information removed)</returns>
		public override INamedBaseItem CreateCopy(string newName)
		{
			// create copy
			Curve copyItem = new Curve(newName, Comment, PartialDatabaseIndex, mModule);
			((LookupTableTypedef)copyItem.Typedef).CreateAxisDescription(AxisType.FixAxis, "X");
			copyItem.Copy(this);
			return copyItem;
		}
		#endregion

		#region Internal functions
		/// <summary>
		/// check whether or not this depends on the given variable
		/// </summary>
		/// <param name="variable">variable to check</param>
		/// <returns>whether this is dependent on the passed variable</returns>
		internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
		{
			if (base.IsDependentOnVariable(variable, alreadyCheckedVariables) == true)
			{
				return true;
			}

			return mComparisonQuantity.IsDependentOnVariable(variable, alreadyCheckedVariables);
		}

		/// <summary>
		/// Get list of references to variables made by this item
		/// </summary>
		/// <param name="variableReferences">list of references to variables</param>
		public override void GetReferencesToVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences)
		{
			// base
			base.GetReferencesToVariables(variableReferences);
			// sub elements
			AddVariableReferenceToDictionary(mComparisonQuantity, variableReferences, this);
		}

		/// <summary>
		/// Copy the values from another Variable
		/// </summary>
		/// <param name="variable">the variable to copy from</param>
		internal override void Copy(Variable variable)
		{
			base.Copy(variable);

			Curve curve = variable as Curve;
			if (null != curve)
			{
				// copy core elements
				mComparisonQuantity.Name = curve.mComparisonQuantity.Name;
				// Unlike Cuboid, the resolved variable is shared as well, so the copy is resolved
				// without calling SolveReferences.
				mComparisonQuantity.Item = curve.mComparisonQuantity.Item;
				GuardRails = curve.GuardRails;
			}
		}

		/// <summary>
		/// Replace the object pointed to by a variable reference by the passed variable
		/// </summary>
		/// <param name="oldVariable">old referenced variable to search for</param>
		/// <param name="newVariable">new referenced variable</param>
		/// <param name="keepReferenceName">whether to keep the name of the reference or use the name of the newly referenced variable</param>
		internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
		{
			// base replacements
			base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
			// item specific replacements
			Internal.Module.ReplaceVariableReference(oldVariable, newVariable, mComparisonQuantity, keepReferenceName);
		}

		/// <summary>
		/// Reset all references of this item to other items
		/// </summary>
		internal override void ResetAllReferences()
		{
			// own
			base.ResetAllReferences();
			mComparisonQuantity.ResetItem(true);
		}

		/// <summary>
		/// get the names of items referenced by this
		/// </summary>
		/// <param name="items">the set of items to insert the names into</param>
		internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
		{
			base.GetItemsReferencedByMe(items);
			// Null while the comparison quantity is unresolved or unset, so nothing is added then.
			if(ComparisonQuantity != null)
			{
				items.Add(ComparisonQuantity);
			}
		}
		#endregion

		#region Members

		private readonly NamedReference mComparisonQuantity;
        private readonly LookupTableTypedef mTypeDefinition;
		#endregion
	}
}
