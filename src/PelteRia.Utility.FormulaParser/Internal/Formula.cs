/*
 * Holds one conversion formula text and compiles it, through ParseFormula, into a postfix list of
 * Operator objects that the other methods evaluate or print. The parser created in ParseFormula
 * receives this instance and feeds operators through the Push methods into mOperatorStack, where
 * PushOperator can fold a new operator into the one on top. Afterwards the stack is copied into
 * mOperatorsForCalculation in push order. Convert evaluates that list for one double through
 * ScalarConverter, and Calculate evaluates it over multi-dimensional inputs through
 * DependentCalculator. GetFormulaText either returns the stored text or rebuilds it from the list
 * through TextBuilder. Until ParseFormula succeeds, mIsCompiled stays false: Convert then returns
 * its input, Calculate returns null and GetFormulaText returns the stored text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelteRia.Utility.FormulaParser.Interface;
using PelteRia.Utility.FormulaParser.Properties;

namespace PelteRia.Utility.FormulaParser.Internal
{
    /// <summary>
    /// The formula class represents the interface that can be used to evaluate a formula.
    /// </summary>
    class Formula :IFormula
    {
        /// <summary>
        /// Receives every error report of this class; only the not-compiled branches of Convert and
        /// Calculate skip reporting when it is null.
        /// </summary>
        private readonly ICallback mInformationCallback;
        /// <summary>
        /// True only after the latest ParseFormula call parsed the whole text without a syntax
        /// error; it gates Convert, Calculate and rebuilding the text.
        /// </summary>
        private bool mIsCompiled;
        /// <summary>
        /// Filled by the parser through the Push methods during ParseFormula; PushOperator may
        /// change the operator on top in place instead of pushing a new one.
        /// </summary>
        private readonly Stack<Operator> mOperatorStack;
        /// <summary>
        /// Operators in evaluation order, first pushed first; null until ParseFormula runs, and
        /// built even when parsing failed.
        /// </summary>
        private List<Operator> mOperatorsForCalculation;
        /// <summary>
        /// ASAP2 version the stored text was written for; in GetFormulaText, values of 160 and
        /// above count as the higher version.
        /// </summary>
        private readonly ushort mOriginalAsap2Version;
        private readonly String mOriginalFormulaText;
        private readonly ushort mSignificantDigitsForDouble;

        /// <summary>
        /// Shares the callback and name with this formula; it keeps no per-call state, so one
        /// instance serves every Convert call.
        /// </summary>
        private readonly ScalarConverter mConverter;

        /// <summary>
        /// Custom constructors for the Formula class.
        /// </summary>
        internal Formula(
            ICallback callback,
            String conversionName,
            String originalFormulaText,
            ushort asap2Version,
            ushort significantDigitsForDouble)
        {
            mInformationCallback = callback;
            Name = conversionName;
            mOriginalFormulaText = originalFormulaText;
            mOriginalAsap2Version = asap2Version;
            mIsCompiled = false;
            mOperatorStack = new Stack<Operator>();
            mOperatorsForCalculation = null;
            mSignificantDigitsForDouble = significantDigitsForDouble;

            mConverter = new ScalarConverter(callback, conversionName);
        }

        /// <summary>
        /// Name
        /// </summary>
        internal String Name {get; set;}

        /// <summary>
        /// Gets the formula text representation of a formula.
        /// </summary>
        /// <param name="asap2Version">Determines under which ASAP2 version the formula text should be, possible ASAP2 versions are
        /// ASAP2_LOWER_VERSION and ASAP2_HIGHER_VERSION.</param>
        /// <param name="forceCreation">forcing the creation of the formula text</param>
        /// <returns>A string with the formula text under the desired conditions.</returns>
        public string GetFormulaText(ushort asap2Version, bool forceCreation = false)
        {
            // An uncompiled formula has no operator list to rebuild from, so the stored text is
            // returned as is, even when forceCreation is set.
            if (!mIsCompiled)
            {
                return mOriginalFormulaText;
            }
            else if (forceCreation)
            {
                // noop
            }
            else if (((asap2Version >= 160) && (mOriginalAsap2Version >= 160))
                     || ((asap2Version < 160) && (mOriginalAsap2Version < 160)))
            {
                // The requested and stored versions lie on the same side of 160 (for example 150
                // and 130, or 160 and 171), so the stored text is kept.
                return mOriginalFormulaText;
            }
            else if (!IsFormulaTextCritical())
            {
                // The versions differ, but the text contains none of the substrings that
                // IsFormulaTextCritical looks for, so it is returned unchanged.
                return mOriginalFormulaText;
            }

            // needs rebuild
            try
            {
                // Reached when forceCreation is set, or when the versions differ and the text is
                // critical; the text is regenerated from the compiled operator list for the
                // requested version.
                TextBuilder builder = new TextBuilder(mInformationCallback,
                    Name, mSignificantDigitsForDouble);
                return builder.GetFormulaText(mOperatorsForCalculation, asap2Version);
            }
            catch (Exception e)
            {
                string message = string.Format(Resources.kStrErrorInConversion,
                    Name, e.Message);
                mInformationCallback.OnError((ushort)ErrorCode.ErrorDuringCalculation,
                    Name, message);
                // A failed rebuild yields an empty string after the error report, not the stored
                // text.
                return "";
            }
        }

        /// <summary>
        /// Convertes a double raw value into a double phys value.
        /// </summary>
        /// <param name="value">The raw value as double.</param>
        /// <returns>The phys value as double.</returns>
        public double Convert(double value)
        {
            // Without a compiled operator list the raw value is returned unchanged, so an
            // uncompiled formula maps raw to phys one to one.
            if (!mIsCompiled)
            {
                if (mInformationCallback != null)
                {
                    string message = string.Format(Resources.kStrErrorInConversion,
                        Name, Resources.kStrNotCompiled);
                    mInformationCallback.OnError((ushort)ErrorCode.ErrorDuringCalculation,
                        Name, message);
                }
                return value;
            }

            double result = 0;
            try
            {
                // ScalarConverter reports every failure by throwing (empty stack, division by
                // zero, unsupported operator), so both the false branch and the catch end at the
                // fallback below.
                if (mConverter.Convert(value, mOperatorsForCalculation, ref result))
                {
                    return result;
                }
            }
            catch (Exception e)
            {
                string message = string.Format(Resources.kStrErrorInConversion,
                    Name, e.Message);
                mInformationCallback.OnError((ushort)ErrorCode.ErrorDuringCalculation,
                    Name, message);
            }
            // Fallback after a failed evaluation: the input comes back unchanged, so Convert(42)
            // returns 42.
            return value;
        }

        /// <summary>
        /// Parses a conversion and creates an internal formula container.
        /// </summary>
        /// <returns>True if the conversion could be parsed successfully.</returns>
        public bool ParseFormula(SystemConstantProvider sysConstProvider)
        {
            // Clearing first makes ParseFormula repeatable; otherwise operators from an earlier
            // parse would end up at the front of the new list.
            mOperatorStack.Clear();
            mIsCompiled = false;
            Lexer lexer = new Lexer(mOriginalFormulaText, mOriginalAsap2Version, mInformationCallback, Name);
            // The parser gets this instance and builds the operator list by calling the Push
            // methods below.
            Parser parser = new Parser(this, mOriginalAsap2Version, lexer);
            lexer.SystemConstantProvider = sysConstProvider;

            // Null or empty text is never compiled; the operator list built below is then empty.
            if (!String.IsNullOrEmpty(mOriginalFormulaText))
            {
                try
                {
                    // The formula counts as compiled only if Parse returns true and the parser
                    // recorded no syntax error; any exception also leaves it uncompiled.
                    mIsCompiled = parser.Parse() && !parser.SyntaxError;
                }
                catch (Exception)
                {
                    mIsCompiled = false;
                }
            }
            else
            {
                mIsCompiled = false;
            }

            // Stack enumeration starts at the top, so ToList gives the last pushed operator first,
            // and Reverse restores push order. Example: pushes of Param, Int 2 and Mul give the
            // list Param, Int 2, Mul, which ScalarConverter evaluates left to right.
            mOperatorsForCalculation = mOperatorStack.ToList();
            mOperatorsForCalculation.Reverse(); // LIFO

            // Min operators are seeded with Double.MaxValue and Max operators with
            // Double.MinValue, so comparing the seed with the first operand yields that operand.
            // This also runs when compilation failed.
            foreach (Operator op in mOperatorsForCalculation)
            {
                if (op.Type == OperatorType.Min)
                {
                    op.DoubleValue = Double.MaxValue;
                }
                else if (op.Type == OperatorType.Max)
                {
                    op.DoubleValue = Double.MinValue;
                }
            }

            return mIsCompiled;
        }

        /// <summary>
        /// Each Push helper wraps its arguments in a new Operator and routes it through the private
        /// PushOperator, so the folding rules apply to every kind. The result is false only for a
        /// Hex or Phy that cannot be folded.
        /// </summary>
        internal bool PushOperator(OperatorType type)
        {
            Operator newOperator = new Operator() {Type = type};
            return PushOperator(newOperator);
        }

        internal bool PushOperator(OperatorType type, int additionalInfo)
        {
            Operator newOperator = new Operator() {Type = type, IntValue = additionalInfo};
            return PushOperator(newOperator);
        }

        internal bool PushInt(long value)
        {
            Operator newOperator = new Operator() {Type = OperatorType.Int, IntValue = value};
            return PushOperator(newOperator);
        }

        internal bool PushBit(long value)
        {
            Operator newOperator = new Operator() {Type = OperatorType.Bit, IntValue = value};
            return PushOperator(newOperator);
        }

        /// <summary>
        /// The signal and value indexes are stored as given; ScalarConverter rejects parameter
        /// operators whose signal index is above 0.
        /// </summary>
        internal bool PushSignal(OperatorType type, short signalIndex, short valueIndex)
        {
            Operator newOperator = new Operator()
            {
                Type = type,
                SignalIndex = signalIndex,
                ValueIndex = valueIndex
            };
            return PushOperator(newOperator);
        }


        /// <summary>
        /// This methods performs reductions in the stack and version conversions.
        /// </summary>
        private bool PushOperator(Operator newOperator)
        {
            // Folding looks only at the current top. The top is changed through the reference
            // returned by Peek, which relies on Operator being a reference type.
            if (mOperatorStack.Count > 0)
            {
                Operator topOperator = mOperatorStack.Peek();
                // A sign change directly after a double literal negates the literal instead of
                // adding a Chs operator: pushing 2.5 and then Chs leaves a single Double of -2.5.
                if (newOperator.Type == OperatorType.Chs)
                {
                    if (topOperator.Type == OperatorType.Double)
                    {
                        topOperator.DoubleValue = -topOperator.DoubleValue;
                        return true;
                    }
                }
                else if (newOperator.Type == OperatorType.Phy)
                {
                    // Phy after a parameter marks it as physical: ParamHex goes back to Param, a
                    // Param stays as it is, and nothing new is pushed.
                    if (topOperator.Type == OperatorType.ParamHex)
                    {
                        topOperator.Type = OperatorType.Param;
                        return true;
                    }
                    if (topOperator.Type == OperatorType.Param)
                    {
                        return true;
                    }
                }
                else if (newOperator.Type == OperatorType.Hex)
                {
                    // Mirror case of Phy: Param becomes ParamHex, and a repeated Hex on ParamHex
                    // is absorbed.
                    if (topOperator.Type == OperatorType.Param)
                    {
                        topOperator.Type = OperatorType.ParamHex;
                        return true;
                    }
                    if (topOperator.Type == OperatorType.ParamHex)
                    {
                        return true;
                    }
                }
                else if (newOperator.Type == OperatorType.SignalTime)
                {
                    // SignalTime after a parameter replaces that parameter's type and keeps its
                    // signal and value indexes, so the pair collapses into one operator.
                    if (topOperator.Type == OperatorType.Param || topOperator.Type == OperatorType.ParamHex)
                    {
                        topOperator.Type = OperatorType.SignalTime;
                        return true;
                    }
                }
            }
            // Hex and Phy are never pushed as operators of their own; with no parameter on top, or
            // on an empty stack, they are refused and the caller gets false.
            if ((newOperator.Type == OperatorType.Hex) || (newOperator.Type == OperatorType.Phy))
            {
                return false;
            }
            mOperatorStack.Push(newOperator);
            return true;
        }

        /// <summary>
        /// Adds a double operator to the formula.
        /// </summary>
        /// <param name="value">The double value of the operator.</param>
        /// <returns>True if successful, otherwise false.</returns>
        internal bool PushDouble(double value)
        {
            Operator newOperator = new Operator() {Type = OperatorType.Double, DoubleValue = value};
            return PushOperator(newOperator);
        }

        /// <summary>
        /// Literal, case-sensitive substring tests on the stored text. A match inside any
        /// identifier also counts, and it then triggers a rebuild in GetFormulaText.
        /// </summary>
        private bool IsFormulaTextCritical()
        {
            if (mOriginalFormulaText.Contains("^"))
            {
                return true;
            }
            if (mOriginalFormulaText.Contains("ln"))
            {
                return true;
            }
            if (mOriginalFormulaText.Contains("log"))
            {
                return true;
            }
            if (mOriginalFormulaText.Contains("arcsin"))
            {
                return true;
            }
            if (mOriginalFormulaText.Contains("arccos"))
            {
                return true;
            }
            if (mOriginalFormulaText.Contains("arctan"))
            {
                return true;
            }
            if (mOriginalFormulaText.Contains("atan"))
            {
                return true;
            }
            if (mOriginalFormulaText.Contains("asin"))
            {
                return true;
            }
            if (mOriginalFormulaText.Contains("acos"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Evaluates the operator list over multi-dimensional inputs. The result is accepted only
        /// if its dimension vector equals targetDimension exactly and the presence of axes matches
        /// targetHasAxes; each rejection or exception is reported and yields null.
        /// </summary>
        public IMultiDimValue Calculate(IInputValueProvider inputValueProvider, ushort[] targetDimension,
            bool targetHasAxes)
        {
            if (!mIsCompiled)
            {
                if (mInformationCallback != null)
                {
                    ReportErrorInCalculation(Resources.kStrNotCompiled);
                }
                return null;
            }

            DependentCalculator calculator = new DependentCalculator(Name);
            try
            {
                MultiDimValue val = calculator.CalculateValues(
                    inputValueProvider, mOperatorsForCalculation);
                // A null result from the calculator skips the checks and is passed back as null.
                if (val != null)
                {
                    // Length and entries must both match, so a (1,1) result does not fit a target
                    // of (1).
                    if (!MultiDimValue.DimensionsEqual(val.Dimensions, targetDimension))
                    {
                        ReportErrorInCalculation(Resources.kStrTargetDimensionDoesNotMatch);
                        return null;
                    }
                    // A target with axes needs at least one axis array, and a target without axes
                    // accepts none, so a result with axes cannot feed a target without them.
                    if (targetHasAxes)
                    {
                        if (val.AxisValues == null || val.AxisValues.Count == 0)
                        {
                            ReportErrorInCalculation(Resources.kStrWrongTargetObjectType);
                            return null;
                        }
                    }
                    else if (val.AxisValues != null && val.AxisValues.Count > 0)
                    {
                        ReportErrorInCalculation(Resources.kStrWrongTargetObjectType);
                        return null;
                    }
                }
                return val;
            }
            catch (Exception ex)
            {
                ReportErrorInCalculation(ex.Message);
            }
            return null;
        }

        private void ReportErrorInCalculation(String reason)
        {
            string message = string.Format(Resources.kStrErrorInCalculation, Name, reason);
            mInformationCallback.OnError((ushort)ErrorCode.ErrorDuringCalculation,
                Name, message);
        }
    }

    /// <summary>
    /// Pairs a text fragment with a flag; the class holds no logic beyond storing both values.
    /// </summary>
    class FormulaTextPart
    {
        internal FormulaTextPart(string text, bool simple)
        {
            Text = text;
            IsSimple = simple;
        }

        internal string Text { get; set; }
        internal bool IsSimple { get; set; }
    }
}
