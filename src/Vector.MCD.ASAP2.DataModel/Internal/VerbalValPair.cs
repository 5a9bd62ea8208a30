/*
 * Pairs a numeric internal value with a text, as one entry of a value-to-text table.
 */
using System;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// <see cref="Interface.IVerbalValPair"/>
    /// </summary>
    internal class VerbalValPair : ValuePair, Interface.IVerbalValPair
    {
        internal VerbalValPair(double intVal, string physVal)
        {
            IntVal = intVal;
            Text = physVal;
        }

        public double IntVal { get; set; }

        public string Text { get; set; }

        internal override double GetSortValue()
        {
            // Pairs are ordered by their numeric value alone; the text plays no part in sorting.
            return IntVal;
        }

        internal override bool IsEqual(ValuePair valuePair)
        {
            if (!(valuePair is VerbalValPair vvp))
                return false;

            // double.Equals treats NaN as equal to NaN, unlike ==, so two pairs with NaN values
            // and the same text compare equal.
            if (!IntVal.Equals(vvp.IntVal))
                return false;
            if (!Comparison.AreEqual(Text, vvp.Text))
                return false;

            return true;
        }
    }
}
