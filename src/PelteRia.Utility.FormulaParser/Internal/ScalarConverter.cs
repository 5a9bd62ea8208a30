/*
 * Evaluates a compiled postfix operator list for a single double input using a value stack:
 * literals and parameter operators push a value, and every other operator pops its operands and
 * pushes its result. The final top of the stack is the result, returned through the ref parameter
 * together with true. Failures such as a missing operand, division by zero, a logarithm of zero or
 * an operator that needs time or bus context raise InvalidOperationException, which
 * Formula.Convert catches. Results of comparisons and logic are encoded as 1 and 0; logical
 * operators treat any non-zero value as true, while Selection first truncates its condition to
 * int.
 */
using System;
using System.Collections.Generic;
using PelteRia.Utility.FormulaParser.Interface;
using PelteRia.Utility.FormulaParser.Properties;

namespace PelteRia.Utility.FormulaParser.Internal
{
    /// <summary>
    /// Class implementing scalar double value conversion
    /// </summary>
    class ScalarConverter
    {
        private readonly ICallback mInformationCallback;
        private readonly String mName;

        internal ScalarConverter(ICallback informationCallback, string name)
        {
            mInformationCallback = informationCallback;
            mName = name;
        }

        /// <summary>
        /// Calculates double values of target channel 
        /// </summary>
        /// <param name="inputValue">input value of the conversion</param>
        /// <param name="operatorList">formulat text compiled in Operator list</param>
        /// <param name="result">calculation result</param>
        /// <returns>Gives back true if calulating was succeded otherwise returns false</returns>
        internal bool Convert(double inputValue, List<Operator> operatorList, ref Double result)
        {
            // Created per call, so Convert keeps no state between evaluations.
            Stack<Double> operationResultStack = new Stack<double>();

            // Example: X*2+1 compiles to Param, Int 2, Mul, Int 1, Add. With input 3 the stack
            // goes 3, then 3 2, then 6, then 6 1, then 7.
            foreach (Operator actOperator in operatorList)
            {
                switch (actOperator.Type)
                {
                    case OperatorType.Int:
                        // The long literal is pushed as a double, so integers beyond 2^53 lose
                        // precision.
                        operationResultStack.Push(actOperator.IntValue);
                        break;
                    case OperatorType.Double:
                        operationResultStack.Push(actOperator.DoubleValue);
                        break;
                    case OperatorType.Param:
                    case OperatorType.ParamHex:
                    case OperatorType.ParamAsLong:
                        // Only signal index 0 is available in a scalar conversion; a higher index
                        // appears in the message as index + 1, so index 1 is shown as 2.
                        if (actOperator.SignalIndex > 0)
                        {
                            throw new InvalidOperationException(
                                string.Format(Resources.kStrInputProviderError,
                                    actOperator.SignalIndex + 1));
                        }
                        operationResultStack.Push(inputValue);
                        break;
                    case OperatorType.Add:
                        // Binary operators pop the right operand first, then the left: for 7 - 2
                        // the stack holds 7 2, so arg2 is 2 and arg1 is 7.
                        Double arg2 = operationResultStack.Pop();
                        Double arg1 = operationResultStack.Pop();
                        operationResultStack.Push(arg1 + arg2);
                        break;

                    case OperatorType.BoolCast:
                    {
                        double operand = operationResultStack.Pop();
                        // Collapses any non-zero value, NaN included, to 1, and zero to 0.
                        operationResultStack.Push(operand.Equals(0) ? 0 : 1);
                    }
                        break;

                    case OperatorType.Sub:
                        arg2 = operationResultStack.Pop();
                        arg1 = operationResultStack.Pop();
                        operationResultStack.Push(arg1 - arg2);
                        break;
                    case OperatorType.Mul:
                        arg2 = operationResultStack.Pop();
                        arg1 = operationResultStack.Pop();
                        operationResultStack.Push(arg1 * arg2);
                        break;
                    case OperatorType.Mod:
                        arg2 = operationResultStack.Pop();
                        arg1 = operationResultStack.Pop();
                        operationResultStack.Push(arg1 % arg2);
                        break;
                    case OperatorType.ShiftLeft:
                    {
                        // The shift count is truncated to int. Only counts from 1 to 31 pop the
                        // left operand and multiply it by 2^count, so 3 << 4 gives 48. Any other
                        // count leaves the left operand on the stack unchanged, so 3 << 0 gives 3.
                        int period = (int) operationResultStack.Pop();
                        if (period >= 1 && period <= 31)
                        {
                            arg1 = operationResultStack.Pop();
                            operationResultStack.Push(arg1 * (1 << period));
                        }
                        break;
                    }
                    case OperatorType.ShiftRight:
                    {
                        int period = (int) operationResultStack.Pop();
                        if (period >= 1 && period <= 31)
                        {
                            arg1 = operationResultStack.Pop();
                            // Dividing by 2^count in double keeps the fraction, so 5 >> 1 gives
                            // 2.5.
                            operationResultStack.Push(arg1 / (1 << period));
                        }
                        break;
                    }
                    case OperatorType.Bit:
                    {
                        // The popped value is truncated to int and ANDed with the operator's
                        // IntValue; the result is 1 if any selected bit is set. Example: value 6
                        // gives 1 with IntValue 4 and 0 with IntValue 1.
                        int bitMask = (int) operationResultStack.Pop();
                        operationResultStack.Push((bitMask & actOperator.IntValue) == 0 ? 0 : 1);
                        break;
                    }

                    case OperatorType.Chs:
                        arg1 = operationResultStack.Pop();
                        operationResultStack.Push(-arg1);
                        break;
                    case OperatorType.Sin:
                        // The trigonometric functions take and return radians.
                        operationResultStack.Push(Math.Sin(operationResultStack.Pop()));
                        break;
                    case OperatorType.Cos:
                        operationResultStack.Push(Math.Cos(operationResultStack.Pop()));
                        break;
                    case OperatorType.Tan:
                        operationResultStack.Push(Math.Tan(operationResultStack.Pop()));
                        break;
                    case OperatorType.Sinh:
                        operationResultStack.Push(Math.Sinh(operationResultStack.Pop()));
                        break;
                    case OperatorType.Cosh:
                        operationResultStack.Push(Math.Cosh(operationResultStack.Pop()));
                        break;
                    case OperatorType.Tanh:
                        operationResultStack.Push(Math.Tanh(operationResultStack.Pop()));
                        break;
                    case OperatorType.Asin:
                        operationResultStack.Push(Math.Asin(operationResultStack.Pop()));
                        break;
                    case OperatorType.Acos:
                        operationResultStack.Push(Math.Acos(operationResultStack.Pop()));
                        break;
                    case OperatorType.Atan:
                        operationResultStack.Push(Math.Atan(operationResultStack.Pop()));
                        break;
                    case OperatorType.Exp:
                        operationResultStack.Push(Math.Exp(operationResultStack.Pop()));
                        break;
                    case OperatorType.Sqr:
                        // Sqr squares its operand (3 gives 9), unlike Sqrt below.
                        arg1 = operationResultStack.Pop();
                        operationResultStack.Push(arg1 * arg1);
                        break;
                    case OperatorType.Sqrt:
                        operationResultStack.Push(Math.Sqrt(operationResultStack.Pop()));
                        break;
                    case OperatorType.Abs:
                        operationResultStack.Push(Math.Abs(operationResultStack.Pop()));
                        break;
                    case OperatorType.Sgn:
                    {
                        double arg = operationResultStack.Pop();
                        operationResultStack.Push(arg > 0 ? 1 : (arg < 0 ? -1 : 0));
                        break;
                    }
                    case OperatorType.Ceil:
                        operationResultStack.Push(Math.Ceiling(operationResultStack.Pop()));
                        break;
                    case OperatorType.Floor:
                        operationResultStack.Push(Math.Floor(operationResultStack.Pop()));
                        break;
                    case OperatorType.Pow:
                        arg2 = operationResultStack.Pop();
                        // The exponent is popped first, then the base, so 2 ^ 3 gives 8.
                        operationResultStack.Push(Math.Pow(operationResultStack.Pop(), arg2));
                        break;
                    case OperatorType.Div:
                        arg2 = operationResultStack.Pop();
                        // Only an exact zero divisor throws; a tiny non-zero divisor gives a very
                        // large result.
                        if (arg2.Equals(0))
                        {
                            throw new InvalidOperationException(Resources.kStrDivisionByZero);
                        }
                        else
                        {
                            operationResultStack.Push(operationResultStack.Pop() / arg2);
                        }
                        break;
                    case OperatorType.Ln:
                        arg2 = operationResultStack.Pop();
                        // Only zero is rejected; a negative operand gives NaN from Math.Log rather
                        // than an error, and the same holds for Log10 below.
                        if (arg2.Equals(0))
                        {
                            throw new InvalidOperationException(Resources.kStrLogarithmZero);
                        }
                        else
                        {
                            operationResultStack.Push(Math.Log(arg2));
                        }
                        break;
                    case OperatorType.Log:
                        arg2 = operationResultStack.Pop();
                        if (arg2.Equals(0))
                        {
                            throw new InvalidOperationException(Resources.kStrLogarithmZero);
                        }
                        else
                        {
                            operationResultStack.Push(Math.Log10(arg2));
                        }
                        break;
                    case OperatorType.Min:
                        arg2 = operationResultStack.Pop();
                        // Compares the operand with the operator's stored DoubleValue, which
                        // Formula.ParseFormula seeds with Double.MaxValue (Double.MinValue for
                        // Max). The value is not written back here, so with that seed a finite
                        // operand comes out unchanged.
                        operationResultStack.Push(Math.Min(actOperator.DoubleValue, arg2));
                        break;
                    case OperatorType.Max:
                        arg2 = operationResultStack.Pop();
                        operationResultStack.Push(Math.Max(actOperator.DoubleValue, arg2));
                        break;
                    case OperatorType.Min1:
                        arg2 = operationResultStack.Pop();
                        // Min1 and Max1 compare the two top stack values: 3 and 8 give 3 for Min1
                        // and 8 for Max1.
                        operationResultStack.Push(Math.Min(operationResultStack.Pop(), arg2));
                        break;
                    case OperatorType.Max1:
                        arg2 = operationResultStack.Pop();
                        operationResultStack.Push(Math.Max(operationResultStack.Pop(), arg2));
                        break;
                    case OperatorType.Eq:
                        arg2 = operationResultStack.Pop();
                        // Exact comparison with Double.Equals, with no tolerance; unlike ==, it
                        // treats two NaN values as equal.
                        operationResultStack.Push(operationResultStack.Pop().Equals(arg2) ? 1 : 0);
                        break;
                    case OperatorType.Ne:
                        arg2 = operationResultStack.Pop();
                        operationResultStack.Push(operationResultStack.Pop().Equals(arg2) ? 0 : 1);
                        break;
                    case OperatorType.Lt:
                        arg2 = operationResultStack.Pop();
                        // Ordered comparisons yield 0 whenever a NaN is involved.
                        operationResultStack.Push((operationResultStack.Pop() < arg2) ? 1 : 0);
                        break;
                    case OperatorType.Gt:
                        arg2 = operationResultStack.Pop();
                        operationResultStack.Push((operationResultStack.Pop() > arg2) ? 1 : 0);
                        break;
                    case OperatorType.Le:
                        arg2 = operationResultStack.Pop();
                        operationResultStack.Push((operationResultStack.Pop() <= arg2) ? 1 : 0);
                        break;
                    case OperatorType.Ge:
                        arg2 = operationResultStack.Pop();
                        operationResultStack.Push((operationResultStack.Pop() >= arg2) ? 1 : 0);
                        break;
                    case OperatorType.And:
                    {
                        // Both operands are always popped before they are combined, so the stack
                        // stays balanced whatever the first operand is.
                        bool right = !(operationResultStack.Pop().Equals(0));
                        bool left = !(operationResultStack.Pop().Equals(0));
                        operationResultStack.Push((right && left) ? 1 : 0);
                        break;
                    }
                    case OperatorType.Or:
                    {
                        bool right = !(operationResultStack.Pop().Equals(0));
                        bool left = !(operationResultStack.Pop().Equals(0));
                        operationResultStack.Push((right | left) ? 1 : 0);
                        break;
                    }
                    case OperatorType.Not:
                    {
                        bool temp = !(operationResultStack.Pop().Equals(0));
                        operationResultStack.Push(!temp ? 1 : 0);
                        break;
                    }
                    case OperatorType.BitAnd:
                    {
                        // Bitwise operators first truncate both operands toward zero to int, so
                        // 6.9 & 3 is evaluated as 6 & 3 = 2.
                        int right = (int) operationResultStack.Pop();
                        int left = (int) operationResultStack.Pop();
                        operationResultStack.Push(left & right);
                        break;
                    }
                    case OperatorType.BitOr:
                    {
                        int right = (int) operationResultStack.Pop();
                        int left = (int) operationResultStack.Pop();
                        operationResultStack.Push(left | right);
                        break;
                    }
                    case OperatorType.BitXor:
                    {
                        int right = (int) operationResultStack.Pop();
                        int left = (int) operationResultStack.Pop();
                        operationResultStack.Push(left ^ right);
                        break;
                    }
                    case OperatorType.BitNot:
                    {
                        int temp = (int) operationResultStack.Pop();
                        // Complement of the truncated int, so 5 gives -6.
                        operationResultStack.Push(~temp);
                        break;
                    }
                    case OperatorType.Selection:
                    {
                        // For cond ? a : b the stack holds cond, a, b. b is popped first, then a,
                        // then the condition, which is truncated to int, so a condition of 0.5
                        // selects b.
                        double temp1 = operationResultStack.Pop();
                        double temp2 = operationResultStack.Pop();
                        int cond = (int) operationResultStack.Pop();

                        operationResultStack.Push(cond != 0 ? temp2 : temp1);
                        break;
                    }

                    case OperatorType.Rnd:
                    {
                        int max = 32767; //short.MaxValue
                        // A new generator is created for each evaluation and yields a value in [0,
                        // 32767), so repeated Convert calls give different results.
                        Random rnd = new Random();
                        operationResultStack.Push(rnd.NextDouble() * max);
                        break;
                    }
                    // These operators need time, bus or interpolation context that a single raw
                    // value cannot provide, so they abort the conversion.
                    case OperatorType.SignalTime:
                    case OperatorType.Time:
                    case OperatorType.ErrorFrames:
                    case OperatorType.DataFrames:
                    case OperatorType.BusLoad:
                    case OperatorType.Interpolation:
                        throw new InvalidOperationException(string.Format(Resources.kStrInvalidOperatorForRawPhysConversion,
                            actOperator.Type));
                }
            }

            // Operator types with no case above are skipped without error. Values left below the
            // top are ignored, and an empty stack, for example from an empty operator list,
            // throws.
            if (operationResultStack.Count > 0)
            {
                result = operationResultStack.Peek();
                return true;
            }
            throw new InvalidOperationException(Resources.kStrStackUnderflow);
        }
    }
}
