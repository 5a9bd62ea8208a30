/*
 * A conversion by formula, with an optional inverse formula flagged by HasInverseFormula.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IFormulaConversion : IConversionMethod
  {
    string Formula { get; set; }

    string InverseFormula { get; set; }

    bool HasInverseFormula { get; set; }
  }
}
