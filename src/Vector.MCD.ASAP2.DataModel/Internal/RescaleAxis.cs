/*
 * Axis description whose data comes from another variable, an axis-points object referenced by
 * name through a NamedReference. SolveReferences looks up names that do not start with "THIS." in
 * the module, stores the found variable and flags its typedef as used for a rescale axis. Failures
 * are reported through NotificationHandler and make the method return false. SolveThisReferences
 * handles names starting with "THIS." by substituting the structure instance name and reporting
 * the outcome. Copy, reference replacement, reset and dependency checks all work through the same
 * reference object, and the data type is read from the resolved variable.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Properties;
using Interface = Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class RescaleAxis : AxisDescription, Interface.IRefAxis
  {
    #region Members
    /// <summary>
    /// Readonly, so Copy and reset change this reference object's name and item in place and never
    /// swap the object itself.
    /// </summary>
    private readonly NamedReference mRescaleAxis;
    #endregion
    #region Constructor
    internal RescaleAxis(string name, Module module) : base(name, module)
    {
      // Starts empty, so HasAxisReference stays false until a name is set.
      mRescaleAxis = new NamedReference(string.Empty, Interface.ReferenceType.Axis);
    }
    #endregion
    #region Comparison
    public override bool IsEqual(Interface.INamedItem item, bool ignoreName = false)
    {
      if (!base.IsEqual(item, ignoreName))
        return false;

      var dT = item as RescaleAxis;
      if (dT == null)
        return false;
      // Only the reference names are compared, so two axes pointing at the same name are equal
      // whether or not either has been resolved.
      if (!Comparison.AreEqual(mRescaleAxis.Name, dT.mRescaleAxis.Name))
        return false;
      return true;
    }
    #endregion
    #region Interface.IRefAxis

    public bool HasAxisReference
    {
      get { return !mRescaleAxis.Empty; }
    }
    public string RefAxisName
    {
      get { return mRescaleAxis.Name; }
      set
      {
        // Through the NamedReference setter this also drops any resolved variable, so references
        // must be solved again after a rename.
        mRescaleAxis.Name = value;
      }
    }

    public Interface.IVariable RefAxis
    {
      get
      {
        // Gives null while the reference is unresolved or when the item is not an IVariable.
        return mRescaleAxis.Item as Interface.IVariable;
      }
      set
      {
        mRescaleAxis.Item = value;
      }
    }

    #endregion
    #region AxisDescription
    public override Interface.AxisType AxisType { get { return Interface.AxisType.RescaleAxis; } }
    public override Interface.DataType DataType
    {
      get
      {
        // A type is known only once the reference resolves to a Variable with a DataValueTypedef;
        // before SolveReferences runs the result is Unknown.
        if (mRescaleAxis.Item is Variable && ((Variable)(mRescaleAxis.Item)).Typedef is DataValueTypedef)
          return ((DataValueTypedef)((mRescaleAxis.Item as Variable).Typedef)).DataType;
        return Interface.DataType.Unknown;
      }
    }

    public override AxisDescription Clone()
    {
      var axis = new RescaleAxis(mName, mModule);
      axis.Copy(this);
      return axis;
    }

    internal override bool IsDependentOnVariable(Interface.IVariable variable, HashSet<Interface.IVariable> alreadyCheckedVariables)
    {
      if (base.IsDependentOnVariable(variable, alreadyCheckedVariables))
        return true;
      if (mRescaleAxis.IsDependentOnVariable(variable, alreadyCheckedVariables))
        return true;

      return false;
    }

    public override void GetReferencesToVariables(Dictionary<Interface.IVariable, Tuple<ICollection<Interface.INamedReference>, ICollection<Interface.INamedBaseItem>>> variableReferences, Interface.INamedBaseItem affectedItem)
    {
      base.GetReferencesToVariables(variableReferences, affectedItem);
      Variable.AddVariableReferenceToDictionary(mRescaleAxis, variableReferences, affectedItem);
    }
    #endregion
    #region Interface.ITypedef

    public override void Copy(Interface.ITypedef typeDefinition)
    {
      base.Copy(typeDefinition);
      var rescaleAxis = typeDefinition as RescaleAxis;
      if (rescaleAxis != null)
      {
        // The name is set before the item because the Name setter clears the item. The Item setter
        // may then clear the name again when it matches the item's name.
        mRescaleAxis.Name = rescaleAxis.mRescaleAxis.Name;
        mRescaleAxis.Item = rescaleAxis.mRescaleAxis.Item;
      }
    }
    #endregion
    #region Internals
    internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
    {
      base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
      Internal.Module.ReplaceVariableReference(oldVariable, newVariable, mRescaleAxis, keepReferenceName);
    }

    internal override void ResetAllReferences()
    {
      base.ResetAllReferences();
      // Keeps the effective name so a later SolveReferences can find the variable again by name.
      mRescaleAxis.ResetItem(true);
    }

    internal override void GetItemsReferencedByMe(HashSet<Interface.INamedItem> items)
    {
      base.GetItemsReferencedByMe(items);
      if (RefAxis != null)
        items.Add(RefAxis);
    }

    internal override bool SolveReferences(Interface.INamedBaseItem itemForMessages, string objectTypeString)
    {
      bool success = base.SolveReferences(itemForMessages, objectTypeString);
      // Already-resolved references are skipped, and "THIS." names are left to
      // SolveThisReferences, which knows the instance name.
      if (mRescaleAxis.Item == null && !mRescaleAxis.Name.StartsWith("THIS."))
      {
        // The filter passed to the lookup accepts only candidates whose type is IAxisPtsTypedef.
        Interface.IVariable variable = mModule.FindReferencedVariable(mRescaleAxis.Name, true, t => t is Interface.IAxisPtsTypedef);
        if (variable == null)
        {
          string message = string.Format(Resources.kStrMissingRescaleAxis, objectTypeString, mName, mRescaleAxis.Name);
          NotificationHandler.ErrorMessage(Interface.ErrorCode.UnresolvedReference, itemForMessages, message);
          // Marks failure while keeping the reference unresolved; a base failure already recorded
          // in success is kept either way.
          success = false;
        }
        else
        {
          mRescaleAxis.Item = variable;
          NotificationHandler.AddModifiedItem(itemForMessages, Interface.ItemModificationType.SolveReferences);
          var axisTypeDef = variable.Typedef as AxisPtsTypedef;
          if (axisTypeDef != null)
            axisTypeDef.ReferencedAsResAxis = true;
        }

      }
      return success;
    }
    public override UInt16 GetMinimalASAP2Version()
    {
      var version = base.GetMinimalASAP2Version();
      if (version < 160)
      {
        // A referenced name longer than 255 characters raises a result of 140 to 160. A null name
        // makes the comparison false and leaves the version unchanged.
        if (RefAxisName?.Length > 255) version = 160;
      }
      return version;
    }
    internal override void SolveThisReferences(Interface.INamedBaseItem itemForMessages, string instanceName, string componentName)
    {
      if (mRescaleAxis.Item == null)
      {
        string axisName = mRescaleAxis.Name;
        if (axisName.StartsWith("THIS."))
        {
          // Example: "THIS.Axis1" with instance "Inst" becomes "Inst.Axis1".
          axisName = axisName.Replace("THIS", instanceName); // replace THIS. by the structure instance name

          Interface.IVariable variable = mModule.FindReferencedVariable(axisName, true, t => t is Interface.IAxisPtsTypedef);
          if (variable == null)
          {
            string strInstance = Resources.kStrInstance;
            string message = string.Format(Resources.kStrMissingRescaleAxis, strInstance, instanceName, axisName);
            NotificationHandler.ErrorMessage(Interface.ErrorCode.UnresolvedReference, itemForMessages, message);
          }
          else
            NotificationHandler.AddModifiedItem(itemForMessages, Interface.ItemModificationType.SolveReferences);
        }
      }
    }
    #endregion
  }
}
