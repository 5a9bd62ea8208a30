/*
 * Models a variant criterion: one selector reference, holding a name, a reference type and a
 * resolved variable, plus an ordered list of variants that each pair a name with a selector value.
 * SolveReferences first resolves the selector name through the module, filtering candidates by
 * measurement or characteristic typedef according to the reference type. If the resolved selector
 * has a verbal conversion, it then overwrites each variant's selector value with the raw value
 * stored for that variant's name. Renaming, deleting and moving go through the module, while
 * CreateCopy builds a new criterion and fills it through the private Copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  /// <summary>
  /// Object VARIANT_CRITERION
  /// </summary>
  internal class VariantCriterion : NamedBaseItem, IVariantCriterion
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="VariantCriterion"/> class.
    /// </summary>
    /// <param name="name">Unique name of the object</param>
    /// <param name="comment">Short comment about the object</param>
    /// <param name="partialDatabaseIndex">
    /// Incremental value of the object that uniquely identifies this object within one database
    /// document.
    /// </param>
    /// <param name="module">The module containing the new database object.</param>
    internal VariantCriterion (string name, string comment, ushort partialDatabaseIndex, IModule module)
      : base (name, comment, partialDatabaseIndex, module)
    {
      // The selector starts with an empty name and a characteristic reference type until a name
      // and type are assigned; SolveReferences attempts resolution only when the reference is not
      // Empty and has no item yet.
      mSelector = new NamedReference (string.Empty, ReferenceType.RefCharacteristic);
      mVariants = new List <Variant> ();
    }

    #endregion

    #region Properties

    /// <inheritdoc />
    public override ObjectType ObjectType => ObjectType.VariantCriterion;

    /// <inheritdoc />
    public override string ObjectTypeName { get { return Resources.kStrVariantCriterion; } }

    /// <inheritdoc />
    public string SelectorName { get { return mSelector.Name; } set { mSelector.Name = value; } }

    /// <inheritdoc />
    public IVariable SelectorVariable { get { return mSelector.Item as IVariable; } set { mSelector.Item = value; } }

    /// <inheritdoc />
    public ReferenceType SelectorType { get { return mSelector.ReferenceType; } set { mSelector.ReferenceType = value; } }

    /// <inheritdoc />
    public IEnumerable<IVariant> VariantObjects
    {
      get
      {
        foreach (Variant variant in mVariants)
        {
          yield return variant;
        }
      }
    }

    /// <inheritdoc />
    public IEnumerable<string> Variants
    {
      // Deferred query: each enumeration reflects the current variant list, and any later renames
      // or removals show up in it.
      get { return from r in mVariants select r.Name; }
    }

    /// <inheritdoc />
    public int VariantCount { get { return mVariants.Count; } }

    #endregion

    #region INamedBaseItem and INamedItem Copy and Cloning Members

    /// <inheritdoc />
    public override INamedBaseItem CreateCopy (string newName)
    {
      // The copy keeps this criterion's comment, partial database index and module, so only its
      // name differs from the source.
      VariantCriterion copy = new VariantCriterion (newName, Comment, PartialDatabaseIndex, mModule);
      copy.Copy (this);
      return copy;
    }

    /// <summary>
    /// Copies the specified source.
    /// </summary>
    /// <param name="source">The source.</param>
    private void Copy (VariantCriterion source)
    {
      Comment = source.Comment;

      mSelector.Name = source.mSelector.Name;
      mSelector.ReferenceType = source.mSelector.ReferenceType;
      // The resolved selector item is taken over as is, so the copy points at the same variable
      // object without resolving again.
      mSelector.Item = source.mSelector.Item;

      // Variants are rebuilt as new objects, so renaming or revaluing a variant in the copy leaves
      // the source unchanged.
      mVariants.Clear ();
      foreach (Variant variant in source.mVariants)
      {
        mVariants.Add (new Variant (variant.Name, variant.SelectorValue));
      }
    }

    #endregion

    #region IVariantCriterion Public Members

    /// <inheritdoc />
    public string GetUniqueVariantName (string baseName)
    {
      string result = baseName;
      uint copyIndex = 1;
      // The suffix is always appended to baseName, not to the previous candidate: if "A" and
      // "A_Copy1" exist, "A" becomes "A_Copy2".
      while (Variants.Contains (result))
      {
        string copyString = String.Format ("_Copy{0}", copyIndex++);
        result = baseName + copyString;
      }

      return result;
    }

    /// <inheritdoc />
    public void AddVariant (IVariant variant)
    {
      // Only the concrete Variant type is stored; any other IVariant is ignored without notice,
      // and duplicate names are not checked.
      if (variant is Variant internalVariant)
      {
        mVariants.Add (internalVariant);
      }
    }

    /// <inheritdoc />
    public IVariant CreateVariant (string name, double selectorValue)
    {
      Variant variant = new Variant (name, selectorValue);
      mVariants.Add (variant);
      return variant;
    }

    /// <inheritdoc />
    public void RemoveVariant (IVariant variant)
    {
      // List.Remove drops only the first matching entry, and non-Variant arguments are ignored.
      if (variant is Variant internalVariant)
      {
        mVariants.Remove (internalVariant);
      }
    }

    /// <inheritdoc />
    public bool RenameVariant (string oldName, string newName)
    {
      bool isChanged = false;
      foreach (Variant variant in mVariants)
      {
        // Every variant whose name matches is renamed, not just the first.
        if (Comparison.AreEqual (variant.Name, oldName))
        {
          variant.Name = newName;
          isChanged = true;
        }
      }

      // The module is notified even when no variant matched, so a false result does not mean the
      // module was left untouched.
      mModule.RenameVariant (mName, oldName, newName);
      return isChanged;
    }

    #endregion

    #region Public Members

    /// <summary>
    /// Adds a new variant object to the criterion.
    /// </summary>
    /// <param name="name">Name of the variant.</param>
    /// <param name="selectorValue">Value of the selector variable reflected by the variant.</param>
    public void AddVariant (string name, double selectorValue)
    {
      mVariants.Add (new Variant (name, selectorValue));
    }
    #endregion

    #region Internal Members

    /// <summary>
    /// Reset all variants.
    /// </summary>
    public void ResetVariants ()
    {
      mVariants.Clear ();
    }
    #endregion

    #region INamedItem Members

    /// <inheritdoc />
    public override bool IsEqual (INamedItem item, bool ignoreName = false)
    {
      // Variants are compared position by position, so the same variants in a different order make
      // the items unequal; only the selector name is compared, not its reference type or resolved
      // item.
      if (!base.IsEqual (item, ignoreName))
      {
        return false;
      }

      VariantCriterion variantCriterion = item as VariantCriterion;
      if (variantCriterion == null)
      { 
        return false; 
      }

      // Compare variants
      if (mVariants.Count != variantCriterion.mVariants.Count)
      {
        return false;
      }

      for (int i = 0; i < mVariants.Count; i++)
      {
        if (!Comparison.AreEqual (mVariants[i].Name, variantCriterion.mVariants[i].Name))
        {
          return false;
        }
        // double.Equals counts NaN as equal to NaN, unlike the == operator.
        if (!(mVariants[i].SelectorValue.Equals (variantCriterion.mVariants[i].SelectorValue)))
        {
          return false;
        }
      }

      // Compare selector name
      if (!Comparison.AreEqual (mSelector.Name, variantCriterion.mSelector.Name))
      {
        return false;
      }

      return true;
    }

    /// <inheritdoc />
    public override void ChangeName (string newName)
    {
      mModule.RenameVariantCriterion (this, newName);
    }

    /// <inheritdoc />
    public override void DeleteFromDatabase (bool keepReferenceName, bool keepReferencesUntouched)
    {
      // Unless references are to be left alone, module references to this criterion are redirected
      // to null before the item itself is deleted.
      if (!keepReferencesUntouched)
      {
        mModule.ReplaceVarCriterionReferences (this, null);
      }
      mModule.DeleteNamedItem (this);
    }

    /// <inheritdoc />
    public override void MoveToModule (IModule module, string newName)
    {
      // The move is requested from the old module before the field is switched to the target
      // module.
      mModule.MoveNamedItem (this, (Module)module, newName);
      mModule = (Module)module;
    }
    #endregion

    #region IItemReferences

    /// <inheritdoc />
    public override bool SolveReferences ()
    {
      bool result = true;
      string referenceType = string.Empty;

      // Update the selector reference based on the set type
      if ((mSelector.Item == null) && !mSelector.Empty)
      {
        IVariable selectorVariable = null;

        // Any other reference type leaves selectorVariable null and referenceType empty, which is
        // then reported as an unresolved selector.
        switch (mSelector.ReferenceType)
        {
          case ReferenceType.RefMeasurement:
            selectorVariable = mModule.FindReferencedVariable(mSelector.Name, true, (t => t is IMeasurementTypedef));
            referenceType = Resources.kStrMeasurement;
            break;

          case ReferenceType.RefCharacteristic:
            selectorVariable = mModule.FindReferencedVariable(mSelector.Name, true, (t => t is ICharacteristicTypedef));
            referenceType = Resources.kStrCharacteristic;
            break;
        }
        
        if (selectorVariable == null)
        {
          string message = string.Format(Resources.kStrMissingSelectorVariable, mName, referenceType, mSelector.Name);
          NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, message);
          // Only an unresolved selector makes the result false; verbal conversion problems below
          // are reported but still return true.
          result = false;
        }
        else
        {
          mSelector.Item = selectorVariable;

          NotificationHandler.AddModifiedItem (this, ItemModificationType.SolveReferences);
        }
      }

      // Update the variants values if necessary.
      if (mSelector.Item != null)
      {
        // This runs on every call once the selector is resolved, so variant values are refreshed
        // each time; the cast requires the item to be the concrete Variable type.
        Variable selectorVar = (Variable)mSelector.Item;

        // If the selector is verbal, update the internal selector values in the Variant
        // elements based on the verbal conversion provided.
        if (selectorVar.Typedef is DataValueTypedef data &&
            data.Conversion is VtabConversion vtab && vtab.Table is VerbalTable verbal)
        {
          // Example: a verbal pair with raw value 2 and text "Diesel" sets the variant named
          // "Diesel" to SelectorValue 2; variants with no matching text keep their previous value
          // and produce an error.
          foreach (Variant variant in mVariants)
          {
            double matchValue;
            if (verbal.FindString (variant.Name, out matchValue))
            {
              variant.SelectorValue = matchValue;
            }
            else
            {
              string error = string.Format (Resources.kMissingVariantNameInVerbalConversion, mSelector.Name, mName, variant.Name, verbal.Name);
              NotificationHandler.ErrorMessage (ErrorCode.MissingVariantNameInVerbalConversion, this, error);
            }
          }
        }
        else
        {
          // A selector without a verbal table is reported as an error, but the variant values stay
          // as they are.
          string message = string.Format(Resources.kStrSelectorHasNoVerbalConversionTable, mSelector.Name, mName);
          NotificationHandler.ErrorMessage(ErrorCode.MissingVerbalConversionForSelector, this, message);
        }
      }

      return result;
    }
    #endregion

    #region Attributes

    /// <summary>
    /// Object SELECTOR
    /// </summary>
    private readonly NamedReference mSelector;

    /// <summary>
    /// Object VARIANTS
    /// </summary>
    private readonly List <Variant> mVariants;
    #endregion

    #region IVariantCriterion Members

    /// <inheritdoc />
    public bool HasVariant (string name)
    {
      return (from r in mVariants select r.Name).Contains (name);
    }

    /// <inheritdoc />
    public override ushort GetMinimalASAP2Version ()
    {
      ushort result = base.GetMinimalASAP2Version ();
      // Any variant name or selector name longer than 255 characters raises the minimum to 160;
      // when the base result is already 160 or more, these checks are skipped.
      if (result < 160)
      {
        if ( Variants.Any (name => name?.Length > 255))
        {
          result = 160;
        }

        if (SelectorName?.Length > 255)
        {
          result = 160;
        }
      }

      return result;
    }

    #endregion

    internal void ReplaceVariableReference (Variable oldVariable, Variable newVariable, bool keepReferenceName)
    {
      // The selector reference is handed to the module's shared replacement helper, which swaps
      // old for new according to keepReferenceName.
      Internal.Module.ReplaceVariableReference (oldVariable, newVariable, mSelector, keepReferenceName);
    }

    #region Internal Members

    /// <inheritdoc />
    internal override void ResetAllReferences ()
    {
      base.ResetAllReferences ();
      // Beyond the base references, only the selector holds a reference; the variants store plain
      // values.
      mSelector.ResetItem (true);
    }

    /// <inheritdoc />
    internal override void GetItemsReferencedByMe (HashSet<INamedItem> items)
    {
      base.GetItemsReferencedByMe (items);
      // Adds the selector only when it is resolved; an unresolved selector name adds nothing.
      if (SelectorVariable != null)
      {
        items.Add ((INamedItem)SelectorVariable);
      }
    }

    /// <inheritdoc />
    public void GetReferencesToVariables (Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences)
    {
      // Records the selector reference in the dictionary entry for its variable, with this
      // criterion as the referencing item.
      Variable.AddVariableReferenceToDictionary (mSelector, variableReferences, this);
    }
    #endregion
  }
}
