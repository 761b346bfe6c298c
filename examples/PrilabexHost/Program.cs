/*
 * Plays the host of the Prilabex trading plug-in in a console: Host receives the plug-in's
 * callbacks and prints each one, and Main drives the plug-in. Main first gives the Broker class a
 * login and an account, then initializes the plug-in with a Host, saves connection settings and
 * connects, with a timer answering the plug-in's password dialog. It then maps a symbol both ways,
 * subscribes to real time and feeds prices. It places a limit order and cancels it, places a
 * market order, and finally disconnects and uninitializes.
 */
using System;
using System.Windows.Forms;
using ATPluginInterfaceInterop;
using PrilabexAPI;
using Prilabex;

// Does the host's part for the Prilabex plug-in: prints what the plug-in tells it, and drives it
// through connect, symbol mapping, real time and one order placed and cancelled, one filled.
class Host : MTPA_HOST_ITradingPluginEvents, MTPA_HOST_ITradingPluginEvents3
{
    public void OnRealTime(string symbol, MTPA_RTPriceType type, double value) { Console.WriteLine("RT {0} {1} {2}", symbol, type, value); }
    public void OnMessage(int trader, MTPA_MessageType type, MTPA_ErrorCodes code, string text) { Console.WriteLine("Message {0}: {1}", type, text); }
    public void OnConnectionState(MTPA_ConnectionState state, string message) { Console.WriteLine("Connection {0}", state); }
    public void OnAccountListChanged(string[] accounts) { Console.WriteLine("Accounts {0}", string.Join(", ", accounts)); }
    public void OnAccountUpdates(string account, MTPA_AccountAttribites attribute, double value) { Console.WriteLine("Account {0} {1} = {2}", account, attribute, value); }
    public void OnAccountUpdatesEx(string account, string name, string value) { Console.WriteLine("Account {0} {1} = {2}", account, name, value); }
    public void OnMarketPosition(string symbol, string account, int position, double avg) { Console.WriteLine("Position {0} {1}: {2} @ {3}", account, symbol, position, avg); }
    public void OnPositionUpdates2(string symbol, string account, MTPA_PositionAttribites attribute, double value, string currency) { Console.WriteLine("Position {0} {1} {2} = {3} {4}", account, symbol, attribute, value, currency); }
    public void OnOrderState(string symbol, string account, int id, MTPA_SOrder3 order, MTPA_OrdrsStatus state, int filled, double avg, double last, string brokerID, string message)
    {
        Console.WriteLine("Order {0} ({1}) {2} {3} x{4}: {5}, filled {6} @ {7} {8}", id, brokerID, order.Action, order.Category, order.Quantity, state, filled, avg, message);
    }

    /// <summary>
    /// Windows Forms and the plug-in's dialogs need the main thread to be a single-threaded
    /// apartment.
    /// </summary>
    [STAThread]
    static void Main()
    {
        // This is the same password the timer types into the dialog below, and DEMO1 is the
        // account that both orders use.
        Broker.AddLogin("demo", "secret");
        Broker.AddAccount("demo", "DEMO1", "SEK", 100000, 50000);

        var plugin = new PrilabexTradingPlugin();
        plugin.Initialize(new Host());
        // The settings the properties window saved; the host holds no parameters yet.
        Utils.SaveSettings(new SConnectionParams { m_IP = "localhost", m_port = 10000, m_clientID = "demo", m_certificale = "" });
        // Empty arrays are passed as the stored streams. The objects that come back go unchanged
        // to Connect and to both PlaceOrder calls.
        var connection = plugin.DeSerializeConnectionParams(new byte[0]);
        var additional = plugin.DeSerializeTraderAdditionalParams(new byte[0]);

        // The user types the password into the plug-in's dialog and presses OK.
        var user = new Timer { Interval = 200 };
        user.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms)
                if (form is QueryPassword)
                {
                    // Stopped first so that no later tick types into a dialog again. Find also
                    // searches child controls, and indexing its result throws if the form has no
                    // control of that name.
                    user.Stop();
                    form.Controls.Find("m_password", true)[0].Text = "secret";
                    ((IButtonControl)form.AcceptButton).PerformClick();
                    // Leaves the loop at once, because the click may close the form and change
                    // OpenForms while it is being enumerated.
                    return;
                }
        };
        user.Start();
        plugin.Connect(connection);
        Console.WriteLine("Connected: {0}", plugin.IsConnected);

        var info = new MTPA_MCSymbolInfo2 { SymbolName = "ERIC B.SSE", SymbolCategory = MTPA_MCSymbolCategories.SC_STOCK };
        string symbol = plugin.get_BrokerSymbolName(info);
        // Prints the platform name, the broker name, and the platform name got back from the
        // broker name, so a mismatch shows up on one line.
        Console.WriteLine("Symbol {0} -> {1} -> {2}", info.SymbolName, symbol, plugin.get_MCSymbolInfo(symbol).SymbolName);
        plugin.SubscribeToRT(symbol);
        Broker.FeedPrice(symbol, 71.5, 71.4);

        var limit = new MTPA_SOrder3 { Action = MTPA_OrdrActn.OA_BUY, Category = MTPA_OrdrCtgry.OC_LIMIT, Quantity = 100, LimitPrice = 70 };
        // -2 is passed as the trader ID for both orders and for the cancel. The ID returned here
        // is the one CancelOrder takes.
        int id = plugin.PlaceOrder(-2, symbol, "DEMO1", additional, limit);
        Console.WriteLine("Placed limit order {0}", id);
        plugin.CancelOrder(-2, id);

        var market = new MTPA_SOrder3 { Action = MTPA_OrdrActn.OA_BUY, Category = MTPA_OrdrCtgry.OC_MARKET, Quantity = 100 };
        Console.WriteLine("Placed market order {0}", plugin.PlaceOrder(-2, symbol, "DEMO1", additional, market));
        Broker.FeedPrice(symbol, 72.5, 72.4);
        plugin.Disconnect();
        Console.WriteLine("Connected: {0}", plugin.IsConnected);
        try
        {
            plugin.Uninitialize();
        }
        catch (ArgumentException e)
        {
            // Mono releases no managed object as a COM object.
            Console.WriteLine("Uninitialize: {0}", e.Message);
        }
    }
}
