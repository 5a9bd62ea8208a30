using System.Collections.Generic;
using System.Linq;

using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  /// <summary>
  /// Object VARIANT
  /// </summary>
  internal class Variant : IVariant
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="Variant"/> class.
    /// </summary>
    /// <param name="name">Name of the variant.</param>
    /// <param name="selectorValue">Value of the selector variable corresponding to the variant object.</param>
    internal Variant(string name, double selectorValue)
    {
      Name = name;
      SelectorValue = selectorValue;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the name of the variant.
    /// </summary>
    /// <value>If no name has been assigned, the string is empty.</value>
    public string Name { get; set; }

    /// <summary>
    /// Value of the selector variable corresponding to the variant object.
    /// </summary>
    public double SelectorValue { get; set; }

    #endregion
  }

  /// <summary>
  /// Object VARIANT_CHARACTERISTIC
  /// </summary>
  internal class VariantCharacteristic : NamedItem, IVariantCharacteristic
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="VariantCharacteristic"/> class.
    /// </summary>
    /// <param name="name">The name of this database object.</param>
    /// <param name="module">The module containing the new database object.</param>
    internal VariantCharacteristic (string name, IModule module)
      : base (name, module)
    {
      mAddresses = new List<uint> ();
      // The variable reference is created with this item's own name, so the referenced
      // characteristic must carry the same name as the VARIANT_CHARACTERISTIC. It is resolved
      // later in SolveReferences.
      mVariable = new NamedReference (name, ReferenceType.RefCharacteristic);
      mCriterions = new List<NamedReference> ();
    }

    #endregion

    #region IVariantCharacteristic Members

    /// <inheritdoc />
    public void SolveReferences ()
    {
      // Resolve criterion names
      foreach (NamedReference criterionName in mCriterions)
      {
        // Only the internal VariantCriterion type counts as found. An unresolved criterion keeps
        // its name, and the loop goes on after reporting it.
        VariantCriterion criterion = mModule.FindVariantCriterion (criterionName.Name) as VariantCriterion;
        if (criterion == null)
        {
          string message = string.Format (Resources.kStrMissingCriterionAtVarChar, mName, criterionName.Name);
          mModule.NotificationHandler.ErrorMessage (ErrorCode.UnresolvedReference, null, message);
        }
        else
        {
          criterionName.Item = criterion;
          // Reported once per resolved criterion, so the same item may be added several times in
          // one call.
          mModule.NotificationHandler.AddModifiedItem (this, ItemModificationType.SolveReferences);
        }
      }

      // Resolve variable name
      if (mVariable.Item == null)
      {
        // This runs only while the variable is unresolved, and only calibration typedefs can
        // match.
        IVariable variable = mModule.FindReferencedVariable (
          mVariable.Name, false, typedef =>
            typedef.MCType == MCType.Calibration);

        if (variable == null)
        {
          string message = string.Format (Resources.kStrMissingCharAtVarChar, mName);
          mModule.NotificationHandler.ErrorMessage (
            ErrorCode.UnresolvedReference, null, message);
        }
        else
        {
          mVariable.Item = variable;

          mModule.NotificationHandler.AddModifiedItem (this, ItemModificationType.SolveReferences);

          // Set the ASAP2 character VARIANT_CHARACTERISTIC
          // Note that the reference to varchar might have been removed (e.g. as part of editing)
          // because of the agreement that both references are identical. In such a case, silently
          // set the reference again.
          variable.VariantCharacteristic = this;
        }
      }
    }

    /// <inheritdoc />
    public IVariable Variable => mVariable.Item as Variable;

    /// <summary>
    /// Sets the referenced variable.
    /// </summary>
    /// <param name="variable">The variable to reference.</param>
    internal void SetVariable (Variable variable)
    {
      mVariable.Item = variable;
    }

    /// <inheritdoc />
    public IEnumerable<INamedReference> CriterionNames
    {
      get
      {
        foreach (NamedReference criterion in mCriterions)
        {
          yield return criterion;
        }
      }
    }

    /// <inheritdoc />
    public bool HasCriterionNames => (from v in mCriterions where !string.IsNullOrEmpty (v.Name) select v).Any ();

    /// <inheritdoc />
    /// <remarks>
    /// Note that it's possible that not all criterions refer to other objects. These items are
    /// ignored (i.e. only items with a valid reference are returned)
    /// </remarks>
    public IEnumerable<IVariantCriterion> Criterions
    {
      get
      {
        foreach (NamedReference reference in mCriterions)
        {
          // Unresolved references are skipped here, while CriterionCount counts every entry. The
          // two counts can therefore differ.
          if (reference.Item is VariantCriterion criterion)
          {
            yield return criterion;
          }
        }
      }
    }

    /// <inheritdoc />
    public int CriterionCount => mCriterions.Count;

    /// <inheritdoc />
    public IEnumerable<uint> Addresses
    {
      get
      {
        foreach (uint address in mAddresses)
        {
          yield return address;
        }
      }
      set
      {
        // The list is cleared before value is enumerated, so value must be a separate collection.
        // A lazy sequence over this object's own Addresses would yield nothing and leave the list
        // empty.
        mAddresses.Clear ();
        foreach (uint memAddress in value)
        {
          mAddresses.Add (memAddress);
        }
      }
    }

    /// <inheritdoc />
    public void ResetCriterions ()
    {
      mCriterions.Clear ();
    }

    /// <inheritdoc />
    public void AddCriterionReference (string name)
    {
      mCriterions.Add (new NamedReference (name, ReferenceType.VariantCriterion));
    }

    /// <inheritdoc />
    public void AddCriterionReference (IVariantCriterion criterion)
    {
      // A null criterion is ignored without error.
      if (criterion != null)
      {
        // The reference is stored already resolved, so SolveReferences will not look it up by
        // name.
        NamedReference reference = new NamedReference (criterion.Name, ReferenceType.VariantCriterion)
        {
          Item = criterion
        };
        mCriterions.Add (reference);
      }
    }

    /// <inheritdoc />
    public void AddAddress (uint address)
    {
      mAddresses.Add (address);
    }

    /// <inheritdoc />
    public void AddAddressOffset (int offset)
    {
      for (int i = 0; i < mAddresses.Count; i++)
      {
        // The offset may be negative, so the sum is done in long and then cast back to uint, which
        // keeps the low 32 bits. For example, 0x1000 + (-0x10) = 0xFF0. A result below zero or
        // above uint.MaxValue wraps around.
        mAddresses[i] = (uint)((long)mAddresses[i] + offset);
      }
    }

    #endregion

    #region INamedItem Members

    /// <inheritdoc />
    public override bool IsEqual (INamedItem item, bool ignoreName = false)
    {
      if (!base.IsEqual (item, ignoreName))
      {
        return false;
      }

      // The base check runs first, so a name mismatch fails before any list is compared.
      VariantCharacteristic variantCharacteristic = item as VariantCharacteristic;
      if (variantCharacteristic == null)
      {
        return false;
      }

      if (mAddresses.Count != variantCharacteristic.mAddresses.Count)
      {
        return false;
      }

      // Addresses are compared in order, so the same set in a different order is unequal.
      if ((from t in mAddresses.Select ((v, i) => new {val = v, index = i})
           where t.val != variantCharacteristic.mAddresses[t.index] select t).Any ())
      {
        return false;
      }

      // Compare criterions
      if (mCriterions.Count != variantCharacteristic.mCriterions.Count)
      {
        return false;
      }

      // Criteria are compared by name only and position by position. Resolved items are ignored,
      // and the same names in a different order count as unequal.
      if ((from t in mCriterions.Select ((v, i) => new {val = v, index = i})
           where !Comparison.AreEqual (t.val.Name, variantCharacteristic.mCriterions[t.index].Name) select t).Any ())
      {
        return false;
      }

      return true;
    }

    /// <inheritdoc />
    public override void ChangeName (string newName)
    {
      mModule.RenameVariantCharacteristic (this, newName);
    }

    #endregion

    #region Internal Members

    /// <summary>
    /// Determines whether this object depends on the specified criterion.
    /// </summary>
    /// <param name="criterion">The criterion to check</param>
    /// <returns><c>true</c> if one of the referenced criterions is the specified criterion</returns>
    internal bool DependsOnCriterion (VariantCriterion criterion)
    {
      foreach (NamedReference reference in mCriterions)
      {
        // Identity comparison, so a different object with the same name does not count.
        if (ReferenceEquals (reference.Item, criterion))
        {
          return true;
        }
      }

      return false;
    }

    internal void GetReferencingItemsForVariantCriterion (
      Dictionary<IVariantCriterion, ICollection<IVariable>> referencingItems)
    {
      IVariable thisVariable = Variable;
      if (thisVariable != null)
      {
        foreach (NamedReference namedReference in mCriterions)
        {
          // Only criteria already present as keys are filled. Nothing is added when the variable
          // is unresolved.
          if (namedReference.Item is IVariantCriterion criterion &&
              referencingItems.TryGetValue (criterion, out ICollection<IVariable> refVariables))
          {
            refVariables.Add (thisVariable);
          }
        }
      }
    }

    internal void ReplaceCriterionReference (VariantCriterion oldCriterion, VariantCriterion newCriterion)
    {
      foreach (NamedReference namedReference in mCriterions)
      {
        // Every entry that refers to oldCriterion is replaced, not only the first.
        if (namedReference.Item == oldCriterion)
        {
          namedReference.Item = newCriterion;
        }
      }
    }

    internal bool ReplaceVariableReference (Variable oldVariable, Variable newVariable)
    {
      // Items will be removed (i.e. the reference is reset) only if newVariable is null.
      // This ensures the agreement between VariantCharacteristic and Variable.Variable remains intact 
      return ReferenceEquals (mVariable.Item, oldVariable) && (newVariable == null);
    }

    internal void ResetAllReferences ()
    {
      mVariable.ResetItem (true);
      foreach (NamedReference n in mCriterions)
      {
        n.ResetItem (true);
      }
    }

    /// <inheritdoc />
    internal override void GetItemsReferencedByMe (HashSet<INamedItem> items)
    {
      base.GetItemsReferencedByMe (items);
      var variableReference = Variable;
      if (variableReference != null)
      {
        items.Add ((INamedItem)variableReference);
      }

      foreach (var criterion in mCriterions)
      {
        if (criterion.Item != null)
        {
          items.Add (criterion.Item);
        }
      }
    }
    #endregion

    #region Attributes

    /// <summary>
    /// Multiple addresses
    /// </summary>
    private readonly List <uint> mAddresses;

    /// <summary>
    /// Variant criterions
    /// </summary>
    private readonly List <NamedReference> mCriterions;

    /// <summary>
    /// Reference to the variable of the VARIANT_CHARACTERISTIC.
    /// </summary>
    private readonly NamedReference mVariable;

    #endregion
  }
}
