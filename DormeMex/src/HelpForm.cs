/*
 * Builds a fixed-size about dialog centred on its owner, with one label giving the product name
 * and one OK button that closes it.
 */
using System.Windows.Forms;

namespace DormeMex
{
    /// <summary>The about box.</summary>
    public class HelpForm : Form
    {
        public HelpForm()
        {
            Text = "About";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(300, 90);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 213, Top = 58 };
            Controls.Add(new Label { Text = ProductPathInfo.ProductPathInfo.ProductName + " Portfolio Back-tester", Left = 12, Top = 12, Width = 276, Height = 40 });
            Controls.Add(ok);
            // Making OK both the accept and the cancel button lets Enter and Esc each close the
            // box with DialogResult.OK.
            AcceptButton = CancelButton = ok;
        }
    }
}
