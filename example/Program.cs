/*
 * Builds a window with an SSN box and a numeric box, plus a drop-down that sets the numeric box's
 * number type. One shared handler rewrites a status label whenever either box reports a change or
 * a failed validation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bridelio.Controls;

namespace Bridelio.Controls.Example
{
    // Hosts the controls on one form and shows what their events report.
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var form = new Form { Text = "Bridelio.Controls", ClientSize = new Size(360, 150) };
            var ssn = new SSNTextBox { Location = new Point(10, 10), Width = 150 };
            var number = new NumericalTextBox { Location = new Point(10, 40), Width = 150 };
            var type = new ComboBox { Location = new Point(170, 40), Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
            var status = new Label { Location = new Point(10, 75), Size = new Size(340, 65) };

            // The items are the boxed enum values themselves, so the cast back in the handler
            // below needs no parsing.
            foreach (var t in Enum.GetValues(typeof(NumericalTextBox.NumericalTypes)))
                type.Items.Add(t);
            type.SelectedItem = number.NumberType;
            type.SelectedIndexChanged += (s, e) => number.NumberType = (NumericalTextBox.NumericalTypes)type.SelectedItem;

            EventHandler show = (s, e) =>
            {
                var box = (ValidatingTextBox)s;
                // Value is read only when the box is valid, because the tests expect it to throw
                // on partial text such as "5." or "-".
                status.Text = (box == ssn ? "SSN" : "Number") + ": \"" + box.Text + "\", IsValid " + box.IsValid
                    + (box == number && box.IsValid ? ", Value " + number.Value : "");
            };
            ssn.ValueChanged += show;
            number.ValueChanged += show;
            // The lambda forwards sender and arguments, since ValidationFailed carries arguments
            // with Cancel and cannot take show directly.
            ssn.ValidationFailed += (s, e) => show(s, e);
            number.ValidationFailed += (s, e) => show(s, e);

            form.Controls.AddRange(new Control[] { ssn, number, type, status });
            Application.Run(form);
        }
    }
}
