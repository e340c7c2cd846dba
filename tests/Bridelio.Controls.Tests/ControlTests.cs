/*
 * Exercises the validating text boxes with xUnit, simulating typing by writing one character at a
 * time into SelectedText. Each test checks which edits a box keeps, which it rolls back, and what
 * IsValid, Value and the two events report. A nested subclass shows that its own full and partial
 * patterns alone decide validation.
 */
using System;
using System.Globalization;
using Bridelio.Controls;
using Xunit;
using NumericalTypes = Bridelio.Controls.NumericalTextBox.NumericalTypes;

namespace Bridelio.Controls.Tests
{
    public class ControlTests
    {
        // A caller's own box: four hexadecimal digits.
        private class HexTextBox : ValidatingTextBox
        {
            /// <summary>
            /// The full pattern needs exactly four uppercase hex digits, and the partial one allows
            /// zero to four, so "AB" is a valid prefix but not complete.
            /// </summary>
            public HexTextBox() { Patterns("^[0-9A-F]{4}$", "^[0-9A-F]{0,4}$"); }
            /// <summary>
            /// The tests use this to swap patterns after construction and to check that an empty
            /// pattern is refused.
            /// </summary>
            public void Patterns(string full, string partial) { PatternFull = full; PatternPartial = partial; }
        }

        // Types as a user does: each character goes in at the caret.
        private static void Type(ValidatingTextBox box, string keys)
        {
            // Assigning SelectedText replaces the selection and leaves the caret after the new
            // character, so each key lands where the previous one ended.
            foreach (char c in keys)
                box.SelectedText = c.ToString();
        }

        [Fact]
        public void SsnKeepsEachPrefixAndRollsBackWhatBreaksTheLayout()
        {
            var box = new SSNTextBox();
            foreach (char c in "123-45-6789")
            {
                // Every strict prefix is only partial, so IsValid stays false until the ninth
                // digit.
                Assert.False(box.IsValid);
                string before = box.Text;
                Type(box, c.ToString());
                Assert.Equal(before + c, box.Text);
            }
            Assert.True(box.IsValid);

            box.Text = "123";
            box.Select(3, 0);
            // With the caret after "123", neither a letter nor a fourth digit fits the layout, so
            // both are rolled back.
            Type(box, "a");
            Assert.Equal("123", box.Text);
            Type(box, "4");
            Assert.Equal("123", box.Text);
            Assert.False(box.IsValid);
        }

        /// <summary>
        /// Each row gives a number type (null keeps the default), a text accepted as partial, a
        /// text that is refused and leaves the partial text in place, and a complete value.
        /// </summary>
        [Theory]
        [InlineData(null, "-", "1-", "-1.5")]
        [InlineData(NumericalTypes.FloatingPointNonNegative, "2.", "-2", ".5")]
        [InlineData(NumericalTypes.Integer, "-", "1.", "-12")]
        [InlineData(NumericalTypes.IntegerNonNegative, "7", "-1", "0")]
        [InlineData(NumericalTypes.Natural, "1", "0", "10")]
        public void NumericEntryFollowsTheNumberType(NumericalTypes? type, string partial, string rejected, string full)
        {
            var box = new NumericalTextBox();
            if (type.HasValue)
                box.NumberType = type.Value;
            box.Text = partial;
            Assert.Equal(partial, box.Text);
            box.Text = rejected;
            Assert.Equal(partial, box.Text);
            box.Text = full;
            Assert.Equal(full, box.Text);
            Assert.True(box.IsValid);
            // Each type accepts empty text.
            box.Text = "";
            Assert.Equal("", box.Text);
        }

        [Fact]
        public void ChangingNumberTypeRevalidatesTheText()
        {
            var box = new NumericalTextBox { Text = "-2.5" };
            int failures = 0;
            box.ValidationFailed += (s, e) => failures++;
            // "-2.5" is not an integer, so the switch raises exactly one failure.
            box.NumberType = NumericalTypes.Integer;
            Assert.Equal(1, failures);
            Assert.False(box.IsValid);
            // A value outside the enum is refused.
            Assert.Throws<ArgumentException>(() => box.NumberType = (NumericalTypes)99);
        }

        [Fact]
        public void ValueReadsAndWritesOnlyValidNumbers()
        {
            var box = new NumericalTextBox { Text = "-1.5" };
            Assert.Equal(-1.5, box.Value);
            foreach (string partial in new[] { "5.", "-" })
            {
                box.Text = partial;
                Assert.Throws<InvalidOperationException>(() => box.Value);
            }
            box.Value = 3.25;
            Assert.Equal("3.25", box.Text);

            box.NumberType = NumericalTypes.Natural;
            box.Text = "3";
            // Setting a Value that the type forbids throws, and the text stays "3".
            Assert.Throws<ArgumentException>(() => box.Value = -1);
            box.NumberType = NumericalTypes.Integer;
            Assert.Throws<ArgumentException>(() => box.Value = 2.5);
            Assert.Equal("3", box.Text);

            // Text always uses a point and no exponent, whatever the culture.
            box.NumberType = NumericalTypes.FloatingPoint;
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so these checks show that Text uses a point and
            // no exponent, for example 1e20 written out as 21 digits.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                box.Text = "-1.5";
                Assert.Equal(-1.5, box.Value);
                box.Value = 0.00001;
                Assert.Equal("0.00001", box.Text);
                box.Value = 1e20;
                Assert.Equal("100000000000000000000", box.Text);
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void EventsReportEditsAndCancelDecidesTheRollback()
        {
            var box = new SSNTextBox();
            int changes = 0;
            bool cancel = true;
            box.ValueChanged += (s, e) => changes++;
            // Cancel arrives set, so an edit is rolled back unless a handler clears it.
            box.ValidationFailed += (s, e) => { if (!cancel) e.Cancel = false; };

            Type(box, "123");
            // Each accepted key raises ValueChanged once.
            Assert.Equal(3, changes);

            // Typed inside the text, the rejected key goes and the caret is back where the key went in.
            box.Select(1, 0);
            Type(box, "x");
            Assert.Equal("123", box.Text);
            Assert.Equal(1, box.SelectionStart);

            cancel = false;
            Type(box, "x");
            Assert.Equal("1x23", box.Text);
            // Once Cancel is cleared, the bad key stays, but it still raises no ValueChanged.
            Assert.Equal(3, changes);
        }

        [Fact]
        public void SubclassPatternsDriveValidation()
        {
            var box = new HexTextBox { Text = "AB" };
            Assert.True(box.IsValidPartial);
            Assert.False(box.IsValid);
            Assert.True(box.ValidateString("ABCD", true));
            // "ABCDE" has five characters, so neither pattern matches it.
            Assert.False(box.ValidateString("ABCDE", false));

            int failures = 0;
            box.ValidationFailed += (s, e) => failures++;
            box.Patterns("^[0-9]{4}$", "^[0-9]{0,4}$");
            // With digit-only patterns, "AB" fails, and the pattern change together with the
            // revalidation raises exactly one failure.
            box.RevalidateText();
            Assert.Equal(1, failures);

            Assert.Throws<ArgumentException>(() => box.Patterns("", "^$"));
            Assert.Throws<ArgumentException>(() => box.Patterns("^$", ""));
        }
    }
}
