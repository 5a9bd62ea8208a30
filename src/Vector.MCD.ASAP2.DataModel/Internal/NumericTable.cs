/*
 * Conversion table of numeric value pairs with an optional default value and an interpolation flag
 * that selects the reported TableType. Pairs live in the inherited mValPairList as NumericValPair
 * objects and are added through the inherited AddValPair. CreateCopy builds a fresh table with the
 * new name and lets Copy bring over base data, flags and rebuilt pairs. IsEqual extends the base
 * comparison with the default and interpolation settings. GetMinimalASAP2Version raises the base
 * version when a default is present.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class NumericTable : ConversionTable, INumericTable
  {
    #region Members
    /// <summary>
    /// Only meaningful while HasDefaultNumeric is true; the initial 0 does not count as a set
    /// default.
    /// </summary>
    double mDefaultNumeric;
    #endregion
    #region Constructor

    internal NumericTable(string name, string comment, UInt16 partialDatabaseIndex, IModule module) :
      base(name, comment, partialDatabaseIndex, module)
    {
      mDefaultNumeric = 0;
      HasDefaultNumeric = false;
      Interpolation = false;
    }
    #endregion
    #region Externals

    #region ConversionTable
    public override TableType TableType
    {
      get
      {
        if (Interpolation)
          return TableType.NumericWithInterpolation;
        return TableType.NumericWithoutInterpolation;
      }
    }
    public bool Interpolation { get; set; }

    public double DefaultNumeric
    {
      get { return mDefaultNumeric; }
      set
      {
        mDefaultNumeric = value;
        // Any assignment, including 0, marks the default as present, which also affects the
        // minimal ASAP2 version.
        HasDefaultNumeric = true;
      }
    }

    public void RemoveValuePair(INumericValPair valuePair)
    {
      mValPairList.Remove(valuePair as NumericValPair);
    }

    public void AddValuePair(INumericValPair valuePair)
    {
      AddValPair(valuePair as NumericValPair);
    }
    #endregion

    #endregion
    #region Internals
    #endregion

    #region INumericTable

    public bool HasDefaultNumeric { get; set; }

    public IEnumerable<INumericValPair> Values
    {
      get
      {
        // Yields lazily, so the list must not be changed while a caller is still enumerating.
        foreach (var valPair in mValPairList)
          yield return valPair as INumericValPair;
      }
    }
    #endregion
    #region INamedBaseItem

    public override INamedBaseItem CreateCopy(string newName)
    {
      var conversion = new NumericTable(newName, Comment, PartialDatabaseIndex, mModule);
      conversion.Copy(this);
      return conversion;
    }

    internal override void Copy(ConversionTable source)
    {
      base.Copy(source);
      var numericTable = source as NumericTable;
      if (numericTable != null)
      {
        mDefaultNumeric = numericTable.mDefaultNumeric;
        HasDefaultNumeric = numericTable.HasDefaultNumeric;
        Interpolation = numericTable.Interpolation;
        // The list is cleared first so the target ends up holding only the source's pairs. Each
        // pair is rebuilt from IntVal and PhysVal, so the two tables share no pair objects.
        mValPairList.Clear();
        foreach (INumericValPair valPair in numericTable.mValPairList)
          mValPairList.Add(new NumericValPair(valPair.IntVal, valPair.PhysVal));
      }
    }

    /// <summary>
    /// This override adds only the default and interpolation checks; any pair comparison must come
    /// from the base call.
    /// </summary>
    public override bool IsEqual(INamedItem item, bool ignoreName = false)
    {
      if (!base.IsEqual(item, ignoreName))
        return false;
      var numericTable = item as NumericTable;
      if (numericTable == null)
        return false;
      if (HasDefaultNumeric != numericTable.HasDefaultNumeric)
        return false;
      if (Interpolation != numericTable.Interpolation)
        return false;
      // Double.Equals treats NaN as equal to NaN, unlike the == operator.
      if (!mDefaultNumeric.Equals(numericTable.mDefaultNumeric))
        return false;
      return true;
    }

    #endregion
    #region INumericTable

    public INumericValPair GetValuePair(UInt32 index)
    {
      // An out-of-range index returns null instead of throwing; with three pairs, index 3 gives
      // null. UInt32 rules out negative values.
      if (index < mValPairList.Count)
        return mValPairList[(int)index] as INumericValPair;
      return null;
    }

    public INumericValPair CreateValPair(Double inVal, Double physVal)
    {
      var numericVal = new NumericValPair(inVal, physVal);
      AddValPair(numericVal);
      return numericVal;
    }
    #endregion
    #region IItemWithMinimalASAP2Version
    public override UInt16 GetMinimalASAP2Version()
    {
      var version = base.GetMinimalASAP2Version();
      // A base result of 140 with a default set becomes 160, while a base result of 170 is kept.
      if (version < 160 && HasDefaultNumeric)
        version = 160;
      return version;
    }
    #endregion
  }
}
