/*
 * Turns a formula held as a postfix operator list back into infix text. GetFormulaText walks the
 * list once. It pushes a FormulaTextPart for each operand and pops the arguments for each
 * operator, so the list must be in postfix order with enough operands before every operator. Each
 * part carries an IsSimple flag: infix and prefix operators produce non-simple parts and wrap
 * their own non-simple operands in parentheses, while leaves and calls stay simple.
 * GetMaxParameterIndex decides between plain X and numbered X1, X2…, and GetBitNumber turns a mask
 * into the position shown by bit(). The asap2 version picks between two spellings for several
 * names.
 */
namespace PelteRia.Utility.FormulaParser.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Holds only settings fixed at construction, and GetFormulaText works on locals, so one
    /// instance can render any number of operator lists.
    /// </summary>
    internal class TextBuilder
    {
        private readonly PelteRia.Utility.FormulaParser.Interface.ICallback mInformationCallback;
        private readonly string mName;
        /// <summary>
        /// Precision for double constants, used as the G format specifier: 6 gives "G6", so
        /// 0.1234567 prints as 0.123457.
        /// </summary>
        private readonly ushort mSignificantDigitsForDouble;

        /// <summary>
        /// Stores the three settings as given, with no checks, so a null callback or name is
        /// accepted here.
        /// </summary>
        internal TextBuilder(PelteRia.Utility.FormulaParser.Interface.ICallback callback, string name, ushort significantDigitsForDouble)
        {
            this.mInformationCallback = callback;
            this.mName = name;
            this.mSignificantDigitsForDouble = significantDigitsForDouble;
        }

        /// <summary>
        /// Rebuilds infix text from a postfix list. Example: [X, 2, Mul, 1, Add] first yields "X*2"
        /// (non-simple), then "(X*2)+1". Parentheses come only from the IsSimple flags, never from
        /// precedence, so an Add inside a Mul, or a Mul inside an Add, is bracketed either way.
        /// </summary>
        internal string GetFormulaText(List<Operator> operatorList, ushort asap2Version)
        {
            // Clone gives a writable copy of the thread's culture, so '.' can be forced as the
            // decimal separator without changing the thread's own culture. Under a culture that
            // uses ',', 1.5 still prints as "1.5".
            CultureInfo provider = (CultureInfo) Thread.CurrentThread.CurrentCulture.Clone();
            provider.NumberFormat.NumberDecimalSeparator = ".";
            // Built once per call and reused for every Double operator.
            string doubleFormat = string.Format("G{0}", this.mSignificantDigitsForDouble);
            // Stack of rendered sub-expressions; once the list is consumed, its top is the result.
            Stack<FormulaTextPart> stack = new Stack<FormulaTextPart>();
            // Single pass in list order. Pop on an empty Stack<T> throws
            // InvalidOperationException, so an operator with too few operands fails here rather
            // than at the final check.
            foreach (Operator currentOperator in operatorList)
            {
                string parameterText;
                FormulaTextPart part;
                switch (currentOperator.Type)
                {
                    // Renders time(...) for a signal. A non-negative SignalIndex names X or Xn,
                    // and a negative one names "this". A non-zero ValueIndex adds an index:
                    // SignalIndex 1 with ValueIndex 3 gives "time(X2[3])".
                    case OperatorType.SignalTime:
                        if (currentOperator.SignalIndex >= 0)
                        {
                            parameterText = "X";
                            // The number suffix appears only when some operator anywhere in the
                            // list has index 1 or more. A formula using only index 0 prints plain
                            // X, while one using indices 0 and 1 prints X1 and X2.
                            if (this.GetMaxParameterIndex(operatorList) >= 1)
                            {
                                // SignalIndex is zero-based and the text is one-based, so index 0
                                // prints as 1.
                                parameterText = parameterText + (((short) (currentOperator.SignalIndex + 1)).ToString());
                            }
                        }
                        else
                        {
                            parameterText = "this";
                        }
                        // ValueIndex 0 adds no brackets, so it prints as time(X), not time(X[0]).
                        if (currentOperator.ValueIndex != 0)
                        {
                            parameterText = parameterText + "[" + currentOperator.ValueIndex.ToString() + "]";
                        }
                        // Marked simple, so no enclosing operator wraps it in parentheses.
                        stack.Push(new FormulaTextPart("time(" + parameterText + ")", true));
                        break;

                    // Plain and long-typed parameters print the same, so the text does not show
                    // which of the two was used.
                    case OperatorType.Param:
                    case OperatorType.ParamAsLong:
                    {
                        parameterText = "X";
                        // GetMaxParameterIndex scans the whole list again for each parameter
                        // operator; the naming rule is the same as in the SignalTime case.
                        if (this.GetMaxParameterIndex(operatorList) >= 1)
                        {
                            parameterText = parameterText + (((short) (currentOperator.SignalIndex + 1)).ToString());
                        }
                        stack.Push(new FormulaTextPart(parameterText, true));
                        break;
                    }
                    // Hex parameters keep the hex() wrapper: SignalIndex 2 among several
                    // parameters gives "hex(X3)".
                    case OperatorType.ParamHex:
                    {
                        parameterText = "hex(X";
                        if (this.GetMaxParameterIndex(operatorList) >= 1)
                        {
                            parameterText = parameterText + (((short) (currentOperator.SignalIndex + 1)).ToString());
                        }
                        parameterText = parameterText + ")";
                        stack.Push(new FormulaTextPart(parameterText, true));
                        break;
                    }
                    // Leaf operators with no argument each push a fixed, simple word.
                    case OperatorType.Time:
                        stack.Push(new FormulaTextPart("T", true));
                        break;

                    case OperatorType.ErrorFrames:
                        stack.Push(new FormulaTextPart("errorframes", true));
                        break;

                    case OperatorType.BusLoad:
                        stack.Push(new FormulaTextPart("busload", true));
                        break;

                    case OperatorType.DataFrames:
                        stack.Push(new FormulaTextPart("dataframes", true));
                        break;

                    case OperatorType.Rnd:
                        stack.Push(new FormulaTextPart("rnd", true));
                        break;

                    // Shows the bit position, not the mask: IntValue 0x10 becomes bit(x,4).
                    // GetBitNumber covers masks with several bits set or none.
                    case OperatorType.Bit:
                        part = stack.Pop();
                        stack.Push(new FormulaTextPart(string.Format("bit({0},{1})", part.Text, this.GetBitNumber((int) currentOperator.IntValue)), true));
                        break;

                    // The argument goes inside bool() without brackets, because the call's own
                    // parentheses group it.
                    case OperatorType.BoolCast:
                        part = stack.Pop();
                        stack.Push(new FormulaTextPart("bool(" + part.Text + ")", true));
                        break;

                    // A value that needs more digits than the setting is rounded in the text: G3
                    // turns 1.23456 into 1.23. Very large or very small values can come out in
                    // exponent form, such as 1E+20.
                    case OperatorType.Double:
                        stack.Push(new FormulaTextPart(currentOperator.DoubleValue.ToString(doubleFormat, provider), true));
                        break;

                    case OperatorType.Int:
                        stack.Push(new FormulaTextPart(currentOperator.IntValue.ToString(), true));
                        break;

                    // Binary operators pop the right operand before the left, because postfix
                    // order pushes the left one first: [X, 3, Sub] pops 3, then X, and yields
                    // "X-3".
                    case OperatorType.Add:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        // Each non-simple operand is bracketed, so [X, 1, Add, 2, Mul] gives
                        // "(X+1)*2" without checking precedence.
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        // The result is non-simple, so an enclosing operator brackets it in turn.
                        stack.Push(new FormulaTextPart(left.Text + "+" + right.Text, false));
                        break;
                    }
                    // Bracketing the right operand keeps grouping intact: [X, 1, 2, Sub, Sub]
                    // gives "X-(1-2)", not "X-1-2".
                    case OperatorType.Sub:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "-" + right.Text, false));
                        break;
                    }
                    // A product of sums such as [1, 2, Add, 3, 4, Add, Mul] gives "(1+2)*(3+4)".
                    case OperatorType.Mul:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "*" + right.Text, false));
                        break;
                    }
                    // Nested divisions are bracketed even when the left-to-right order already
                    // holds: [X, 2, Div, 4, Div] gives "(X/2)/4".
                    case OperatorType.Div:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "/" + right.Text, false));
                        break;
                    }
                    // Remainder written with "%", bracketed like the other binary operators.
                    case OperatorType.Mod:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "%" + right.Text, false));
                        break;
                    }
                    // The shift count is the right operand: [X, 3, ShiftLeft] gives "X<<3".
                    case OperatorType.ShiftLeft:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "<<" + right.Text, false));
                        break;
                    }
                    // [X, 1, Add, 2, ShiftRight] gives "(X+1)>>2".
                    case OperatorType.ShiftRight:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + ">>" + right.Text, false));
                        break;
                    }
                    // Unary minus brackets a non-simple argument, so [X, 1, Add, Chs] gives
                    // "-(X+1)", while a simple one stays bare, as in "-X". The result is
                    // non-simple, so [X, Chs, 2, Mul] gives "(-X)*2".
                    case OperatorType.Chs:
                    {
                        FormulaTextPart argument = stack.Pop();
                        if (!argument.IsSimple)
                        {
                            argument.Text = "(" + argument.Text + ")";
                        }
                        stack.Push(new FormulaTextPart("-" + argument.Text, false));
                        break;
                    }
                    // Two-argument call with the left part as base and the right as exponent: [X,
                    // 2, Pow] gives "pow(X,2)". Arguments are not bracketed, since commas separate
                    // them.
                    case OperatorType.Pow:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        stack.Push(new FormulaTextPart("pow(" + left.Text + "," + right.Text + ")", true));
                        break;
                    }
                    // One-argument functions pop a single part and wrap it in name(...). The
                    // result is simple, so [X, Sin, 2, Mul] gives "sin(X)*2" with no extra
                    // brackets.
                    case OperatorType.Sin:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("sin(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Cos:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("cos(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Tan:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("tan(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Sinh:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("sinh(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Cosh:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("cosh(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Tanh:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("tanh(" + argument.Text + ")", true));
                        break;
                    }
                    // asap2Version 160 or above selects the short name and lower versions the arc-
                    // form: asin(X) against arcsin(X).
                    case OperatorType.Asin:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "asin(" : "arcsin(") + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Acos:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "acos(" : "arccos(") + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Atan:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "atan(" : "arctan(") + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Exp:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("exp(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Sqr:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("sqr(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Sqrt:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("sqrt(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Abs:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("abs(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Sgn:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("sgn(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Ceil:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("ceil(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Floor:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("floor(" + argument.Text + ")", true));
                        break;
                    }
                    // The natural log changes name with the version: log(X) from 160 on, ln(X)
                    // below. The Log case then uses log10 and log, so the text "log" means the
                    // natural log in one version and base 10 in the other.
                    case OperatorType.Ln:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "log(" : "ln(") + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Log:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "log10(" : "log(") + argument.Text + ")", true));
                        break;
                    }
                    // Min and Max give single-argument min(...) and max(...); the two-argument
                    // forms come from Min1 and Max1.
                    case OperatorType.Min:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("min(" + argument.Text + ")", true));
                        break;
                    }
                    case OperatorType.Max:
                    {
                        FormulaTextPart argument = stack.Pop();
                        stack.Push(new FormulaTextPart("max(" + argument.Text + ")", true));
                        break;
                    }
                    // [X1, X2, Min1] gives "min(X1,X2)", with the left part first.
                    case OperatorType.Min1:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        stack.Push(new FormulaTextPart("min(" + left.Text + "," + right.Text + ")", true));
                        break;
                    }
                    case OperatorType.Max1:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        stack.Push(new FormulaTextPart("max(" + left.Text + "," + right.Text + ")", true));
                        break;
                    }
                    // IntValue holds the argument count. Popping straight from the stack would
                    // list the arguments last-first, so they go onto a second stack and are popped
                    // again to restore order. With a, b, c pushed and IntValue 3 the output is
                    // "interp(a,b,c)". IntValue 0 pops nothing and gives "interp()".
                    case OperatorType.Interpolation:
                    {
                        string interpolationText = "interp(";
                        Stack<FormulaTextPart> arguments = new Stack<FormulaTextPart>();
                        for (int i = 0; i < currentOperator.IntValue; i++)
                        {
                            arguments.Push(stack.Pop());
                        }
                        for (int j = 0; j < currentOperator.IntValue; j++)
                        {
                            part = arguments.Pop();
                            // A comma goes before every argument after the first.
                            if (j > 0)
                            {
                                interpolationText = interpolationText + ",";
                            }
                            interpolationText = interpolationText + part.Text;
                        }
                        interpolationText = interpolationText + ")";
                        stack.Push(new FormulaTextPart(interpolationText, true));
                        break;
                    }
                    // Comparisons bracket non-simple sides like arithmetic does: [X, 1, Add, 5,
                    // Eq] gives "(X+1)==5".
                    case OperatorType.Eq:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "==" + right.Text, false));
                        break;
                    }
                    case OperatorType.Ne:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "!=" + right.Text, false));
                        break;
                    }
                    // The relational operators <, >, <= and >= follow the same pattern as Eq and
                    // Ne.
                    case OperatorType.Lt:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "<" + right.Text, false));
                        break;
                    }
                    case OperatorType.Gt:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + ">" + right.Text, false));
                        break;
                    }
                    case OperatorType.Le:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "<=" + right.Text, false));
                        break;
                    }
                    case OperatorType.Ge:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + ">=" + right.Text, false));
                        break;
                    }
                    // Comparison operands get bracketed: [X1, 0, Gt, X2, 0, Gt, And] gives
                    // "(X1>0)&&(X2>0)".
                    case OperatorType.And:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "&&" + right.Text, false));
                        break;
                    }
                    case OperatorType.Or:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "||" + right.Text, false));
                        break;
                    }
                    // [X, 1, Eq, Not] gives "!(X==1)". The result is non-simple, as with Chs.
                    case OperatorType.Not:
                    {
                        FormulaTextPart argument = stack.Pop();
                        if (!argument.IsSimple)
                        {
                            argument.Text = "(" + argument.Text + ")";
                        }
                        stack.Push(new FormulaTextPart("!" + argument.Text, false));
                        break;
                    }
                    // Bitwise operators use the single characters &, | and ~, which keeps them
                    // apart from && and ||.
                    case OperatorType.BitAnd:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "&" + right.Text, false));
                        break;
                    }
                    case OperatorType.BitOr:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + "|" + right.Text, false));
                        break;
                    }

                    // XOR is the one infix operator whose spelling depends on the version: "X^1"
                    // from 160 on, and "X XOR 1" with surrounding spaces below.
                    case OperatorType.BitXor:
                    {
                        FormulaTextPart right = stack.Pop();
                        FormulaTextPart left = stack.Pop();
                        if (!right.IsSimple)
                        {
                            right.Text = "(" + right.Text + ")";
                        }
                        if (!left.IsSimple)
                        {
                            left.Text = "(" + left.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(left.Text + ((asap2Version >= 160) ? "^" : " XOR ") + right.Text, false));
                        break;
                    }
                    // [X, 255, BitAnd, BitNot] gives "~(X&255)".
                    case OperatorType.BitNot:
                    {
                        FormulaTextPart argument = stack.Pop();
                        if (!argument.IsSimple)
                        {
                            argument.Text = "(" + argument.Text + ")";
                        }
                        stack.Push(new FormulaTextPart("~" + argument.Text, false));
                        break;
                    }
                    // Pops three parts in reverse of their push order: else, then, condition. Each
                    // non-simple part is bracketed, so [X, 0, Gt, X, 0, Selection] gives
                    // "(X>0)?X:0". The whole is marked simple, so an enclosing operator adds no
                    // brackets around it.
                    case OperatorType.Selection:
                    {
                        FormulaTextPart elseValue = stack.Pop();
                        FormulaTextPart thenValue = stack.Pop();
                        FormulaTextPart condition = stack.Pop();
                        if (!elseValue.IsSimple)
                        {
                            elseValue.Text = "(" + elseValue.Text + ")";
                        }
                        if (!thenValue.IsSimple)
                        {
                            thenValue.Text = "(" + thenValue.Text + ")";
                        }
                        if (!condition.IsSimple)
                        {
                            condition.Text = "(" + condition.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(string.Format("{0}?{1}:{2}", condition.Text, thenValue.Text, elseValue.Text), true));
                        break;
                    }
                    // Operator types with no case here are skipped without touching the stack.
                    default:
                        break;
                }
            }
            // Returns only the top part; any parts left below it, from surplus operands, do not
            // appear in the text. An empty list, or one holding only skipped types, ends in
            // InvalidOperationException with the stack-underflow resource text.
            if (stack.Count > 0)
            {
                return stack.Peek().Text;
            }
            throw new InvalidOperationException(PelteRia.Utility.FormulaParser.Properties.Resources.kStrStackUnderflow);
        }

        /// <summary>
        /// Highest SignalIndex among parameter and signal-time operators, starting from 0. A list
        /// with none of these, or with only negative indices such as a SignalTime for "this",
        /// returns 0; indices 0, 2 and 1 give 2.
        /// </summary>
        private short GetMaxParameterIndex(List<Operator> operatorList)
        {
            short maxIndex = 0;
            foreach (Operator currentOperator in operatorList)
            {
                switch (currentOperator.Type)
                {
                    case OperatorType.Param:
                    case OperatorType.ParamAsLong:
                    case OperatorType.ParamHex:
                    case OperatorType.SignalTime:
                        if (currentOperator.SignalIndex > maxIndex)
                        {
                            maxIndex = currentOperator.SignalIndex;
                        }
                        break;

                    default:
                        break;
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Position of the lowest set bit, checking bits 0 to 31 in turn, so any higher set bits
        /// are ignored: mask 0x0C gives 2, and 0x80000000 as an int gives 31. A mask with no bit
        /// set gives -1, which prints as bit(x,-1).
        /// </summary>
        private int GetBitNumber(int mask)
        {
            for (int i = 0; i < 0x20; i++)
            {
                if ((mask & (1 << i)) != 0)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
