using System.Collections.Generic;
using System.Linq;

using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  /// <summary>
  /// Object VERBAL_RANGE_CONVERSION
  /// </summary>
  internal class VerbalRangeTable : ConversionTable, IVerbalRangeTable
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="VerbalRangeTable"/> class.
    /// </summary>
    /// <param name="name">Name of the conversion</param>
    /// <param name="comment">Short comment about the object</param>
    /// <param name="partialDatabaseIndex">
    /// Incremental value of the object that uniquely identifies this object within one database
    /// document.
    /// </param>
    /// <param name="module">The module containing the new database object.</param>
    internal VerbalRangeTable (string name, string comment, ushort partialDatabaseIndex, IModule module)
      : base (name, comment, partialDatabaseIndex, module)
    {
    }
    #endregion

    #region Public Properties

    /// <inheritdoc />
    public override TableType TableType => TableType.VerbalRange;

    /// <inheritdoc />
    public IEnumerable<IVerbalValTriple> Values
    {
      get
      {
        foreach (ValuePair pair in mValPairList)
        {
          // Entries that are not IVerbalValTriple come out as null rather than being skipped.
          yield return pair as IVerbalValTriple;
        }
      }
    }

    #endregion

    /// <summary>
    /// Makes a deep copy of the object passed as parameter.
    /// </summary>
    /// <param name="source">The source</param>
    internal override void Copy (ConversionTable source)
    {
      // If source is not a VerbalRangeTable, only the base part is copied and this list stays as
      // it was.
      base.Copy (source);
      if (source is VerbalRangeTable rangeTable)
      {
        // Cleared first so this table ends up with exactly the source's entries, not those
        // appended to its own.
        mValPairList.Clear ();
        foreach (IVerbalValTriple verbalTriple in rangeTable.mValPairList)
        {
          // New triples are built so later edits to the copy's entries do not reach the source.
          mValPairList.Add (new VerbalValTriple (verbalTriple.IntValMin, verbalTriple.IntValMax,
            verbalTriple.Text));
        }
      }
    }

    #region IVerbalRangeTable Members

    /// <inheritdoc />
    public override INamedBaseItem CreateCopy (string newName)
    {
      VerbalRangeTable copy = new VerbalRangeTable (newName, Comment, PartialDatabaseIndex, mModule);
      copy.Copy (this);
      return copy;
    }

    /// <inheritdoc />
    public void RemoveValueTripel (IVerbalValTriple valueTriple)
    {
      // Other IVerbalValTriple implementations are cast to null here, so they can never match a
      // stored entry.
      mValPairList.Remove(valueTriple as VerbalValTriple);
    }

    /// <inheritdoc />
    public void AddValueTripel (IVerbalValTriple valueTriple)
    {
      AddValPair (valueTriple as VerbalValTriple);
    }

    /// <inheritdoc />
    public IVerbalValTriple GetValuePair (uint index)
    {
      // An index at or past Count returns null instead of throwing; with 3 entries, index 3 gives
      // null.
      if (index < mValPairList.Count)
      {
        return mValPairList[((int)index)] as IVerbalValTriple;
      }

      return null;
    }

    /// <inheritdoc />
    public IVerbalValTriple CreateValPair (double inValMin, double inValMax, string text)
    {
      VerbalValTriple pair = new VerbalValTriple (inValMin, inValMax, text);
      AddValPair (pair);
      return pair;
    }
    #endregion

    public override ushort GetMinimalASAP2Version ()
    {
      ushort result = base.GetMinimalASAP2Version ();
      if (result < 171)
      {
        // A null Text makes the comparison false, so only texts longer than 255 characters raise
        // the result.
        if ( Values.Any (p => p.Text?.Length > 255))
        {
          result = 171;
        }
      }

      return result;
    }
  }
}
