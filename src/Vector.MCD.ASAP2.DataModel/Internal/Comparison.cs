namespace Vector.MCD.ASAP2.DataModel.Internal
{
    using System;

    /// <summary>
    /// a2l based comparison. adjusted to A2l(2) based parser
    /// </summary>
    public static class Comparison
    {
        /// <summary>
        /// Determines whether string (a) is same as string (b).
        /// </summary>
        /// <param name="a">The string a.</param>
        /// <param name="b">The string b.</param>
        public static bool AreEqual(this string a, string b)
        {
            // Null and empty count as equal to each other; otherwise the comparison is ordinal and
            // case-sensitive.
            if (string.IsNullOrEmpty(a))
            {
                return string.IsNullOrEmpty(b);
            }

            return String.Equals(a, b);
        }
    }
}
