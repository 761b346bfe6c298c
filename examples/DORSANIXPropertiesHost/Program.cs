using System;
using System.Runtime.InteropServices;
using ATPluginInterfaceInterop;
using DORSANIX.TradingPlugin;
using LMAX.Common;

// Does the host's part for the DORSANIX properties window: holds the connection parameters and
// calls SetDefaultProperties, then ShowProperties (the login dialog, for the user to fill in).
class Host : MTPA_HOST_ITradingPlugin
{
    public object ConnectionParams { get; set; }

    static void Print(string step, Host host)
    {
        var p = Utils.FromString<LoginParams>(host.ConnectionParams.ToString());
        Console.WriteLine("{0}: {1} at {2} ({3}), complete: {4}", step, p.User, p.Url, p.Demo ? "demo" : "live", p.IsFull);
    }

    [STAThread]
    static void Main()
    {
        var host = new Host();
        var window = new TradingPluginPropWnd();
        Console.WriteLine("SetDefaultProperties changed the host: {0}", window.SetDefaultProperties(host, new MTPA_MCSymbolInfo2()));
        Print("Defaults", host);
        try
        {
            Console.WriteLine("ShowProperties changed the parameters: {0}", window.ShowProperties(0, host, new MTPA_MCSymbolInfo2()));
            Print("Entered", host);
        }
        catch (COMException)
        {
            Console.WriteLine("Cancelled");
        }
    }
}
