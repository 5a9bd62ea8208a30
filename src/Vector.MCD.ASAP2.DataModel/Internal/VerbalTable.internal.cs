using System.Collections.Generic;
using System.Linq;

using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  /// <summary>
  /// Object VERBAL_CONVERSION
  /// </summary>
  internal class VerbalTable : ConversionTable, IVerbalTable
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="VerbalTable"/> class.
    /// </summary>
    /// <param name="name">Name of the conversion</param>
    /// <param name="comment">Short comment about the object</param>
    /// <param name="partialDatabaseIndex">
    /// Incremental value of the object that uniquely identifies this object within one database
    /// document.
    /// </param>
    /// <param name="module">The module containing the new database object.</param>
    internal VerbalTable (string name, string comment, ushort partialDatabaseIndex, IModule module)
      : base (name, comment, partialDatabaseIndex, module)
    {
    }
    #endregion

    #region Public Properties

    /// <inheritdoc />
    public override TableType TableType => TableType.Verbal;

    /// <inheritdoc />
    public IEnumerable<IVerbalValPair> Values => from v in mValPairList select v as IVerbalValPair;
    #endregion

    #region IVerbalTable Members

    /// <inheritdoc />
    public override ushort GetMinimalASAP2Version ()
    {
      // The result only ever rises here; a base minimum of 171 or more is returned unchanged.
      ushort result = base.GetMinimalASAP2Version ();
      if (result < 171)
      {
        // A text longer than 255 characters needs version 171, because below 171 the lexer reports
        // strings over 255 characters and cuts them to that length. Null texts are ignored.
        if ( Values.Any (p => p.Text?.Length > 255))
        {
          result = 171;
        }
      }
      return result;
    }

    /// <inheritdoc />
    public override INamedBaseItem CreateCopy (string newName)
    {
      // The copy keeps this table's comment, partial database index and module; only the name
      // differs.
      VerbalTable copy = new VerbalTable (newName, Comment, PartialDatabaseIndex, mModule);
      copy.Copy (this);
      return copy;
    }

    /// <inheritdoc />
    internal override void Copy (ConversionTable source)
    {
      // Pairs are rebuilt as new VerbalValPair objects, so later edits to the copy's pairs leave
      // the source untouched. A source that is not a VerbalTable keeps only what the base copy
      // transfers.
      base.Copy (source);
      if (source is VerbalTable table)
      {
        // Pairs already held are dropped first, so the copy never holds the source pairs twice.
        mValPairList.Clear ();
        foreach (IVerbalValPair verbalPair in table.mValPairList)
        {
          mValPairList.Add (new VerbalValPair (verbalPair.IntVal, verbalPair.Text));
        }
      }
    }

    /// <inheritdoc />
    public IVerbalValPair GetValuePair (uint index)
    {
      // An index at or beyond the count yields null rather than throwing.
      if (index < mValPairList.Count)
      {
        return mValPairList[((int)index)] as IVerbalValPair;
      }
      return null;
    }

    /// <inheritdoc />
    public void RemoveValuePair (IVerbalValPair valuePair)
    {
        mValPairList.Remove(valuePair as VerbalValPair);
    }

    /// <inheritdoc />
    public void AddValuePair(IVerbalValPair valuePair)
    {
      AddValPair(valuePair as VerbalValPair);
    }

    /// <inheritdoc />
    public IVerbalValPair CreateValPair (double inVal, string text)
    {
      VerbalValPair pair = new VerbalValPair (inVal, text);
      AddValPair(pair);
      return pair;
    }

    /// <inheritdoc />
    public bool HasString (string outputValue)
    {
      double val;
      // The raw value found is discarded; only whether a match exists matters.
      return FindString (outputValue, out val);
    }

    #endregion

    /// <summary>
    /// Finds the string.
    /// </summary>
    /// <param name="outputValue">The output value.</param>
    /// <param name="rawValue">The raw value.</param>
    /// <returns>true: corresponding string found, otherwise false</returns>
    internal bool FindString (string outputValue, out double rawValue)
    {
      rawValue = 0;

      // The first pair whose text matches wins, so later pairs with the same text are never
      // reached. rawValue stays 0 when nothing matches.
      foreach (VerbalValPair pair in mValPairList)
      {
        if (Comparison.AreEqual (pair.Text, outputValue))
        {
          rawValue = pair.IntVal;
          return true;
        }
      }

      return false;
    }
  }
}
