namespace PelteRia.Utility.FormulaParser.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;

    internal class TextBuilder
    {
        private readonly PelteRia.Utility.FormulaParser.Interface.ICallback mInformationCallback;
        private readonly string mName;
        private readonly ushort mSignificantDigitsForDouble;

        internal TextBuilder(PelteRia.Utility.FormulaParser.Interface.ICallback callback, string name, ushort significantDigitsForDouble)
        {
            this.mInformationCallback = callback;
            this.mName = name;
            this.mSignificantDigitsForDouble = significantDigitsForDouble;
        }

        internal string GetFormulaText(List<Operator> operatorList, ushort asap2Version)
        {
            CultureInfo provider = (CultureInfo) Thread.CurrentThread.CurrentCulture.Clone();
            provider.NumberFormat.NumberDecimalSeparator = ".";
            string str = string.Format("G{0}", this.mSignificantDigitsForDouble);
            Stack<FormulaTextPart> stack = new Stack<FormulaTextPart>();
            foreach (Operator operator2 in operatorList)
            {
                string str2;
                FormulaTextPart part;
                switch (operator2.Type)
                {
                    case OperatorType.SignalTime:
                        if (operator2.SignalIndex >= 0)
                        {
                            str2 = "X";
                            if (this.GetMaxParameterIndex(operatorList) >= 1)
                            {
                                str2 = str2 + (((short) (operator2.SignalIndex + 1)).ToString());
                            }
                        }
                        else
                        {
                            str2 = "this";
                        }
                        if (operator2.ValueIndex != 0)
                        {
                            str2 = str2 + "[" + (((int) operator2.ValueIndex).ToString()) + "]";
                        }
                        stack.Push(new FormulaTextPart("time(" + str2 + ")", true));
                        break;

                    case OperatorType.Param:
                    case OperatorType.ParamAsLong:
                    {
                        str2 = "X";
                        if (this.GetMaxParameterIndex(operatorList) >= 1)
                        {
                            str2 = str2 + (((short) (operator2.SignalIndex + 1)).ToString());
                        }
                        stack.Push(new FormulaTextPart(str2, true));
                        break;
                    }
                    case OperatorType.ParamHex:
                    {
                        str2 = "hex(X";
                        if (this.GetMaxParameterIndex(operatorList) >= 1)
                        {
                            str2 = str2 + (((short) (operator2.SignalIndex + 1)).ToString());
                        }
                        str2 = str2 + ")";
                        stack.Push(new FormulaTextPart(str2, true));
                        break;
                    }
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

                    case OperatorType.Bit:
                        part = stack.Pop();
                        stack.Push(new FormulaTextPart(string.Format("bit({0},{1})", part.Text, this.GetBitNumber((int) operator2.IntValue)), true));
                        break;

                    case OperatorType.BoolCast:
                        part = stack.Pop();
                        stack.Push(new FormulaTextPart("bool(" + part.Text + ")", true));
                        break;

                    case OperatorType.Double:
                        stack.Push(new FormulaTextPart(operator2.DoubleValue.ToString(str, provider), true));
                        break;

                    case OperatorType.Int:
                        stack.Push(new FormulaTextPart(operator2.IntValue.ToString(), true));
                        break;

                    case OperatorType.Add:
                    {
                        FormulaTextPart part3 = stack.Pop();
                        FormulaTextPart part4 = stack.Pop();
                        if (!part3.IsSimple)
                        {
                            part3.Text = "(" + part3.Text + ")";
                        }
                        if (!part4.IsSimple)
                        {
                            part4.Text = "(" + part4.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part4.Text + "+" + part3.Text, false));
                        break;
                    }
                    case OperatorType.Sub:
                    {
                        FormulaTextPart part5 = stack.Pop();
                        FormulaTextPart part6 = stack.Pop();
                        if (!part5.IsSimple)
                        {
                            part5.Text = "(" + part5.Text + ")";
                        }
                        if (!part6.IsSimple)
                        {
                            part6.Text = "(" + part6.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part6.Text + "-" + part5.Text, false));
                        break;
                    }
                    case OperatorType.Mul:
                    {
                        FormulaTextPart part7 = stack.Pop();
                        FormulaTextPart part8 = stack.Pop();
                        if (!part7.IsSimple)
                        {
                            part7.Text = "(" + part7.Text + ")";
                        }
                        if (!part8.IsSimple)
                        {
                            part8.Text = "(" + part8.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part8.Text + "*" + part7.Text, false));
                        break;
                    }
                    case OperatorType.Div:
                    {
                        FormulaTextPart part9 = stack.Pop();
                        FormulaTextPart part10 = stack.Pop();
                        if (!part9.IsSimple)
                        {
                            part9.Text = "(" + part9.Text + ")";
                        }
                        if (!part10.IsSimple)
                        {
                            part10.Text = "(" + part10.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part10.Text + "/" + part9.Text, false));
                        break;
                    }
                    case OperatorType.Mod:
                    {
                        FormulaTextPart part11 = stack.Pop();
                        FormulaTextPart part12 = stack.Pop();
                        if (!part11.IsSimple)
                        {
                            part11.Text = "(" + part11.Text + ")";
                        }
                        if (!part12.IsSimple)
                        {
                            part12.Text = "(" + part12.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part12.Text + "%" + part11.Text, false));
                        break;
                    }
                    case OperatorType.ShiftLeft:
                    {
                        FormulaTextPart part13 = stack.Pop();
                        FormulaTextPart part14 = stack.Pop();
                        if (!part13.IsSimple)
                        {
                            part13.Text = "(" + part13.Text + ")";
                        }
                        if (!part14.IsSimple)
                        {
                            part14.Text = "(" + part14.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part14.Text + "<<" + part13.Text, false));
                        break;
                    }
                    case OperatorType.ShiftRight:
                    {
                        FormulaTextPart part15 = stack.Pop();
                        FormulaTextPart part16 = stack.Pop();
                        if (!part15.IsSimple)
                        {
                            part15.Text = "(" + part15.Text + ")";
                        }
                        if (!part16.IsSimple)
                        {
                            part16.Text = "(" + part16.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part16.Text + ">>" + part15.Text, false));
                        break;
                    }
                    case OperatorType.Chs:
                    {
                        FormulaTextPart part17 = stack.Pop();
                        if (!part17.IsSimple)
                        {
                            part17.Text = "(" + part17.Text + ")";
                        }
                        stack.Push(new FormulaTextPart("-" + part17.Text, false));
                        break;
                    }
                    case OperatorType.Pow:
                    {
                        FormulaTextPart part18 = stack.Pop();
                        FormulaTextPart part19 = stack.Pop();
                        stack.Push(new FormulaTextPart("pow(" + part19.Text + "," + part18.Text + ")", true));
                        break;
                    }
                    case OperatorType.Sin:
                    {
                        FormulaTextPart part20 = stack.Pop();
                        stack.Push(new FormulaTextPart("sin(" + part20.Text + ")", true));
                        break;
                    }
                    case OperatorType.Cos:
                    {
                        FormulaTextPart part21 = stack.Pop();
                        stack.Push(new FormulaTextPart("cos(" + part21.Text + ")", true));
                        break;
                    }
                    case OperatorType.Tan:
                    {
                        FormulaTextPart part22 = stack.Pop();
                        stack.Push(new FormulaTextPart("tan(" + part22.Text + ")", true));
                        break;
                    }
                    case OperatorType.Sinh:
                    {
                        FormulaTextPart part23 = stack.Pop();
                        stack.Push(new FormulaTextPart("sinh(" + part23.Text + ")", true));
                        break;
                    }
                    case OperatorType.Cosh:
                    {
                        FormulaTextPart part24 = stack.Pop();
                        stack.Push(new FormulaTextPart("cosh(" + part24.Text + ")", true));
                        break;
                    }
                    case OperatorType.Tanh:
                    {
                        FormulaTextPart part25 = stack.Pop();
                        stack.Push(new FormulaTextPart("tanh(" + part25.Text + ")", true));
                        break;
                    }
                    case OperatorType.Asin:
                    {
                        FormulaTextPart part26 = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "asin(" : "arcsin(") + part26.Text + ")", true));
                        break;
                    }
                    case OperatorType.Acos:
                    {
                        FormulaTextPart part27 = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "acos(" : "arccos(") + part27.Text + ")", true));
                        break;
                    }
                    case OperatorType.Atan:
                    {
                        FormulaTextPart part28 = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "atan(" : "arctan(") + part28.Text + ")", true));
                        break;
                    }
                    case OperatorType.Exp:
                    {
                        FormulaTextPart part29 = stack.Pop();
                        stack.Push(new FormulaTextPart("exp(" + part29.Text + ")", true));
                        break;
                    }
                    case OperatorType.Sqr:
                    {
                        FormulaTextPart part30 = stack.Pop();
                        stack.Push(new FormulaTextPart("sqr(" + part30.Text + ")", true));
                        break;
                    }
                    case OperatorType.Sqrt:
                    {
                        FormulaTextPart part31 = stack.Pop();
                        stack.Push(new FormulaTextPart("sqrt(" + part31.Text + ")", true));
                        break;
                    }
                    case OperatorType.Abs:
                    {
                        FormulaTextPart part32 = stack.Pop();
                        stack.Push(new FormulaTextPart("abs(" + part32.Text + ")", true));
                        break;
                    }
                    case OperatorType.Sgn:
                    {
                        FormulaTextPart part33 = stack.Pop();
                        stack.Push(new FormulaTextPart("sgn(" + part33.Text + ")", true));
                        break;
                    }
                    case OperatorType.Ceil:
                    {
                        FormulaTextPart part34 = stack.Pop();
                        stack.Push(new FormulaTextPart("ceil(" + part34.Text + ")", true));
                        break;
                    }
                    case OperatorType.Floor:
                    {
                        FormulaTextPart part35 = stack.Pop();
                        stack.Push(new FormulaTextPart("floor(" + part35.Text + ")", true));
                        break;
                    }
                    case OperatorType.Ln:
                    {
                        FormulaTextPart part36 = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "log(" : "ln(") + part36.Text + ")", true));
                        break;
                    }
                    case OperatorType.Log:
                    {
                        FormulaTextPart part37 = stack.Pop();
                        stack.Push(new FormulaTextPart(((asap2Version >= 160) ? "log10(" : "log(") + part37.Text + ")", true));
                        break;
                    }
                    case OperatorType.Min:
                    {
                        FormulaTextPart part38 = stack.Pop();
                        stack.Push(new FormulaTextPart("min(" + part38.Text + ")", true));
                        break;
                    }
                    case OperatorType.Max:
                    {
                        FormulaTextPart part39 = stack.Pop();
                        stack.Push(new FormulaTextPart("max(" + part39.Text + ")", true));
                        break;
                    }
                    case OperatorType.Min1:
                    {
                        FormulaTextPart part40 = stack.Pop();
                        FormulaTextPart part41 = stack.Pop();
                        stack.Push(new FormulaTextPart("min(" + part41.Text + "," + part40.Text + ")", true));
                        break;
                    }
                    case OperatorType.Max1:
                    {
                        FormulaTextPart part42 = stack.Pop();
                        FormulaTextPart part43 = stack.Pop();
                        stack.Push(new FormulaTextPart("max(" + part43.Text + "," + part42.Text + ")", true));
                        break;
                    }
                    case OperatorType.Interpolation:
                    {
                        string str3 = "interp(";
                        Stack<FormulaTextPart> stack2 = new Stack<FormulaTextPart>();
                        for (int i = 0; i < operator2.IntValue; i++)
                        {
                            stack2.Push(stack.Pop());
                        }
                        for (int j = 0; j < operator2.IntValue; j++)
                        {
                            part = stack2.Pop();
                            if (j > 0)
                            {
                                str3 = str3 + ",";
                            }
                            str3 = str3 + part.Text;
                        }
                        str3 = str3 + ")";
                        stack.Push(new FormulaTextPart(str3, true));
                        break;
                    }
                    case OperatorType.Eq:
                    {
                        FormulaTextPart part44 = stack.Pop();
                        FormulaTextPart part45 = stack.Pop();
                        if (!part44.IsSimple)
                        {
                            part44.Text = "(" + part44.Text + ")";
                        }
                        if (!part45.IsSimple)
                        {
                            part45.Text = "(" + part45.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part45.Text + "==" + part44.Text, false));
                        break;
                    }
                    case OperatorType.Ne:
                    {
                        FormulaTextPart part46 = stack.Pop();
                        FormulaTextPart part47 = stack.Pop();
                        if (!part46.IsSimple)
                        {
                            part46.Text = "(" + part46.Text + ")";
                        }
                        if (!part47.IsSimple)
                        {
                            part47.Text = "(" + part47.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part47.Text + "!=" + part46.Text, false));
                        break;
                    }
                    case OperatorType.Lt:
                    {
                        FormulaTextPart part48 = stack.Pop();
                        FormulaTextPart part49 = stack.Pop();
                        if (!part48.IsSimple)
                        {
                            part48.Text = "(" + part48.Text + ")";
                        }
                        if (!part49.IsSimple)
                        {
                            part49.Text = "(" + part49.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part49.Text + "<" + part48.Text, false));
                        break;
                    }
                    case OperatorType.Gt:
                    {
                        FormulaTextPart part50 = stack.Pop();
                        FormulaTextPart part51 = stack.Pop();
                        if (!part50.IsSimple)
                        {
                            part50.Text = "(" + part50.Text + ")";
                        }
                        if (!part51.IsSimple)
                        {
                            part51.Text = "(" + part51.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part51.Text + ">" + part50.Text, false));
                        break;
                    }
                    case OperatorType.Le:
                    {
                        FormulaTextPart part52 = stack.Pop();
                        FormulaTextPart part53 = stack.Pop();
                        if (!part52.IsSimple)
                        {
                            part52.Text = "(" + part52.Text + ")";
                        }
                        if (!part53.IsSimple)
                        {
                            part53.Text = "(" + part53.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part53.Text + "<=" + part52.Text, false));
                        break;
                    }
                    case OperatorType.Ge:
                    {
                        FormulaTextPart part54 = stack.Pop();
                        FormulaTextPart part55 = stack.Pop();
                        if (!part54.IsSimple)
                        {
                            part54.Text = "(" + part54.Text + ")";
                        }
                        if (!part55.IsSimple)
                        {
                            part55.Text = "(" + part55.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part55.Text + ">=" + part54.Text, false));
                        break;
                    }
                    case OperatorType.And:
                    {
                        FormulaTextPart part56 = stack.Pop();
                        FormulaTextPart part57 = stack.Pop();
                        if (!part56.IsSimple)
                        {
                            part56.Text = "(" + part56.Text + ")";
                        }
                        if (!part57.IsSimple)
                        {
                            part57.Text = "(" + part57.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part57.Text + "&&" + part56.Text, false));
                        break;
                    }
                    case OperatorType.Or:
                    {
                        FormulaTextPart part58 = stack.Pop();
                        FormulaTextPart part59 = stack.Pop();
                        if (!part58.IsSimple)
                        {
                            part58.Text = "(" + part58.Text + ")";
                        }
                        if (!part59.IsSimple)
                        {
                            part59.Text = "(" + part59.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part59.Text + "||" + part58.Text, false));
                        break;
                    }
                    case OperatorType.Not:
                    {
                        FormulaTextPart part60 = stack.Pop();
                        if (!part60.IsSimple)
                        {
                            part60.Text = "(" + part60.Text + ")";
                        }
                        stack.Push(new FormulaTextPart("!" + part60.Text, false));
                        break;
                    }
                    case OperatorType.BitAnd:
                    {
                        FormulaTextPart part61 = stack.Pop();
                        FormulaTextPart part62 = stack.Pop();
                        if (!part61.IsSimple)
                        {
                            part61.Text = "(" + part61.Text + ")";
                        }
                        if (!part62.IsSimple)
                        {
                            part62.Text = "(" + part62.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part62.Text + "&" + part61.Text, false));
                        break;
                    }
                    case OperatorType.BitOr:
                    {
                        FormulaTextPart part63 = stack.Pop();
                        FormulaTextPart part64 = stack.Pop();
                        if (!part63.IsSimple)
                        {
                            part63.Text = "(" + part63.Text + ")";
                        }
                        if (!part64.IsSimple)
                        {
                            part64.Text = "(" + part64.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part64.Text + "|" + part63.Text, false));
                        break;
                    }

                    case OperatorType.BitXor:
                    {
                        FormulaTextPart part65 = stack.Pop();
                        FormulaTextPart part66 = stack.Pop();
                        if (!part65.IsSimple)
                        {
                            part65.Text = "(" + part65.Text + ")";
                        }
                        if (!part66.IsSimple)
                        {
                            part66.Text = "(" + part66.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(part66.Text + ((asap2Version >= 160) ? "^" : " XOR ") + part65.Text, false));
                        break;
                    }
                    case OperatorType.BitNot:
                    {
                        FormulaTextPart part67 = stack.Pop();
                        if (!part67.IsSimple)
                        {
                            part67.Text = "(" + part67.Text + ")";
                        }
                        stack.Push(new FormulaTextPart("~" + part67.Text, false));
                        break;
                    }
                    case OperatorType.Selection:
                    {
                        FormulaTextPart part68 = stack.Pop();
                        FormulaTextPart part69 = stack.Pop();
                        FormulaTextPart part70 = stack.Pop();
                        if (!part68.IsSimple)
                        {
                            part68.Text = "(" + part68.Text + ")";
                        }
                        if (!part69.IsSimple)
                        {
                            part69.Text = "(" + part69.Text + ")";
                        }
                        if (!part70.IsSimple)
                        {
                            part70.Text = "(" + part70.Text + ")";
                        }
                        stack.Push(new FormulaTextPart(string.Format("{0}?{1}:{2}", part70.Text, part69.Text, part68.Text), true));
                        break;
                    }
                    default:
                        break;
                }
            }
            if (stack.Count > 0)
            {
                return stack.Peek().Text;
            }
            throw new InvalidOperationException(PelteRia.Utility.FormulaParser.Properties.Resources.kStrStackUnderflow);
        }

        private short GetMaxParameterIndex(List<Operator> operatorList)
        {
            short num = 0;
            foreach (Operator operator2 in operatorList)
            {
                switch (operator2.Type)
                {
                    case OperatorType.Param:
                    case OperatorType.ParamAsLong:
                    case OperatorType.ParamHex:
                    case OperatorType.SignalTime:
                        if (operator2.SignalIndex > num)
                        {
                            num = operator2.SignalIndex;
                        }
                        break;

                    default:
                        break;
                }
            }
            return num;
        }

        private int GetBitNumber(int mask)
        {
            for (int i = 0; i < 0x20; i++)
            {
                if ((mask & (((int) 1) << i)) != 0)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
