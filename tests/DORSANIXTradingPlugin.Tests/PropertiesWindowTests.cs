/*
 * Checks how TradingPluginPropWnd moves login parameters between a host object, the "Trading"
 * parameters saved in ParamsStorage, and the login dialog. The Host stub keeps its connection
 * parameters as a string and parses them back with Utils.FromString, so each assertion sees
 * exactly what the window wrote. The constructor saves a complete parameter set before each test.
 * AnswerDialog is armed before every call that shows the dialog, because its timer only fires
 * while that call pumps messages.
 */
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ATPluginInterfaceInterop;
using DORSANIX.TradingPlugin;
using LMAX.Common;
using Xunit;

public class PropertiesWindowTests
{
    class Host : MTPA_HOST_ITradingPlugin
    {
        public object ConnectionParams { get; set; }
        public LoginParams Params { get { return Utils.FromString<LoginParams>(ConnectionParams.ToString()); } }
    }

    readonly Host m_host = new Host();
    readonly TradingPluginPropWnd m_window = new TradingPluginPropWnd();
    readonly LoginParams m_saved = new LoginParams { Url = "https://localhost/broker", User = "saved", Password = "p" };

    public PropertiesWindowTests()
    {
        ParamsStorage.Save("Trading", m_saved);
    }

    /// <summary>Once the login dialog shows, checks what it opened with, types a user and presses OK, or cancels.</summary>
    static void AnswerDialog(string expectedUser, string user)
    {
        // A WinForms timer ticks on the UI message loop, so it can find and answer the dialog
        // while ShowProperties waits on it. Ticks before the dialog opens return early, and
        // stopping on the first hit keeps the answer from being given twice.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            var form = Application.OpenForms.OfType<LoginParamsDlg>().FirstOrDefault();
            if (form == null)
                return;
            timer.Stop();
            // The user field is found by control name, searching nested controls. Its text shows
            // which parameters the dialog opened with.
            var field = form.Controls.Find("m_user", true)[0];
            Assert.Equal(expectedUser, field.Text);
            if (user == null)
                ((IButtonControl)form.CancelButton).PerformClick();
            else
            {
                field.Text = user;
                ((IButtonControl)form.AcceptButton).PerformClick();
            }
        };
        timer.Start();
    }

    [Fact]
    public void ShowPropertiesStoresTheDialogsParametersInTheHost()
    {
        // Host parameters that do not parse make the dialog open with the saved set, user "saved".
        // Pressing OK stores the typed user both in the host and in ParamsStorage, while the URL
        // and password still come from the saved set.
        m_host.ConnectionParams = "not parameters";
        AnswerDialog("saved", "typed");
        Assert.True(m_window.ShowProperties(0, m_host, new MTPA_MCSymbolInfo2()));
        Assert.Equal(new LoginParams { Url = m_saved.Url, User = "typed", Password = "p" }, m_host.Params);
        Assert.Equal("typed", ParamsStorage.Load("Trading").User);

        // Pressing OK with nothing changed makes ShowProperties return false, so its result
        // reports whether the parameters changed.
        AnswerDialog("typed", "typed");
        Assert.False(m_window.ShowProperties(0, m_host, new MTPA_MCSymbolInfo2()));
    }

    [Fact]
    public void CancelReachesTheHostAsCOMException()
    {
        m_host.ConnectionParams = Utils.AsString(new LoginParams { User = "host" });
        AnswerDialog("host", null);
        // Cancel reaches the host as a COMException, and the host's parameters are left as they
        // were.
        Assert.Throws<COMException>(() => m_window.ShowProperties(0, m_host, new MTPA_MCSymbolInfo2()));
        Assert.Equal("host", m_host.Params.User);
    }

    [Fact]
    public void DefaultPropertiesKeepCompleteHostParametersOnly()
    {
        var complete = new LoginParams { Url = "u", User = "host", Password = "x" };
        m_host.ConnectionParams = Utils.AsString(complete);
        // Complete host parameters are kept and the call returns false. Parameters that lack a URL
        // or password, or are null, are replaced by the saved set and the call returns true.
        Assert.False(m_window.SetDefaultProperties(m_host, new MTPA_MCSymbolInfo2()));
        Assert.Equal(complete, m_host.Params);

        m_host.ConnectionParams = Utils.AsString(new LoginParams { User = "host" });
        Assert.True(m_window.SetDefaultProperties(m_host, new MTPA_MCSymbolInfo2()));
        Assert.Equal(m_saved, m_host.Params);

        m_host.ConnectionParams = null;
        Assert.True(m_window.SetDefaultProperties(m_host, new MTPA_MCSymbolInfo2()));
        Assert.Equal(m_saved, m_host.Params);

        // Given MTPA_MCSymbolInfo instead of MTPA_MCSymbolInfo2, both methods return false and
        // change nothing the test checks.
        Assert.False(m_window.SetDefaultProperties(m_host, new MTPA_MCSymbolInfo()));
        Assert.False(m_window.ShowProperties(0, m_host, new MTPA_MCSymbolInfo()));
    }
}
