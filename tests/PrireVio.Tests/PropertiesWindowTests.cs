/*
 * Tests that the BridaRo properties window fills a host's connection parameters with defaults,
 * hands the host what the settings dialog accepts and saves it for later calls, and on cancel
 * throws a COM exception with code 1 while leaving both the host and the saved settings untouched.
 * Each test starts with the saved settings deleted. Tests that open the dialog arm a timer first,
 * so the dialog is answered while ShowProperties is waiting on it.
 */
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ATPluginInterfaceInterop;
using Microsoft.Win32;
using PrireVio;
using Xunit;

public class PropertiesWindowTests
{
    /// <summary>
    /// Host that only keeps the ConnectionParams the window assigns, so tests can read them back.
    /// </summary>
    class Host : MTPA_HOST_ITradingPlugin
    {
        public object ConnectionParams { get; set; }
    }

    readonly Host m_host = new Host();
    readonly BridaRoPropertiesWindow m_window = new BridaRoPropertiesWindow();

    public PropertiesWindowTests()
    {
        // xUnit builds a new instance for each test, so each test starts with no saved settings;
        // false means a missing key is not an error.
        Registry.CurrentUser.DeleteSubKeyTree("Software\\TS Support\\BridaRo", false);
    }

    /// <summary>Once the settings dialog shows, sets the TCP address and port and presses OK, or cancels.</summary>
    static void AnswerDialog(bool ok)
    {
        // Polls every 50 ms until the dialog is open, then stops before answering so the dialog is
        // answered only once.
        var user = new Timer { Interval = 50 };
        user.Tick += (s, e) =>
        {
            var form = Application.OpenForms.OfType<BridaRoSettings>().FirstOrDefault();
            if (form == null)
                return;
            user.Stop();
            // Controls are found by name, searching child controls too.
            form.Controls.Find("m_tcpAddress", true)[0].Text = "127.0.0.2";
            ((NumericUpDown)form.Controls.Find("m_tcpPort", true)[0]).Value = 6000;
            ((IButtonControl)(ok ? form.AcceptButton : form.CancelButton)).PerformClick();
        };
        user.Start();
    }

    [Fact]
    public void DefaultsWithoutSavedSettings()
    {
        Assert.True(m_window.SetDefaultProperties(m_host, new MTPA_MCSymbolInfo2()));
        var p = (SConnectionParams)m_host.ConnectionParams;
        Assert.Equal(new object[] { "localhost", (ushort)5333, "localhost", (ushort)8333 }, new object[] { p.m_IP, p.m_port, p.m_http_IP, p.m_http_port });
    }

    [Fact]
    public void OKHandsTheSettingsToTheHostAndSavesThem()
    {
        AnswerDialog(true);
        Assert.True(m_window.ShowProperties(0, m_host, new MTPA_MCSymbolInfo2()));
        var entered = (SConnectionParams)m_host.ConnectionParams;
        Assert.Equal("127.0.0.2", entered.m_IP);
        Assert.Equal(6000, entered.m_port);
        // The HTTP port keeps its default of 8333 because the timer only edits the TCP fields.
        Assert.Equal(8333, entered.m_http_port);

        m_host.ConnectionParams = null;
        m_window.SetDefaultProperties(m_host, new MTPA_MCSymbolInfo2());
        Assert.Equal(entered, m_host.ConnectionParams);
    }

    [Fact]
    public void CancelIsSFalseAndLeavesTheHost()
    {
        AnswerDialog(false);
        var e = Assert.Throws<COMException>(() => m_window.ShowProperties(0, m_host, new MTPA_MCSymbolInfo2()));
        // 1 is the HRESULT value of S_FALSE.
        Assert.Equal(1, e.ErrorCode);
        Assert.Null(m_host.ConnectionParams);
        string[] values;
        // False here means cancel saved nothing.
        Assert.False(IxteTo.Utils.ReadSettings(new[] { IxteTo.Utils.PropName_TCPAddress }, out values));
    }
}
