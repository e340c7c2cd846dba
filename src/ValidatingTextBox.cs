using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Bridelio.Controls
{
    /// <summary>
    /// Base class for text boxes that validate their text against regular expression
    /// patterns.
    /// </summary>
    /// <remarks>
    /// You must supply two patterns:
    /// A full pattern is one that matches a complete, valid value
    /// A partial pattern is one that matches incomplete input, so it is less
    /// strict in what it knows about valid input.
    /// </remarks>
    [DefaultEvent("ValueChanged"), DefaultProperty("Text")]
    public abstract class ValidatingTextBox : TextBox
    {
        [Description("Fires when the Text property is set to a value which is not valid against the current partial regular expression pattern.")]
        [Category("Behavior")]
        public event System.ComponentModel.CancelEventHandler ValidationFailed;

        [Category("Behavior")]
        [Description("Fires when the text changes to a valid value against the current partial regular expression pattern.")]
        public event System.EventHandler ValueChanged;

        private Regex _regexPartial = null;
        private Regex _regexFull = null;
        private string _previousText = string.Empty;
        private string _partialPattern = string.Empty;
        private string _fullPattern = string.Empty;
        private bool _supressTextEvent = false;

        public ValidatingTextBox()
            : base()
        {
            // Patterns are set before TextChanged is hooked so both regexes exist when the handler
            // first runs. The default ^\S+ rejects empty text and text starting with whitespace.
            PatternPartial = @"^\S+";
            PatternFull = @"^\S+";
            base.TextChanged += new EventHandler(ValidatingTextBox_TextChanged);
        }

        protected virtual string PatternFull
        {
            get { lock (this) { return _fullPattern; } }
            set
            {
                lock (this)
                {
                    if (value == null || value.Length == 0)
                        throw new ArgumentException("Pattern cannot be a zero length string.", "PatternFull");
                    _fullPattern = value;
                    _regexFull = new Regex(_fullPattern, RegexOptions.Compiled);
                }
            }
        }

        protected virtual string PatternPartial
        {
            get { lock (this) { return _partialPattern; } }
            set
            {
                lock (this)
                {
                    if (value == null || value.Length == 0)
                        throw new ArgumentException("Pattern cannot be a zero length string.", "PatternPartial");
                    _partialPattern = value;
                    _regexPartial = new Regex(_partialPattern, RegexOptions.Compiled);
                }
            }
        }

        [Description("Indicates whether the current text is valid when consider the final input.")]
        [Category("Behavior")]
        public virtual bool IsValid
        {
            get { lock (this) { return _regexFull.IsMatch(this.Text); } }
        }

        [Category("Behavior")]
        [Description("Indicates whether the current text is valid when consider the partial, incomplete input.")]
        public virtual bool IsValidPartial
        {
            get { lock (this) { return _regexPartial.IsMatch(this.Text); } }
        }

        public virtual bool ValidateString(string text, bool useFinal)
        {
            lock (this)
            {
                Regex regex = useFinal ? _regexFull : _regexPartial;
                return regex.IsMatch(text);
            }
        }

        private void ValidatingTextBox_TextChanged(object sender, EventArgs e)
        {
            lock (this)
            {
                // Set by SetTextWithoutEvents, so a programmatic rollback neither re-validates nor
                // replaces _previousText.
                if (_supressTextEvent)
                    return;
                var text = _previousText;
                // The new text is recorded before validation, so the next edit has a baseline; the
                // rollback branch restores the older value.
                _previousText = this.Text;
                if (IsValidPartial)
                {
                    Fire_ValueChanged();
                }
                else if (Fire_ValidationFailed())
                {
                    // Undo the change the user made to put the textbox into an invalid status
                    int pos = this.SelectionStart;
                    _previousText = text;
                    SetTextWithoutEvents(text);
                    // Puts the caret one place left of where it was, clamped to the restored text.
                    // Example: typing at the end of "abc" leaves pos 4, and Min(3, 3) puts the
                    // caret at 3.
                    pos = Math.Max(0, Math.Min(pos - 1, text.Length));
                    this.Select(pos, 0);
                }
            }
        }

        /// <summary>
        /// This will set the.Text property to the given value without invoking any events.
        /// </summary>
        protected void SetTextWithoutEvents(string text)
        {
            lock (this)
            {
                // The old flag is kept so a nested call does not clear suppression that an outer
                // call still needs.
                bool save = _supressTextEvent;
                _supressTextEvent = true;
                this.Text = text;
                if (save == false)
                    _supressTextEvent = false;
            }
        }

        /// <summary>
        /// Re-runs the validation logic, most commonly needed when the user changes the regex patterns.
        /// </summary>
        public void RevalidateText()
        {
            // Runs the change handler on the current text, raising ValueChanged or
            // ValidationFailed as for an edit.
            ValidatingTextBox_TextChanged(this, System.EventArgs.Empty);
        }
        /// <summary>
        /// Fires the ValidationFailed event. Returns true if the event was cancelled, false otherwise.
        /// </summary>
        private bool Fire_ValidationFailed()
        {
            lock (this)
            {
                // With no handler attached, an edit that fails the partial pattern is always
                // rolled back.
                if (this.ValidationFailed == null)
                    return true;
                // Cancel starts as true, so a handler must set it to false to keep invalid text;
                // otherwise the edit is rolled back.
                var e = new System.ComponentModel.CancelEventArgs(true);
                this.ValidationFailed(this, e);
                return e.Cancel;
            }
        }

        private void Fire_ValueChanged()
        {
            lock (this)
            {
                if (this.ValueChanged != null)
                    this.ValueChanged(this, System.EventArgs.Empty);
            }
        }
    }
}
