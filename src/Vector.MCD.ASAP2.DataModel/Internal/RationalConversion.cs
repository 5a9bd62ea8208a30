/*
 * Rational conversion method described by six coefficients, A to F. The constructor sets B and F
 * to 1 and the rest to 0, so the ASAP2 rational form (A·x²+B·x+C)/(D·x²+E·x+F) reduces to x.
 * CreateCopy makes a new instance with the new name and lets Copy bring over base data and all six
 * coefficients. IsEqual adds coefficient checks after the base comparison.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class RationalConversion : ConversionMethod, IRationalConversion
  {
    #region Constructor

    internal RationalConversion(string name, string comment, UInt16 partialDatabaseIndex, IModule module) :
      base(name, comment, partialDatabaseIndex, module)
    {
      // Identity defaults; F = 1 also keeps the denominator from being zero for a new object.
      A = 0;
      B = 1;
      C = 0;
      D = 0;
      E = 0;
      F = 1;
    }
    #endregion
    #region Externals

    #region IConversion
    public override ConversionType ConversionType
    {
      get { return ConversionType.Rational; }
    }
    #endregion
    #endregion
    #region Internals
    #endregion
    #region IRationalConversion

    public double A { get; set; }

    public double B { get; set; }

    public double C { get; set; }

    public double D { get; set; }

    public double E { get; set; }

    public double F { get; set; }
    #endregion
    #region INamedBaseItem

    public override INamedBaseItem CreateCopy(string newName)
    {
      RationalConversion conversion = new RationalConversion(newName, Comment, PartialDatabaseIndex, mModule);
      conversion.Copy(this);
      return conversion;
    }
    internal override void Copy(ConversionMethod source)
    {
      // Base data is always copied; the coefficients are copied only when the source really is a
      // RationalConversion.
      base.Copy(source);
      var convMethod = source as RationalConversion;
      if (convMethod != null)
      {
        A = convMethod.A;
        B = convMethod.B;
        C = convMethod.C;
        D = convMethod.D;
        E = convMethod.E;
        F = convMethod.F;
      }
    }
    public override bool IsEqual(INamedItem item, bool ignoreName = false)
    {
      // Fails fast on the base comparison, then rejects items of another type before comparing
      // coefficients.
      if (!base.IsEqual(item, ignoreName))
        return false;
      var convMethod = item as RationalConversion;
      if (convMethod == null)
        return false;
      // Coefficients are compared with Double.Equals, so NaN matches NaN.
      if (!A.Equals(convMethod.A)) return false;
      if (!B.Equals(convMethod.B)) return false;
      if (!C.Equals(convMethod.C)) return false;
      if (!D.Equals(convMethod.D)) return false;
      if (!E.Equals(convMethod.E)) return false;
      if (!F.Equals(convMethod.F)) return false;
      return true;
      
    }

    #endregion
  }
}
