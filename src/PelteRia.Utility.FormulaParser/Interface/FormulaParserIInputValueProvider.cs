/*
 * Supplies formula inputs by parameter number: dimensions, raw and physical values at an index,
 * axis point values, and whether axes exist. Getters return a bool and pass the value out.
 */
namespace PelteRia.Utility.FormulaParser.Interface
{
    public interface IInputValueProvider
    {
        ushort[] GetDimensions(short parameterNumber);

        bool GetRawValue(short parameterNumber, ushort[] valueIndex, out double rawValue);

        bool GetAxisValue(short parameterNumber, ushort axisNumber, ushort axisPoint, out double rawValue);

        bool HasAxes(short parameterNumber);

        bool GetPhysValue(short parameterNumber, ushort[] valueIndex, out double physValue);
    }
}
