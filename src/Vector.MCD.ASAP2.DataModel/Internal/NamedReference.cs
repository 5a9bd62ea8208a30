/*
 * Holds a reference to a named item either as a bare name or as a resolved item object. The stored
 * name wins while it is set. Once the resolved item carries the same name, the stored copy is
 * dropped so that Name follows the item. Setting Name discards the resolved item, and ResetItem
 * can first freeze the current effective name. Dependency checks follow a resolved Variable
 * recursively, sharing a visited set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class NamedReference : INamedReference
  {
    #region Members
    INamedItem mItem;
    string mName;
    #endregion
    #region Constructor
    internal NamedReference(string name, ReferenceType type)
    {
      mName = name;
      mItem = null;
      ReferenceType = type;
    }
    #endregion
    #region Implementation of IComparable
    public int CompareTo(INamedReference other)
    {
      return string.CompareOrdinal(Name, other != null ? other.Name : string.Empty);
    }
    #endregion
    #region Externals

    #region INamedReference
    public string Name
    {
      get
      {
        // Falls back from the stored name to the resolved item's name and then to an empty string,
        // so callers never get null.
        if (!string.IsNullOrEmpty(mName))
          return mName;
        else if ((mItem != null) && (!string.IsNullOrEmpty(mItem.Name)))
          return mItem.Name;
        else
          return string.Empty;
      }
      set
      {
        mName = value;
        // A renamed reference no longer points at the old item and has to be resolved again.
        mItem = null;
      }
    }
    public INamedItem Item
    {
      get { return mItem; }
      set
      {
        mItem = value;
        // When the stored name equals the item's name it is cleared, so a later rename of the item
        // shows through Name.
        if (mItem != null && Comparison.AreEqual(mName, mItem.Name))
          mName = null;
      }
    }
    public ReferenceType ReferenceType { get; set; }
    public bool Empty
    {
      get { return string.IsNullOrEmpty(Name); }
    }
    #endregion

    #endregion
    #region Internals
    internal bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
    {
      // Only references resolved to a Variable are followed. The visited set stops a cycle such as
      // A referring to B and B referring back to A from recursing forever.
      var var = mItem as Variable;
      if (var != null)
      {
        if (var == variable)
          return true;
        if (!alreadyCheckedVariables.Contains(var))
        {
          alreadyCheckedVariables.Add(var);
          if (var.IsDependentOnVariable(variable, alreadyCheckedVariables))
            return true;
        }
      }
      return false;
    }

    internal void ResetItem(bool keepName)
    {
      // With keepName true the effective name, possibly taken from the item, is copied into mName
      // before the item is dropped, so Name reads the same after the reset.
      if (keepName)
        mName = Name;
      mItem = null;
    }
    #endregion
  }
}
