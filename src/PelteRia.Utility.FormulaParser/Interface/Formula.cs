/*
 * Static factory that gives callers an IFormula, built by the internal Formula class from a
 * callback, a conversion name, the formula text, an asap2 version and a significant-digit count.
 */
namespace PelteRia.Utility.FormulaParser.Interface
{
    using PelteRia.Utility.FormulaParser.Internal;
    using PelteRia.Utility.FormulaParser.Properties;

    public class FormulaFactory
    {
        public static string ComponentId = "FormulaParser";

        public static IFormula CreateFormula(PelteRia.Utility.FormulaParser.Interface.ICallback callback, string conversionName, string originalFormulaText, ushort asap2Version, ushort significantDigitsForDouble)
        {
            return new Formula(callback, conversionName, originalFormulaText, asap2Version, significantDigitsForDouble);
        }
    }
}
