/*
 * A fixed-size dialog that asks for the password of one client ID and masks what is typed. The
 * caller shows it modally, checks that it closed with DialogResult.OK and only then reads
 * Password.
 */
using System;
using System.Windows.Forms;

namespace Prilabex
{
    /// <summary>
    /// Asks the password of the given client ID before each connection.
    /// </summary>
    public class QueryPassword : Form
    {
        /// <summary>
        /// A field rather than a local, so that Password can still read the text after the dialog
        /// has closed.
        /// </summary>
        TextBox m_password = new TextBox { Name = "m_password", UseSystemPasswordChar = true, Left = 12, Top = 36, Width = 260 };

        public QueryPassword(string clientID)
        {
            Text = "Prilabex";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(284, 100);
            // Each button has a DialogResult, so a click closes the modal dialog with that result
            // and no click handler is needed.
            var ok = new Button { Name = "m_ok", Text = "OK", DialogResult = DialogResult.OK, Left = 116, Top = 66 };
            var cancel = new Button { Name = "m_cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 197, Top = 66 };
            Controls.Add(new Label { Text = "Password for " + clientID + ":", Left = 12, Top = 12, Width = 260 });
            Controls.AddRange(new Control[] { m_password, ok, cancel });
            // With these set, Enter clicks OK and Escape clicks Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Password
        {
            // The text comes back whether the dialog ended with OK or Cancel, so the caller must
            // check the result first.
            get { return m_password.Text; }
        }
    }
}
