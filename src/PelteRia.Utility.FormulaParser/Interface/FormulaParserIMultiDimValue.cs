/*
 * Evaluation result, read by position or by axis point, or tested for being scalar.
 */
namespace PelteRia.Utility.FormulaParser.Interface
{
    public interface IMultiDimValue
    {
        double GetValue(ushort[] position);

        double GetAxisValue(ushort axisNumber, ushort position);

        bool IsScalar();
    }
}
