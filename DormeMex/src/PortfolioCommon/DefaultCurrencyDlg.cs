/*
 * Shows a small dialog whose editable combo lists seven currency codes and is prefilled with the
 * portfolio's current currency; after OK the caller reads the chosen text through Currency.
 */
using System;
using System.Windows.Forms;
using PMAdapterInterface.environment;
using PMAdapterInterface.portfolio;

namespace PortfolioCommon.dialogs.controls
{
    /// <summary>Asks the currency of the portfolio, offering the current one.</summary>
    public class DefaultCurrencyDlg : Form
    {
        static readonly string[] Currencies = { "USD", "EUR", "GBP", "JPY", "CHF", "CAD", "AUD" };
        readonly ComboBox m_currency = new ComboBox { Name = "m_currency", Left = 12, Top = 12, Width = 150 };

        public DefaultCurrencyDlg(PortfolioProperties properties, IEnvironment environment)
        {
            Text = "Default currency";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(255, 72);
            m_currency.Items.AddRange(Currencies);
            // A portfolio with no currency yet is offered the first entry, "USD".
            m_currency.Text = string.IsNullOrEmpty(properties.Currency.Value) ? Currencies[0] : properties.Currency.Value;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 168, Top = 11 };
            Controls.AddRange(new Control[] { m_currency, ok });
            AcceptButton = ok;
        }

        /// <summary>
        /// Returns the combo's text rather than the selected item, so a code typed by hand that is
        /// not in the list is returned as well.
        /// </summary>
        public string Currency { get { return m_currency.Text; } }
    }
}
