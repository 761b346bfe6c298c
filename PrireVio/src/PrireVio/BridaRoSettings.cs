/*
 * A dialog with four rows of labelled fields. Each field starts at a default, localhost:5333 for
 * TCP and localhost:8333 for HTTP, and is overwritten by the saved values when Utils.ReadSettings
 * finds them. OK writes all four values as strings, in the order of Names. GetSettings packs
 * whatever the fields hold into an SConnectionParams.
 */
using System;
using System.Windows.Forms;
using IxteTo;

namespace PrireVio {
	/// <summary>
	/// The BridaRo connection settings: TCP address and port, HTTP address and port. Opens on the
	/// saved settings; OK saves what was entered where Utils.ReadSettings reads it.
	/// </summary>
	public class BridaRoSettings : Form {
		/// <summary>
		/// The order of these keys must match the values array written on OK and the indices 0 to 3
		/// read in the constructor.
		/// </summary>
		static readonly string[] Names = { Utils.PropName_TCPAddress, Utils.PropName_TCPPort, Utils.PropName_HttpAddress, Utils.PropName_HttpPort };

		TextBox m_tcpAddress = new TextBox { Name = "m_tcpAddress", Text = "localhost" };
		/// <summary>
		/// Maximum is capped at ushort.MaxValue, and the minimum stays at NumericUpDown's default
		/// of 0, so the (ushort) casts in GetSettings stay in range.
		/// </summary>
		NumericUpDown m_tcpPort = new NumericUpDown { Name = "m_tcpPort", Maximum = ushort.MaxValue, Value = 5333 };
		TextBox m_httpAddress = new TextBox { Name = "m_httpAddress", Text = "localhost" };
		NumericUpDown m_httpPort = new NumericUpDown { Name = "m_httpPort", Maximum = ushort.MaxValue, Value = 8333 };

		public BridaRoSettings() {
			Text = "BridaRo settings";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = false;
			ClientSize = new System.Drawing.Size(300, 160);
			Control[] fields = { m_tcpAddress, m_tcpPort, m_httpAddress, m_httpPort };
			string[] labels = { "TCP address", "TCP port", "HTTP address", "HTTP port" };
			for (int i = 0; i < fields.Length; i++) {
				// Row i sits 28 pixels below the row before it, with the label 3 pixels lower than
				// its field. For example, row 2 (HTTP address) puts its label at 71 and its field
				// at 68.
				Controls.Add(new Label { Text = labels[i], Left = 12, Top = 15 + 28 * i, Width = 90 });
				fields[i].SetBounds(110, 12 + 28 * i, 178, 20);
				Controls.Add(fields[i]);
			}
			var ok = new Button { Name = "m_ok", Text = "OK", DialogResult = DialogResult.OK, Left = 132, Top = 128 };
			var cancel = new Button { Name = "m_cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 213, Top = 128 };
			// Saving runs in the click handler, before the dialog closes with OK, so Cancel leaves
			// the stored settings untouched.
			ok.Click += (s, e) => Utils.SaveSettings(Names, new[] { m_tcpAddress.Text, m_tcpPort.Value.ToString(), m_httpAddress.Text, m_httpPort.Value.ToString() });
			Controls.AddRange(new Control[] { ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;

			string[] values;
			// This runs after the fields exist, so saved values replace the defaults; if
			// ReadSettings returns false, the defaults stay. ushort.Parse throws on a saved port
			// that is not a whole number from 0 to 65535.
			if (Utils.ReadSettings(Names, out values)) {
				m_tcpAddress.Text = values[0];
				m_tcpPort.Value = ushort.Parse(values[1]);
				m_httpAddress.Text = values[2];
				m_httpPort.Value = ushort.Parse(values[3]);
			}
		}

		/// <summary>
		/// This reads the fields as they are now, so call it after the dialog closes with OK to get
		/// the values that were saved.
		/// </summary>
		public SConnectionParams GetSettings() {
			return new SConnectionParams {
				m_IP = m_tcpAddress.Text,
				m_port = (ushort)m_tcpPort.Value,
				m_http_IP = m_httpAddress.Text,
				m_http_port = (ushort)m_httpPort.Value
			};
		}
	}
}
