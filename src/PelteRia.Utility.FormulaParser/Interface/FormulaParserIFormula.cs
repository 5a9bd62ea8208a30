/*
 * Contract for a conversion formula that can be parsed, applied to one value or to
 * multidimensional inputs, and turned back into text.
 */
namespace PelteRia.Utility.FormulaParser.Interface
{
    using System;

    public interface IFormula
    {
        double Convert(double x);

        bool ParseFormula(SystemConstantProvider systemConstantProvider);

        string GetFormulaText(ushort asap2Version, bool forceCreation = false);

        IMultiDimValue Calculate(IInputValueProvider inputValueProvider, ushort[] destinationDimension, bool targetHasAxes);
    }
}
