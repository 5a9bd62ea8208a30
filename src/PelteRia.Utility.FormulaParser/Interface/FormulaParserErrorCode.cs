/*
 * Numeric codes, numbered from 1, for the kinds of failure the formula parser tells apart.
 */
namespace PelteRia.Utility.FormulaParser.Interface
{
    public enum ErrorCode
    {
        InputProvider = 1,
        SyntaxError = 2,
        DivisionByZero = 3,
        StackUnderflow = 4,
        StackOverflow = 5,
        LogarithmZero = 6,
        NotCompiled = 7,
        ErrorDuringCalculation = 7
    }
}
