/*
 * Evaluates a formula, given as an operator list in postfix order, against input signals and
 * returns a MultiDimValue. CalculateValues walks the list once with a value stack. Operand
 * operators push constants, or signal data read through GetInputValue. The other operators take
 * their operands from the top: most replace them with a new pushed value or overwrite the value
 * left on top in place. Scalar-only operators check their operands through AssertScalarValue,
 * which throws InvalidDataException for a non-scalar. Whole-value work (Add, Sub, Mul, Mod, Div,
 * Chs, Min, Max, interpolation) is handed to MultiDimValue methods, and the value left on top at
 * the end is the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelteRia.Utility.FormulaParser.Interface;
using PelteRia.Utility.FormulaParser.Properties;

namespace PelteRia.Utility.FormulaParser.Internal
{
    /// <summary>
    /// Class for dependent relation calculation
    /// </summary>
    internal class DependentCalculator
    {
        /// <summary>
        /// Stores the name of the object
        /// </summary>
        private readonly string mName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">the name of the object</param>
        internal DependentCalculator(string name)
        {
            // The name is held only so the division-by-zero messages can say which calculator
            // failed.
            mName = name;
        }

        /// <summary>
        /// Calculation of a dependent relation
        /// </summary>
        /// <param name="inputValueProvider">inputValueProvider</param>
        /// <param name="operatorList">the list of operators which describes the dependency</param>
        /// <returns>the calculated multidimensional result</returns>
        internal MultiDimValue CalculateValues(IInputValueProvider inputValueProvider, List<Operator> operatorList)
        {
            // Holds intermediate results. Stack.Pop and Peek throw InvalidOperationException when
            // the stack is empty, so a list with too few operands for an operator fails inside the
            // loop rather than at the final underflow check.
            var stack = new Stack<MultiDimValue>();

            // Operands come before their operator. For example [Param a, Int 2, Add] pushes a,
            // then pushes 2, then Add pops 2 and a and pushes a.Add(2).
            foreach (Operator currentOperator in operatorList)
            {
                switch (currentOperator.Type)
                {
                    // These operator types are rejected outright with InvalidDataException naming
                    // the type, so a list containing any of them never produces a result.
                    case OperatorType.SignalTime:
                    case OperatorType.Time:
                    case OperatorType.Rnd:
                    case OperatorType.ErrorFrames:
                    case OperatorType.DataFrames:
                    case OperatorType.BusLoad:
                        throw new InvalidDataException(string.Format(Resources.kStrInvalidOperatorForCalculation,
                            currentOperator.Type));

                    // IntValue counts all interp() arguments including the lookup table, which was
                    // pushed first. With IntValue 3 there are two extra scalars; the loop pops the
                    // last one into parameters[1] and the next into parameters[0], restoring
                    // source order, and then pops the table.
                    case OperatorType.Interpolation:
                        {
                            // The number of additional parameters for the interpolation (number of arguments minus one)...
                            var additionalParameterCount = (int) currentOperator.IntValue - 1;
                            // The list is pre-filled with zeros because the List indexer can only
                            // assign to elements that already exist, and the loop below fills it
                            // from the back.
                            var parameters =
                                new List<double>(new double[additionalParameterCount]);

                            // Get additional parameters from stack
                            for (int i = additionalParameterCount - 1; i >= 0; i--)
                            {
                                MultiDimValue additionalParameter = stack.Pop();
                                // Every argument after the table must be scalar, otherwise
                                // AssertScalarValue throws and names interp().
                                parameters[i] = AssertScalarValue(additionalParameter, "interp()");
                            }

                            // Get the first parameter (lookup table) from the stack, interpolate and
                            // push result back to the stack
                            MultiDimValue inputValues = stack.Pop();
                            // The interpolated result takes the place of the table and all its
                            // arguments on the stack.
                            stack.Push(inputValues.Interpolation(parameters));
                            break;
                        }

                    // Param and ParamAsLong both read physical values, so they behave the same
                    // here.
                    case OperatorType.Param:
                    case OperatorType.ParamAsLong:
                        {
                            MultiDimValue value = GetInputValue(inputValueProvider, currentOperator.SignalIndex, true);
                            stack.Push(value);
                            break;
                        }

                    // ParamHex is the only operand type that reads raw values instead of physical
                    // ones.
                    case OperatorType.ParamHex:
                        {
                            MultiDimValue value = GetInputValue(inputValueProvider, currentOperator.SignalIndex, false);
                            stack.Push(value);
                            break;
                        }

                    // Normalises the top value in place: 0 stays 0 and any other number becomes 1,
                    // so 2.5 and -3 both become 1.
                    case OperatorType.BoolCast:
                        {
                            MultiDimValue value = stack.Peek();
                            value.Values[0] = AssertScalarValue(value, "bool").Equals(0) ? 0 : 1;
                            break;
                        }

                    // Constants are pushed as new scalar values and take no operand from the
                    // stack.
                    case OperatorType.Double:
                        stack.Push(new MultiDimValue(currentOperator.DoubleValue));
                        break;

                    case OperatorType.Int:
                        stack.Push(new MultiDimValue(currentOperator.IntValue));
                        break;

                    // The right operand is on top, so it is popped first and param1 is the left
                    // operand; this order matters for Sub, where [5, 3, Sub] gives 5.Sub(3).
                    case OperatorType.Add:
                        {
                            MultiDimValue param2 = stack.Pop();
                            MultiDimValue param1 = stack.Pop();

                            stack.Push(param1.Add(param2));
                            break;
                        }

                    case OperatorType.Sub:
                        {
                            MultiDimValue param2 = stack.Pop();
                            MultiDimValue param1 = stack.Pop();

                            stack.Push(param1.Sub(param2));
                            break;
                        }

                    case OperatorType.Mul:
                        {
                            MultiDimValue param2 = stack.Pop();
                            MultiDimValue param1 = stack.Pop();

                            stack.Push(param1.Mult(param2));
                            break;
                        }

                    // The divisor must be a non-zero scalar. The dividend stays on the stack and
                    // is changed in place by its own Mod method.
                    case OperatorType.Mod:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "%");

                            if (param2.Equals(0))
                            {
                                throw new InvalidDataException(string.Format(Resources.kStrDivisionByZero, mName));
                            }

                            MultiDimValue param1 = stack.Peek();
                            param1.Mod(param2);

                            break;
                        }

                    // The shift is done as a multiplication on the double: 3 << 4 gives 3 * 16 =
                    // 48. The count is truncated by the int cast, and a count outside 1 to 31
                    // leaves the value unchanged.
                    case OperatorType.ShiftLeft:
                        {
                            int shifts = (int) AssertScalarValue(stack.Pop(), "<<");
                            if (shifts >= 1 && shifts <= 31)
                            {
                                MultiDimValue param1 = stack.Peek();
                                param1.Values[0] = AssertScalarValue(param1, "<<")*(1 << shifts);
                            }

                            break;
                        }

                    // Division by a power of two on a double keeps the fraction, so 5 >> 1 gives
                    // 2.5. Counts outside 1 to 31 leave the value unchanged, as for the left
                    // shift.
                    case OperatorType.ShiftRight:
                        {
                            int shifts = (int) AssertScalarValue(stack.Pop(), ">>");
                            if (shifts >= 1 && shifts <= 31)
                            {
                                MultiDimValue param1 = stack.Peek();
                                param1.Values[0] = AssertScalarValue(param1, ">>")/(1 << shifts);
                            }

                            break;
                        }

                    // Chs works in place on the value on top, through the MultiDimValue method of
                    // that name.
                    case OperatorType.Chs:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Chs();
                            break;
                        }

                    // This case and the unary cases after it Peek instead of Pop, so the stack
                    // depth does not change and element 0 of the operand is overwritten. The
                    // trigonometric functions take radians.
                    case OperatorType.Sin:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Sin(AssertScalarValue(param1, "sin()"));
                            break;
                        }

                    case OperatorType.Cos:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Cos(AssertScalarValue(param1, "cos()"));
                            break;
                        }

                    case OperatorType.Tan:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Tan(AssertScalarValue(param1, "tan()"));
                            break;
                        }

                    case OperatorType.Sinh:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Sinh(AssertScalarValue(param1, "sinh()"));
                            break;
                        }

                    case OperatorType.Cosh:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Cosh(AssertScalarValue(param1, "cosh()"));
                            break;
                        }

                    case OperatorType.Tanh:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Tanh(AssertScalarValue(param1, "tanh()"));
                            break;
                        }

                    // Math.Asin and Math.Acos return NaN for inputs outside -1 to 1 instead of
                    // throwing, so that NaN flows on into later operators.
                    case OperatorType.Asin:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Asin(AssertScalarValue(param1, "asin()"));
                            break;
                        }

                    case OperatorType.Acos:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Acos(AssertScalarValue(param1, "acos()"));
                            break;
                        }

                    case OperatorType.Atan:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Atan(AssertScalarValue(param1, "atan()"));
                            break;
                        }

                    case OperatorType.Exp:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Exp(AssertScalarValue(param1, "exp()"));
                            break;
                        }

                    // Squares by multiplying the value by itself: -3 gives 9.
                    case OperatorType.Sqr:
                        {
                            MultiDimValue param1 = stack.Peek();
                            double temp = AssertScalarValue(param1, "sqr()");
                            param1.Values[0] = temp*temp;
                            break;
                        }

                    // A negative input yields NaN from Math.Sqrt and no exception is raised.
                    case OperatorType.Sqrt:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Sqrt(AssertScalarValue(param1, "sqrt()"));
                            break;
                        }

                    case OperatorType.Abs:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Abs(AssertScalarValue(param1, "abs()"));
                            break;
                        }

                    // Maps -0.5 to -1, 0 to 0 and 4 to 1. NaN fails both comparisons and becomes
                    // 0.
                    case OperatorType.Sgn:
                        {
                            MultiDimValue param1 = stack.Peek();
                            double temp = AssertScalarValue(param1, "sgn()");
                            param1.Values[0] = temp > 0 ? 1 : (temp < 0 ? -1 : 0);
                            break;
                        }

                    // Ceiling rounds toward positive infinity: -1.5 becomes -1, while Floor below
                    // turns it into -2.
                    case OperatorType.Ceil:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Ceiling(AssertScalarValue(param1, "ceil()"));
                            break;
                        }

                    case OperatorType.Floor:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Floor(AssertScalarValue(param1, "floor()"));
                            break;
                        }

                    // The exponent is on top, so it is popped first, and the base left below it is
                    // overwritten: [2, 3, Pow] gives 8.
                    case OperatorType.Pow:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "pow()");
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Pow(AssertScalarValue(param1, "pow()"), param2);
                            break;
                        }

                    // The divisor is popped and must be a scalar. The dividend is only peeked,
                    // then divided in place by its Div method once the zero check has passed.
                    case OperatorType.Div:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "/");
                            MultiDimValue param1 = stack.Peek();

                            if (param2.Equals(0))
                            {
                                throw new InvalidDataException(string.Format(Resources.kStrDivisionByZero, mName));
                            }

                            param1.Div(param2);

                            break;
                        }

                    // Only an exact zero is rejected; a negative input gives NaN from Math.Log
                    // without an exception.
                    case OperatorType.Ln:
                        {
                            MultiDimValue param1 = stack.Peek();

                            double temp = AssertScalarValue(param1, "ln()");
                            if (temp.Equals(0))
                            {
                                throw new InvalidDataException(Resources.kStrLogarithmZero);
                            }

                            param1.Values[0] = Math.Log(temp);
                            break;
                        }

                    // Base-10 logarithm with the same zero check as ln(): 1000 gives 3.
                    case OperatorType.Log:
                        {
                            MultiDimValue param1 = stack.Peek();

                            double temp = AssertScalarValue(param1, "log10()");
                            if (temp.Equals(0))
                            {
                                throw new InvalidDataException(Resources.kStrLogarithmZero);
                            }

                            param1.Values[0] = Math.Log10(temp);
                            break;
                        }

                    // Single-operand form: pops the value and pushes what its own Min method
                    // returns. Min1 below handles the two-scalar form.
                    case OperatorType.Min:
                        {
                            MultiDimValue param2 = stack.Pop();
                            stack.Push(param2.Min());
                            break;
                        }

                    case OperatorType.Max:
                        {
                            MultiDimValue param2 = stack.Pop();
                            stack.Push(param2.Max());
                            break;
                        }

                    // Two-scalar form: [4, 7, Min1] pops 7 and leaves min(4, 7) = 4 in place of
                    // the 4.
                    case OperatorType.Min1:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "min()");
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Min(AssertScalarValue(param1, "min()"), param2);
                            break;
                        }

                    case OperatorType.Max1:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "max()");
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = Math.Max(AssertScalarValue(param1, "max()"), param2);
                            break;
                        }

                    // The mask comes from the operator's IntValue, not from the stack. The top
                    // value is truncated to int, and the result is 1 if any masked bit is set: 6
                    // with mask 4 gives 1, and 6 with mask 1 gives 0.
                    case OperatorType.Bit:
                        {
                            MultiDimValue param1 = stack.Peek();
                            var value = (int) AssertScalarValue(param1, "bit()");
                            param1.Values[0] = (value & currentOperator.IntValue) != 0 ? 1 : 0;
                            break;
                        }

                    // Uses exact double equality, so 0.1 + 0.2 compared with 0.3 gives 0.
                    case OperatorType.Eq:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "==");
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = AssertScalarValue(param1, "==").Equals(param2) ? 1 : 0;
                            break;
                        }

                    case OperatorType.Ne:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "!=");
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = AssertScalarValue(param1, "!=").Equals(param2) ? 0 : 1;
                            break;
                        }

                    // The comparisons yield 1 or 0, with the deeper operand on the left: [2, 5,
                    // Lt] gives 1.
                    case OperatorType.Lt:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "<");
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = AssertScalarValue(param1, "<") < param2 ? 1 : 0;
                            break;
                        }

                    case OperatorType.Gt:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), ">");
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = AssertScalarValue(param1, ">") > param2 ? 1 : 0;
                            break;
                        }

                    case OperatorType.Le:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "<=");
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = AssertScalarValue(param1, "<=") <= param2 ? 1 : 0;
                            break;
                        }

                    case OperatorType.Ge:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), ">=");
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = AssertScalarValue(param1, ">=") >= param2 ? 1 : 0;
                            break;
                        }

                    // Both operands were computed before this point, so nothing is skipped. Any
                    // non-zero value counts as true, so 0.5 && -2 gives 1.
                    case OperatorType.And:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "&&");
                            MultiDimValue param1 = stack.Peek();

                            bool p1 = !param2.Equals(0);
                            bool p2 = !AssertScalarValue(param1, "&&").Equals(0);

                            param1.Values[0] = p1 && p2 ? 1 : 0;
                            break;
                        }

                    case OperatorType.Or:
                        {
                            double param2 = AssertScalarValue(stack.Pop(), "||");
                            MultiDimValue param1 = stack.Peek();

                            bool p1 = !param2.Equals(0);
                            bool p2 = !AssertScalarValue(param1, "||").Equals(0);

                            param1.Values[0] = p1 || p2 ? 1 : 0;
                            break;
                        }

                    // Logical not: 0 becomes 1 and any non-zero value becomes 0.
                    case OperatorType.Not:
                        {
                            MultiDimValue param1 = stack.Peek();
                            bool value = !AssertScalarValue(param1, "!").Equals(0);

                            param1.Values[0] = value ? 0 : 1;
                            break;
                        }

                    // Both operands are truncated toward zero to int before the bitwise operation:
                    // 6.9 & 3 becomes 6 & 3 = 2.
                    case OperatorType.BitAnd:
                        {
                            MultiDimValue param2 = stack.Pop();
                            MultiDimValue param1 = stack.Peek();

                            int p2 = (int) AssertScalarValue(param2, "&");
                            int p1 = (int) AssertScalarValue(param1, "&");

                            param1.Values[0] = p1 & p2;
                            break;
                        }

                    case OperatorType.BitOr:
                        {
                            MultiDimValue param2 = stack.Pop();
                            MultiDimValue param1 = stack.Peek();

                            int p2 = (int) AssertScalarValue(param2, "|");
                            int p1 = (int) AssertScalarValue(param1, "|");

                            param1.Values[0] = p1 | p2;
                            break;
                        }

                    // 5 ^ 3 gives 6.
                    case OperatorType.BitXor:
                        {
                            MultiDimValue param2 = stack.Pop();
                            MultiDimValue param1 = stack.Peek();

                            int p2 = (int) AssertScalarValue(param2, "^");
                            int p1 = (int) AssertScalarValue(param1, "^");

                            param1.Values[0] = p1 ^ p2;
                            break;
                        }

                    // Bitwise complement of the truncated int: ~5 gives -6.
                    case OperatorType.BitNot:
                        {
                            MultiDimValue param1 = stack.Peek();
                            param1.Values[0] = ~(int) AssertScalarValue(param1, "~");
                            break;
                        }

                    // Ternary choice. The selector was pushed first, then the value for true, then
                    // the value for false. Both values are popped and the selector is overwritten
                    // with the chosen one. The selector is truncated to int, so 0.5 counts as
                    // false; [1, 10, 20, Selection] gives 10.
                    case OperatorType.Selection:
                        {
                            MultiDimValue param2 = stack.Pop();
                            MultiDimValue param1 = stack.Pop();
                            MultiDimValue selector = stack.Peek();

                            double v2 = AssertScalarValue(param2, "?");
                            double v1 = AssertScalarValue(param1, "?");
                            var value = (int) AssertScalarValue(selector, "?");

                            selector.Values[0] = value != 0 ? v1 : v2;
                            break;
                        }
                }
            }

            // Only the top value is returned; any values left below it are ignored.
            if (stack.Count > 0)
            {
                return stack.Peek();
            }
            // Reached when the operator list is empty, or when it contains nothing that leaves a
            // value on the stack.
            throw new InvalidOperationException(Resources.kStrStackUnderflow);
        }

        /// <summary>
        /// Get the values of a given input signal
        /// </summary>
        /// <param name="inputValueProvider">inputValueProvider</param>
        /// <param name="parameterNumber">index of the signal</param>
        /// <param name="phys">if true, phys values are required, otherwise raw values</param>
        /// <returns>a multi-dimensional value</returns>
        private MultiDimValue GetInputValue(IInputValueProvider inputValueProvider, short parameterNumber, bool phys)
        {
            // Shapes the result from the provider's dimensions and then fills every element
            // through its flat index. Axis values are read only after all element values.
            var value = new MultiDimValue(inputValueProvider.GetDimensions(parameterNumber));

            // Read input values
            for (int i = 0; i < value.Volume; i++)
            {
                double temp;
                bool result;
                // Converts the flat index into one index per dimension, which is the form the
                // provider expects.
                ushort[] vector = value.GetIndexVector(i);

                // Physical and raw reads differ only in the provider method that is called.
                if (phys)
                {
                    // get phys values from input signal
                    result = inputValueProvider.GetPhysValue(parameterNumber, vector, out temp);
                }
                else
                {
                    // get raw values from input signal
                    result = inputValueProvider.GetRawValue(parameterNumber, vector, out temp);
                }

                // assert that no error happened
                if (result)
                {
                    // The provider reports failure through its bool result; the value in temp is
                    // kept only on success.
                    value.Values[i] = temp;
                }
                else
                {
                    // The first element that fails to read aborts the whole read. The message
                    // shows parameterNumber + 1, a one-based number.
                    throw new InvalidDataException(string.Format(Resources.kStrInputProviderError, parameterNumber + 1));
                }
            }

            // read input values for axes, significant for e.g. interpolation functions
            if (inputValueProvider.HasAxes(parameterNumber))
            {
                // Axes are read only when the provider reports them, and interpolation relies on
                // them. Each dimension gets its own array, sized to that dimension: dimensions {3,
                // 4} give arrays of 3 and 4 axis points.
                value.AxisValues = new List<double[]>();
                for (ushort i = 0; i < value.Dimensions.Length; i++)
                {
                    var currentAxisValues = new double[value.Dimensions[i]];

                    for (ushort j = 0; j < value.Dimensions[i]; j++)
                    {
                        double axisValue;
                        // Any axis point that cannot be read aborts the read with the same
                        // provider error as the element values.
                        if (inputValueProvider.GetAxisValue(parameterNumber, i, j, out axisValue))
                        {
                            currentAxisValues[j] = axisValue;
                        }
                        else
                        {
                            throw new InvalidDataException(string.Format(Resources.kStrInputProviderError,
                                parameterNumber + 1));
                        }
                    }

                    value.AxisValues.Add(currentAxisValues);
                }
            }

            // The caller pushes this freshly built value onto the stack.
            return value;
        }

        /// <summary>
        /// Returns the value of a scalar. If it's not a scalar, an exception is thrown.
        /// </summary>
        /// <param name="value">source</param>
        /// <param name="operation">description, used for exception</param>
        /// <returns>the first value in the output vector</returns>
        internal static double AssertScalarValue(MultiDimValue value, string operation)
        {
            // Used by nearly every scalar operator and by interpolation parameters. The operation
            // text appears in the exception message, so the failing operator can be found.
            if (!value.IsScalar())
            {
                throw new InvalidDataException(string.Format(Resources.kStrOperationOnlyForScalar, operation));
            }

            // For a scalar, the single element is returned.
            return value.Values[0];
        }
    }
}
