using System;
using System.Runtime.InteropServices;
using ATPluginInterfaceInterop;
using PrireVio;

// Does the host's part for the BridaRo properties window: holds the connection parameters and
// calls SetDefaultProperties, ShowProperties (the settings dialog, for the user to fill in) and
// SetDefaultProperties again.
class Host : MTPA_HOST_ITradingPlugin
{
    public object ConnectionParams { get; set; }

    static void Print(string step, object value)
    {
        var p = (SConnectionParams)value;
        Console.WriteLine("{0}: TCP {1}:{2}, HTTP {3}:{4}", step, p.m_IP, p.m_port, p.m_http_IP, p.m_http_port);
    }

    [STAThread]
    static void Main()
    {
        var host = new Host();
        var window = new BridaRoPropertiesWindow();
        window.SetDefaultProperties(host, new MTPA_MCSymbolInfo2());
        Print("Defaults", host.ConnectionParams);
        try
        {
            window.ShowProperties(0, host, new MTPA_MCSymbolInfo2());
            Print("Entered", host.ConnectionParams);
        }
        catch (COMException e)
        {
            Console.WriteLine("Cancelled (HRESULT {0})", e.ErrorCode);
        }
        window.SetDefaultProperties(host, new MTPA_MCSymbolInfo2());
        Print("Defaults", host.ConnectionParams);
    }
}
