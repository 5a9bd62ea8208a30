/*
 * Tests the formula parser through FormulaFactory. Each formula is created with a callback that
 * records errors, then parsed, optionally with a system-constant lookup, and then converted.
 * Conversion results are checked against the same arithmetic written in C#. The ASAP2 version
 * given at creation decides what log and ^ mean and how the formula text is written back.
 */
using System.Collections.Generic;
using PelteRia.Utility.FormulaParser.Interface;
using Xunit;

namespace MAPUpdaterCmd.Tests
{
    public class FormulaParserTests
    {
        /// <summary>
        /// Records each reported error as "code:message", dropping the name, so the tests can match
        /// both the numeric code and the text in one string.
        /// </summary>
        private class Callback : ICallback
        {
            public readonly List<string> Messages = new List<string>();

            public void OnError(int error, string name, string message) { Messages.Add(error + ":" + message); }
        }

        /// <summary>
        /// Parses with the given constants and fails the test on a parse error, showing the
        /// collected messages; the version defaults to 160.
        /// </summary>
        private static IFormula Compile(string text, Callback callback, ushort version = 160, SystemConstantProvider constants = null)
        {
            IFormula formula = FormulaFactory.CreateFormula(callback, "CM", text, version, 17);
            Assert.True(formula.ParseFormula(constants), string.Join("\n", callback.Messages));
            return formula;
        }

        [Fact]
        public void ConvertsAsCWouldAndGivesItsTextBack()
        {
            var callback = new Callback();
            IFormula formula = Compile("X1*2+3", callback);
            // X1 is the input, so 4*2+3 gives 11.
            Assert.Equal(11.0, formula.Convert(4));
            Assert.Equal("X1*2+3", formula.GetFormulaText(161));

            Assert.Equal(2 + 3 * 4 - 8 / 2.0, Compile("2+3*X-8/2", callback).Convert(4));
            Assert.Equal(System.Math.Sqrt(16) * (1 + 2), Compile("sqrt(X1*(2+2))*(1+2)", callback).Convert(4));
            // The comparison yields 1 when true: with X=4, -4+2*1 gives -2.
            Assert.Equal(-2.0, Compile("-X+2*(X>3)", callback).Convert(4));
            // 4 > 3 selects the first branch, so 4+3 gives 7.
            Assert.Equal(7.0, Compile("X > 3 ? X + 3 : 0", callback).Convert(4));
            // 5&3 is 1 and 0^0 is 0, so 1|0 gives 1.
            Assert.Equal(1.0, Compile("5 & 3 | 0 ^ 0", callback).Convert(0));
            Assert.Equal(2.0, Compile("min(X, 9, 2)", callback).Convert(4));
            // 4 is binary 100, so bit 2, counted from 0, is set and the result is 1.
            Assert.Equal(1.0, Compile("bit(X, 2)", callback).Convert(4));
            Assert.Empty(callback.Messages);
        }

        [Fact]
        public void LogAndCaretFollowTheAsap2Version()
        {
            var callback = new Callback();
            // With version 160, log is the natural logarithm; with 150 it is base 10.
            Assert.Equal(System.Math.Log(8), Compile("log(X)", callback, 160).Convert(8), 12);
            Assert.Equal(System.Math.Log10(8), Compile("log(X)", callback, 150).Convert(8), 12);
            // With version 150, ^ raises to a power (8^2 = 64); with 160 it is a bitwise exclusive
            // or (8 xor 2 = 10).
            Assert.Equal(64.0, Compile("X^2", callback, 150).Convert(8));
            Assert.Equal(10.0, Compile("X^2", callback, 160).Convert(8));
            // an older formula text is rebuilt for 1.60 and later
            Assert.Equal("log10(X)", Compile("log(X)", callback, 150).GetFormulaText(161));
        }

        [Fact]
        public void SystemConstantsAreExpanded()
        {
            var callback = new Callback();
            // The lookup returns replacement text for GAIN and null for any other name, so 4*(1+2)
            // gives 12.
            IFormula formula = Compile("X*GAIN", callback, 160, name => name == "GAIN" ? "(1+2)" : null);
            Assert.Equal(12.0, formula.Convert(4));
        }

        [Fact]
        public void SyntaxErrorsAndUnknownNamesAreReported()
        {
            var callback = new Callback();
            // The text ends after an operator, so parsing fails with error code 2.
            IFormula formula = FormulaFactory.CreateFormula(callback, "CM", "X1*+", 160, 17);
            Assert.False(formula.ParseFormula(null));
            Assert.StartsWith("2:Syntax error in [CM]: ", Assert.Single(callback.Messages));

            callback.Messages.Clear();
            // A name that is neither an input nor a known constant is rejected, because no
            // constant lookup is passed.
            Assert.False(FormulaFactory.CreateFormula(callback, "CM", "X*OFFSET", 160, 17).ParseFormula(null));
            Assert.Equal("2:Syntax error in [CM]: Unknown symbol in formula: OFFSET", Assert.Single(callback.Messages));

            callback.Messages.Clear();
            Assert.False(FormulaFactory.CreateFormula(callback, "CM", "foo(X)", 160, 17).ParseFormula(null));
            Assert.Equal("2:Syntax error in [CM]: Unknown function: foo", Assert.Single(callback.Messages));

            // a formula that did not compile converts nothing and says so
            callback.Messages.Clear();
            // A formula whose parse failed returns its input unchanged, here 4, and reports error
            // code 7 instead of converting.
            Assert.Equal(4.0, formula.Convert(4));
            Assert.Equal("7:Error in conversion of [CM]: Value is not compiled", Assert.Single(callback.Messages));
        }
    }
}
