/*
 * Restricts text to the digit layout nnn-nn-nnnn, where the full pattern needs all nine digits and
 * both dashes.
 */
using System.Windows.Forms;

namespace Bridelio.Controls
{
    public class SSNTextBox : Bridelio.Controls.ValidatingTextBox
    {
        public SSNTextBox() : base()
        {
            this.PatternFull =
                @"^\d\d\d-\d\d-\d\d\d\d$";

            // Accepts "" and each leading piece, like "123-4", but rejects "1234".
            this.PatternPartial =
                @"^(?>^\d{3}-\d\d-\d{4}$|^(?>^\d{3}-\d\d-\d{3}$|^(?>^\d{3}-\d\d-\d{2}$|^(?>^\d{3}-\d\d-\d$|^(?>^\d{3}-\d\d-$|^(?>^\d{3}-\d\d$|^(?>^\d{3}-\d$|^(?>^\d{3}-$|^(?>^\d{3}$|^(?>^\d{2}$|(^\d$|^$)))))))))))$";
        }
    }
}
