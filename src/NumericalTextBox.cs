/*
 * Restricts input to one of five kinds of number by handing the base validating text box a pair of
 * regular expressions. The partial pattern also accepts unfinished text such as "", "-" or "3.",
 * while the full pattern demands a complete number. _numberType holds the chosen kind, and
 * ConfigurePatterns copies its pair into PatternPartial and PatternFull at construction and on
 * every NumberType change. Value reads and writes the text in the invariant culture, so '.' is the
 * decimal separator.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace Bridelio.Controls
{
    [DefaultProperty("NumberType")]
    public class NumericalTextBox : Bridelio.Controls.ValidatingTextBox
    {
        /// <summary>
        /// Matches the DefaultValue attribute on NumberType, so the designer treats FloatingPoint
        /// as the unchanged setting.
        /// </summary>
        private NumericalTypes _numberType = NumericalTypes.FloatingPoint;

        /// <summary>
        /// The full pattern needs at least one digit after an optional minus, so "-" passes only
        /// the partial pattern.
        /// </summary>
        protected string _patternIntegerFull = @"^[\-]?[0-9]+$";
        protected string _patternIntegerPartial = @"^[\-]?[0-9]*$";

        protected string _patternIntegerNonNegFull = @"^[0-9]+$";
        protected string _patternIntegerNonNegPartial = @"^[0-9]*$";

        /// <summary>
        /// A leading non-zero digit is required, so "0" and "07" are rejected while "10" is
        /// accepted.
        /// </summary>
        protected string _patternNaturalFull = @"^[1-9]+[0-9]*$";
        protected string _patternNaturalPartial = @"^([1-9]+[0-9]*)?$";

        /// <summary>
        /// Digits after the point are required, so ".5" and "-3.25" pass but "3." passes only the
        /// partial pattern.
        /// </summary>
        protected string _patternFloatingPointFull = @"^[\-]?[0-9]*\.?[0-9]+$";
        protected string _patternFloatingPointPartial = @"^[\-]?[0-9]*[\.]?[0-9]*$";
        
        /// <summary>
        /// These are the signed pair without the minus, so zero ("0", "0.0") is still accepted.
        /// </summary>
        protected string _patternFloatingPointPosFull = @"^[0-9]*\.?[0-9]+$";
        protected string _patternFloatingPointPosPartial = @"^[0-9]*[\.]?[0-9]*$";

        public NumericalTextBox() : base()
        {
            // Installs the FloatingPoint pair before any text is validated.
            ConfigurePatterns();
        }

        protected virtual void ConfigurePatterns()
        {
            switch( _numberType )
            {
                case NumericalTypes.FloatingPoint:
                    this.PatternPartial = _patternFloatingPointPartial;
                    this.PatternFull = _patternFloatingPointFull;
                    break;
                case NumericalTypes.FloatingPointNonNegative:
                    this.PatternPartial = _patternFloatingPointPosPartial;
                    this.PatternFull = _patternFloatingPointPosFull;
                    break;
                case NumericalTypes.Integer:
                    this.PatternPartial = _patternIntegerPartial;
                    this.PatternFull = _patternIntegerFull;
                    break;
                case NumericalTypes.Natural:
                    this.PatternPartial = _patternNaturalPartial;
                    this.PatternFull = _patternNaturalFull;
                    break;
                case NumericalTypes.IntegerNonNegative:
                    this.PatternPartial = _patternIntegerNonNegPartial;
                    this.PatternFull = _patternIntegerNonNegFull;
                    break;
                default:
                    // Reached only by enum values outside the five named members, such as a cast
                    // integer.
                    throw new ArgumentException("Unsupported numerical type: " + _numberType,"NumberType");
            }
        }

        [Description("The type of numbers that are considered valid input.")]
        [Category("Behavior")]
        [DefaultValue(NumericalTypes.FloatingPoint)]
        public NumericalTypes NumberType
        {
            get { return _numberType; }
            set 
            { 
                // The field must be stored before ConfigurePatterns reads it, and existing text is
                // rechecked only after the new patterns are in place.
                _numberType = value;
                ConfigurePatterns();
                RevalidateText();
            }
        }

        [Description("The numerical value of the current text.")]
        [Category("Appearance")]
        public virtual double Value
        {
            get 
            {
                if( !this.IsValid )
                {
                    // Text such as "-" or "" throws here rather than yielding a default number.
                    throw new InvalidOperationException("The Value property is not accessible when the contents are invalid.");
                }

                return Convert.ToDouble(this.Text, CultureInfo.InvariantCulture);
            }
            set 
            {
                // Fixed point with a '.', never an exponent; 338 places reach the 15th digit of double.Epsilon.
                String s = value.ToString("0." + new String('#', 338), CultureInfo.InvariantCulture);

                // Rejected values leave Text untouched: 2.5 under Integer, 0 under Natural, or
                // NaN, which formats as "NaN".
                if( !ValidateString(s,true) )
                {
                    throw new ArgumentException("The value specified is invalid based on the current number type.","Value");
                }

                this.Text = s;
            }
        }
        public enum NumericalTypes
        {
            FloatingPoint,
            FloatingPointNonNegative,
            Integer,
            IntegerNonNegative,
            Natural
        }
    }
}
