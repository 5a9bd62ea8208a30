// -----------------------------------------------------------------------------
//  HEADER
//  KEYWORDS:        ASAP
//  DESCRIPTION:     Internal C# source file for implementation of Internal
//                     ASAP2 objects.
//
// -----------------------------------------------------------------------------
using System.Collections.Generic;
using System.Linq;

using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
	/// <summary>
	/// A measurement variable that owns its own MeasurementTypedef and may be marked virtual and
	/// fed by a list of input references. Those inputs are first kept by name only, are bound to
	/// variables in SolveReferences, and take part in equality, copying, dependency checks and
	/// reference replacement.
	/// </summary>
	internal class Measurement : Variable, IMeasurement
	{
		internal Measurement(string name, string comment, ushort partialDatabaseIndex, IModule module) : base(name, comment, partialDatabaseIndex, module)
		{
			Writable = false;
			// The embedded typedef has an empty name and index 0 and lives as long as this object,
			// because the field is readonly; Typedef returns it and IsEqual compares it.
			mTypedefMeasure = new MeasurementTypedef(string.Empty, string.Empty, 0, module);
			mVirtualInputs = new List<NamedReference>();
			mIsVirtual = false;
		}

		public bool Writable { get; set; }

		/// <summary>
		/// Enumerates the live input list cast to the interface type; adding inputs while a caller
		/// is still enumerating would break that enumeration.
		/// </summary>
		public IEnumerable<INamedReference> VirtualInputNames
		{
			get { return mVirtualInputs.Cast<INamedReference>(); }
		}

		public override ITypedef Typedef
		{
			get { return mTypedefMeasure; }
		}

		public override bool WriteAccess
		{
			get { return Writable; }
		}

		public override bool Virtual
		{
			get { return mIsVirtual; }
		}

		/// <summary>
		/// Depends only on whether any input was added, not on the Virtual flag, so a virtual
		/// measurement with no inputs reports false.
		/// </summary>
		public override bool Dependent
		{
			get
			{
				return mVirtualInputs.Count > 0;
			}
		}

		public override string ObjectTypeName { get { return Properties.Resources.kStrMeasurement; } }

		public void SetVirtual(bool value)
		{
			mIsVirtual = value;
		}

		/// <summary>
		/// Stores an unresolved reference by name; Item stays unset until SolveReferences finds a
		/// matching variable. The same name can be added twice.
		/// </summary>
		public void AddVirtualInput(string name)
		{
			mVirtualInputs.Add(new NamedReference(name, ReferenceType.InMeasurement));
		}

		/// <summary>
		/// Stores a reference that is already bound to the variable, so variable must not be null
		/// because its Name is read here.
		/// </summary>
		public void AddVirtualInput(IVariable variable)
		{
			NamedReference namedRef = new NamedReference(variable.Name, ReferenceType.InMeasurement) { Item = variable };
			mVirtualInputs.Add(namedRef);
		}

		public void ResetVirtualInputs()
		{
			mVirtualInputs.Clear();
		}

		/// <summary>
		/// The base comparison runs first, and the cast then rejects items that are not
		/// Measurements. Inputs are compared by position and by name only; their resolved Items are
		/// ignored.
		/// </summary>
		public override bool IsEqual(INamedItem item, bool ignoreName = false)
		{
			if (!base.IsEqual(item, ignoreName))
				return false;

			var measurement = item as Measurement;
			if (measurement == null)
				return false;

			if (!mTypedefMeasure.IsEqual(measurement.mTypedefMeasure))
				return false;
			if (Writable != measurement.Writable)
				return false;
			if (mIsVirtual != measurement.mIsVirtual)
				return false;
			if (mVirtualInputs.Count != measurement.mVirtualInputs.Count)
				return false;
			// Order matters: inputs [A, B] against [B, A] compare A with B at index 0, so the
			// measurements are unequal.
			if (mVirtualInputs.Where((t, i) => !Comparison.AreEqual(t.Name, measurement.mVirtualInputs[i].Name)).Any())
				return false;
			return true;
		}

		/// <summary>
		/// Each input is looked up by name among variables whose typedef is a measurement typedef.
		/// Every miss reports UnresolvedReference and makes the result false, but the loop goes on
		/// so that all missing inputs are reported.
		/// </summary>
		public override bool SolveReferences()
		{
			bool result = base.SolveReferences();
			bool modified = false;
			foreach (var virtualInput in mVirtualInputs)
			{
				IVariable variable = mModule.FindReferencedVariable(virtualInput.Name, true, (t => t is IMeasurementTypedef));
				if (variable == null)
				{
					string msg = string.Format(Properties.Resources.kStrMissingInputSignal, mName, virtualInput.Name);
					NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, msg);
					result = false;
				}
				else
				{
					virtualInput.Item = variable;
					modified = true;
				}
			}
			// Virtual measurements skip the address check. A non-virtual one without a valid
			// address tries its IF_DATA, and if that also fails an error is reported while the
			// returned result stays as it was.
			if (!mAddressValid && !Virtual)
			{
				mAddress = GetAddressFromIfDataObject(ref mAddressValid);
				if (!mAddressValid)
				{
					string msg = string.Format(Properties.Resources.kStrMissingAddressInformation, mName);
					NotificationHandler.ErrorMessage(ErrorCode.MissingAddressInformation, this, msg);
				}
			}
			// The measurement is recorded as modified once any input was bound, even if other
			// inputs failed.
			if (modified)
			{
				NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
			}
			return result;
		}

		public override INamedBaseItem CreateCopy(string newName)
		{
			Measurement result = new Measurement(newName, Comment, PartialDatabaseIndex, mModule);
			result.Copy(this);
			return result;
		}

		/// <summary>
		/// Shares alreadyCheckedVariables with the base check and with every input reference, so
		/// variables already visited are not walked again.
		/// </summary>
		internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
		{
			if (base.IsDependentOnVariable(variable, alreadyCheckedVariables))
			{
				return true;
			}

			return (mVirtualInputs.Any(varRef => (varRef.IsDependentOnVariable(variable, alreadyCheckedVariables))));
		}

		/// <summary>
		/// Adds the base references and then each input reference, with this measurement recorded
		/// as the referencing item.
		/// </summary>
		public override void GetReferencesToVariables(Dictionary<IVariable, System.Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences)
		{
			base.GetReferencesToVariables(variableReferences);
			foreach (var variable in mVirtualInputs)
			{
				AddVariableReferenceToDictionary(variable, variableReferences, this);
			}
		}

		/// <summary>
		/// The input list is rebuilt from name and reference type only, so the copied inputs are
		/// unbound until SolveReferences runs. If the source is not a Measurement, the inputs end
		/// up empty and the Virtual and Writable values stay unchanged.
		/// </summary>
		internal override void Copy(Variable variable)
		{
			base.Copy(variable);
			mVirtualInputs.Clear();
			var source = variable as Measurement;
			if (source != null)
			{
				foreach (var varRef in source.mVirtualInputs)
				{
					mVirtualInputs.Add(new NamedReference(varRef.Name, varRef.ReferenceType));
				}
				mIsVirtual = source.mIsVirtual;
				Writable = source.Writable;
			}
		}

		/// <summary>
		/// References are replaced in three places: the base, the input list and the embedded
		/// typedef.
		/// </summary>
		internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
		{
			base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
			Vector.MCD.ASAP2.DataModel.Internal.Module.ReplaceVariableReference(oldVariable, newVariable, mVirtualInputs, keepReferenceName);
			mTypedefMeasure.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
		}

		internal override void ResetAllReferences()
		{
			base.ResetAllReferences();
			foreach (var namedRef in mVirtualInputs)
			{
				namedRef.ResetItem(true);
			}
		}

		/// <summary>
		/// Only inputs that are already bound contribute; unresolved inputs are skipped.
		/// </summary>
		internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
		{
			base.GetItemsReferencedByMe(items);
			foreach (NamedReference reference in mVirtualInputs)
			{
				if (null != reference?.Item)
				{
					items.Add(reference?.Item);
				}
			}
		}

		/// <summary>
		/// Needs version 160 when any input name is longer than 255 characters. For example, a base
		/// result of 150 with a 300-character input name gives 160, while a base result of 170 is
		/// kept.
		/// </summary>
		public override ushort GetMinimalASAP2Version()
		{
			ushort minVersion = base.GetMinimalASAP2Version();
			if (minVersion < 160)
			{
				if (VirtualInputNames.Any(r => r.Name?.Length > 255))
				{
					minVersion = 160;
				}
			}
			return minVersion;
		}

		private readonly MeasurementTypedef mTypedefMeasure;
		private readonly List<NamedReference> mVirtualInputs;
		private bool mIsVirtual;
	}
}
