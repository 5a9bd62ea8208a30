using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  /// <summary>
  /// Object VERBAL_VAL_TRIPLE
  /// </summary>
  internal class VerbalValTriple : ValuePair, IVerbalValTriple
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="VerbalValTriple"/> class.
    /// </summary>
    /// <param name="intValMin">Lower limit of the INT_VAL range</param>
    /// <param name="intValMax">Upper limit of the INT_VAL range</param>
    /// <param name="physVal">Corresponding text snippet</param>
    internal VerbalValTriple (double intValMin, double intValMax, string physVal)
    {
      IntValMin = intValMin;
      IntValMax = intValMax;
      Text = physVal;
    }

    #endregion

    #region Properties

    /// <inheritdoc />
    public double IntValMin { get; set; }

    /// <inheritdoc />
    public double IntValMax { get; set; }

    /// <inheritdoc />
    public string Text { get; set; }

    #endregion

    #region ValuePair

    /// <inheritdoc />
    internal override double GetSortValue ()
    {
      // Triples sort by the lower range limit only; the upper limit does not break ties.
      return IntValMin;
    }

    /// <summary>
    /// Equal only to another VerbalValTriple with identical limits and text; any other ValuePair
    /// type gives false.
    /// </summary>
    internal override bool IsEqual (ValuePair valuePair)
    {
      VerbalValTriple valTriple = valuePair as VerbalValTriple;

      if (valTriple == null)
      {
        return false;
      }

      // double.Equals treats NaN as equal to NaN, unlike ==, so two triples with NaN limits
      // compare equal.
      if (!IntValMin.Equals (valTriple.IntValMin))
      {
        return false;
      }

      if (!IntValMax.Equals(valTriple.IntValMax))
      {
        return false;
      }

      if (!Comparison.AreEqual (Text, valTriple.Text))
      {
        return false;
      }

      return true;
    }

    #endregion
  }
}
