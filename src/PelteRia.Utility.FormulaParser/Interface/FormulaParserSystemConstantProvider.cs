/*
 * Delegate that maps a system constant's name to its text.
 */
namespace PelteRia.Utility.FormulaParser.Interface
{
    public delegate string SystemConstantProvider(string name);
}
