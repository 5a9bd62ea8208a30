/*
 * Three-valued direction of a function: unknown, increasing or decreasing.
 */
namespace PelteRia.Utility.FormulaParser.Internal
{
    internal enum Monotony
    {
        Unknown,
        Increasing,
        Decreasing
    }
}
