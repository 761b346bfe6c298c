/*
 * A modal login editor built entirely in code. Three labelled text boxes and a checkbox are laid
 * out in rows 28 pixels apart, followed by OK and Cancel. Clicking OK, or pressing Enter through
 * AcceptButton, saves Params for the context and closes with DialogResult.OK. Cancel or Escape
 * closes without saving. Params reads the controls each time it is read, so after the dialog
 * closes it returns what the user left in them.
 */
using System;
using System.Windows.Forms;

namespace LMAX.Common
{
    /// <summary>
    /// Edits login parameters; OK saves them for the context. With _password_only the other
    /// fields are shown but can't be changed.
    /// </summary>
    public class LoginParamsDlg : Form
    {
        readonly string m_ctx;
        /// <summary>
        /// The control names are set explicitly, so they can be found by name in Controls.
        /// </summary>
        readonly TextBox m_url = new TextBox { Name = "m_url" };
        readonly TextBox m_user = new TextBox { Name = "m_user" };
        readonly TextBox m_password = new TextBox { Name = "m_password", UseSystemPasswordChar = true };
        /// <summary>
        /// The checkbox carries its own text and so needs no label.
        /// </summary>
        readonly CheckBox m_demo = new CheckBox { Name = "m_demo", Text = "Demo account" };

        public LoginParamsDlg(LoginParams _params, string _ctx, string _title, bool _password_only)
        {
            m_ctx = _ctx;
            Text = _title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(320, 160);
            // There are three labels for four fields. The i < labels.Length check skips a label
            // for the checkbox.
            string[] labels = { "Broker address", "User", "Password" };
            Control[] fields = { m_url, m_user, m_password, m_demo };
            for (int i = 0; i < fields.Length; i++)
            {
                if (i < labels.Length)
                    Controls.Add(new Label { Text = labels[i], Left = 12, Top = 15 + 28 * i, Width = 100 });
                // Rows start at tops of 12, 40, 68 and 96. Each label sits 3 pixels lower than its
                // field so the texts line up.
                fields[i].SetBounds(120, 12 + 28 * i, 188, 20);
                Controls.Add(fields[i]);
            }
            m_url.Text = _params.Url;
            m_user.Text = _params.User;
            m_password.Text = _params.Password;
            m_demo.Checked = _params.Demo;
            // In password-only mode the boxes stay selectable but cannot be edited, and the
            // checkbox is greyed out.
            m_url.ReadOnly = m_user.ReadOnly = _password_only;
            m_demo.Enabled = !_password_only;

            var ok = new Button { Name = "m_ok", Text = "OK", DialogResult = DialogResult.OK, Left = 152, Top = 128 };
            var cancel = new Button { Name = "m_cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 233, Top = 128 };
            // The save happens in the Click handler. AcceptButton raises the same Click, so
            // pressing Enter also saves.
            ok.Click += (s, e) => ParamsStorage.Save(m_ctx, Params);
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public LoginParams Params
        {
            // Each read builds a new LoginParams from what the controls show at that moment.
            get { return new LoginParams { Url = m_url.Text, User = m_user.Text, Password = m_password.Text, Demo = m_demo.Checked }; }
        }
    }
}
