/*
 * Tests PrilabexTradingPlugin against a host that records each callback as a short string. Before
 * each test Broker is reset to one login, demo, and one account, A1, in SEK. The constructor also
 * deletes the plugin's registry key, calls Initialize with the host, and keeps the additional
 * parameters read from an empty byte array for the order calls. Connect arms AnswerPassword before
 * calling the plugin, because connecting asks for the password in a modal dialog. The tests cover
 * parameter serialization, login, account and equity updates, symbol descriptions, real-time
 * subscription counts and order ID mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ATPluginInterfaceInterop;
using Microsoft.Win32;
using Prilabex;
using PrilabexAPI;
using Xunit;

public class PrilabexPluginTests
{
    /// <summary>
    /// Each callback appends one line, such as "AA_BALANCE 1000" for a balance of 1000, so tests
    /// can compare the calls as strings.
    /// </summary>
    class Host : MTPA_HOST_ITradingPluginEvents, MTPA_HOST_ITradingPluginEvents3
    {
        public List<string> Calls = new List<string>();
        public void OnRealTime(string symbol, MTPA_RTPriceType type, double value) { Calls.Add(type + " " + value); }
        public void OnMessage(int trader, MTPA_MessageType type, MTPA_ErrorCodes code, string text) { Calls.Add(type + " " + text); }
        public void OnConnectionState(MTPA_ConnectionState state, string message) { Calls.Add(state.ToString()); }
        public void OnAccountListChanged(string[] accounts) { Calls.Add("accounts " + string.Join(",", accounts)); }
        public void OnAccountUpdates(string account, MTPA_AccountAttribites attribute, double value) { Calls.Add(attribute + " " + value); }
        public void OnAccountUpdatesEx(string account, string name, string value) { Calls.Add(name + " = " + value); }
        public void OnMarketPosition(string symbol, string account, int position, double avg) { Calls.Add("position " + position + " @ " + avg); }
        public void OnPositionUpdates2(string symbol, string account, MTPA_PositionAttribites attribute, double value, string currency) { Calls.Add(attribute + " " + value); }
        public void OnOrderState(string symbol, string account, int id, MTPA_SOrder3 order, MTPA_OrdrsStatus state, int filled, double avg, double last, string brokerID, string message)
        {
            Calls.Add(id + " " + state);
        }
    }

    /// <summary>
    /// This host lacks MTPA_HOST_ITradingPluginEvents3, so Initialize fails with an
    /// InvalidCastException.
    /// </summary>
    class EventsOnlyHost : MTPA_HOST_ITradingPluginEvents
    {
        public void OnRealTime(string symbol, MTPA_RTPriceType type, double value) { }
    }

    /// <summary>
    /// The constructor deletes this key under the current user, so settings saved by an earlier
    /// test are not read back.
    /// </summary>
    const string RegistryKeyName = "Software\\TS Support\\" + ProductPathInfo.ProductPathInfo.ProductName + "\\TraderServer\\Systems\\Prilabex";
    readonly Host m_host = new Host();
    readonly PrilabexTradingPlugin m_plugin = new PrilabexTradingPlugin();
    readonly object m_additional;

    public PrilabexPluginTests()
    {
        Broker.Reset();
        Broker.AddLogin("demo", "secret");
        // Account A1 is given 1000 and 500. The connect test expects a balance of 1000 and a
        // trading power of 1500, the two added together.
        Broker.AddAccount("demo", "A1", "SEK", 1000, 500);
        Registry.CurrentUser.DeleteSubKeyTree(RegistryKeyName, false);
        m_plugin.Initialize(m_host);
        m_additional = m_plugin.DeSerializeTraderAdditionalParams(new byte[0]);
    }

    /// <summary>Answers the password dialog once it shows: types the password and presses OK, or cancels.</summary>
    static void AnswerPassword(string password)
    {
        // Ticks until a QueryPassword form is open, then stops the timer so the dialog is answered
        // only once. A null password presses Cancel, and any other password is typed into
        // m_password before OK is pressed.
        var user = new Timer { Interval = 50 };
        user.Tick += (s, e) =>
        {
            var form = Application.OpenForms.OfType<QueryPassword>().FirstOrDefault();
            if (form == null)
                return;
            user.Stop();
            if (password == null)
                ((IButtonControl)form.CancelButton).PerformClick();
            else
            {
                form.Controls.Find("m_password", true)[0].Text = password;
                ((IButtonControl)form.AcceptButton).PerformClick();
            }
        };
        user.Start();
    }

    void Connect(string password, PrilabexTradingPlugin plugin = null)
    {
        // The answer is armed before Connect. The plugin argument lets a second instance connect
        // with the same client ID.
        AnswerPassword(password);
        (plugin ?? m_plugin).Connect(new SConnectionParams { m_IP = "localhost", m_port = 10000, m_clientID = "demo", m_certificale = "" });
    }

    string Symbol(string name, MTPA_MCSymbolCategories category, DateTime expiry = default(DateTime))
    {
        // For non-futures the expiry stays at default(DateTime).
        return m_plugin.get_BrokerSymbolName(new MTPA_MCSymbolInfo2 { SymbolName = name, SymbolCategory = category, SymbolExpiry = expiry });
    }

    [Fact]
    public void InitializeNeedsVersion3Events()
    {
        Assert.Throws<InvalidCastException>(() => new PrilabexTradingPlugin().Initialize(new EventsOnlyHost()));
    }

    [Fact]
    public void ParametersRoundTripAndFallBack()
    {
        // Every field, including the password, survives a serialize and deserialize round trip,
        // and the last set deserialized becomes ConnParams.
        var connection = new SConnectionParams { m_IP = "h", m_clientID = "c", m_password = "p", m_certificale = "x", m_port = 7, m_debug = true };
        var back = (SConnectionParams)m_plugin.DeSerializeConnectionParams(m_plugin.SerializeConnectionParams(connection));
        Assert.Equal(connection, back);
        Assert.Equal(connection, m_plugin.ConnParams());

        // Bytes that do not deserialize fall back to host localhost and port 10000. Once settings
        // are saved with Utils.SaveSettings, the saved host and port come back instead, but
        // without the password.
        var fallback = (SConnectionParams)m_plugin.DeSerializeConnectionParams(new byte[] { 1 });
        Assert.Equal("localhost", fallback.m_IP);
        Assert.Equal(10000, fallback.m_port);
        Utils.SaveSettings(connection);
        var saved = (SConnectionParams)m_plugin.DeSerializeConnectionParams(new byte[] { 1 });
        Assert.Equal("h", saved.m_IP);
        Assert.Equal(7, saved.m_port);
        Assert.Null(saved.m_password);
        // Additional parameters read from an empty array have both classic options on, time in
        // force 0, and today's date as an OLE Automation date.
        var options = (SAdditionalParams)m_plugin.DeSerializeTraderAdditionalParams(new byte[0]);
        Assert.True(options.m_useSSEClassic && options.m_useOMClassic);

        var additional = (SAdditionalParams)m_additional;
        Assert.Equal(0, additional.m_TimeInForce);
        Assert.Equal(DateTime.Today.ToOADate(), additional.m_OLEDate);
        additional.m_defaultAccount = "A1";
        additional.m_useOMClassic = true;
        // A round trip keeps the changed default account and options, and get_Property then
        // reports A1 for TP_DEFAULT_ACCOUNT.
        var additionalBack = (SAdditionalParams)m_plugin.DeSerializeTraderAdditionalParams(m_plugin.SerializeTraderAdditionalParams(additional));
        Assert.Equal(additional, additionalBack);
        Assert.Equal(additional, m_plugin.AddiParams());
        Assert.Equal("A1", m_plugin.get_Property(1, additional, MTPA_TraderProperties.TP_DEFAULT_ACCOUNT));
        Assert.Equal(new[] { 1, 2, 3 }, m_plugin.get_SupportedTIFs(MTPA_OrdrCtgry.OC_LIMIT));
    }

    [Fact]
    public void ConnectAsksPasswordAndFetchesAccounts()
    {
        // A successful login reports the account list, the balance and the trading power, shown
        // with the kr sign of SEK, and CS_CONNECTED is the last call. Disconnect empties Accounts.
        Connect("secret");
        Assert.True(m_plugin.IsConnected);
        Assert.Equal(new[] { "A1" }, m_plugin.Accounts);
        Assert.Contains("accounts A1", m_host.Calls);
        Assert.Equal("CS_CONNECTED", m_host.Calls.Last());
        Assert.Contains("AA_BALANCE 1000", m_host.Calls);
        Assert.Contains("Trading Power = kr 1500", m_host.Calls);

        m_plugin.Disconnect();
        Assert.False(m_plugin.IsConnected);
        Assert.Empty(m_plugin.Accounts);
    }

    [Fact]
    public void CancelledOrRefusedLoginLeavesDisconnected()
    {
        // A cancelled prompt reports only CS_DISCONNECTED. The wrong password then adds, as the
        // second call, an MT_ERROR naming the client, host and port.
        Connect(null);
        Assert.Equal(new[] { "CS_DISCONNECTED" }, m_host.Calls);
        Connect("wrong");
        Assert.False(m_plugin.IsConnected);
        Assert.Equal("MT_ERROR Login of demo at localhost:10000 refused", m_host.Calls[1]);
    }

    [Fact]
    public void EquityIsBalanceLessInvestedPlusOpenPL()
    {
        // Equity is derived: a balance of 10000, minus 4000 invested, plus 500 open P/L gives
        // 6500, reported right after the open P/L update.
        m_plugin.OnAccountTotalBalance("A9", 10000);
        m_plugin.OnAccountUpdateInvested("A9", 4000);
        m_plugin.OnAccountUpdateOpenPL("A9", 500);
        Assert.Equal("AA_EQUITY 6500", m_host.Calls.Last());
        // The Cash update is reported as a named balance with its currency. The later Margin
        // update adds no call after it.
        m_plugin.OnAccountUpdate("A9", "USD", 12.5, "Cash");
        m_plugin.OnAccountUpdate("A9", "USD", 1, "Margin");
        Assert.Equal("Balance (USD) = $ 12.5", m_host.Calls.Last());
    }

    [Fact]
    public void SymbolDescriptionsBuildAndParseBack()
    {
        // "ERIC B.SSE" gives underlying "ERIC B" and the market chosen while m_useSSEClassic is
        // on. Parsing the description back restores the name, a price scale of 0.01 and a minimum
        // move of 1.
        string stock = Symbol("ERIC B.SSE", MTPA_MCSymbolCategories.SC_STOCK);
        Assert.Equal("instrument_id={underlying=ERIC B|market=INET Nordic FIX|kind=Spot}", stock);
        var info = m_plugin.get_MCSymbolInfo(stock);
        Assert.Equal("ERIC B.SSE", info.SymbolName);
        Assert.Equal(0.01, info.PriceScale);
        Assert.Equal(1, info.MinMove);

        // "OMXS309X.OM" gives underlying OMXS30, market "OM Sweden" and an expiry written as
        // yyyy-MM-dd. Parsing it back restores the future category and the expiry.
        string future = Symbol("OMXS309X.OM", MTPA_MCSymbolCategories.SC_FUTURE, new DateTime(2027, 3, 19));
        Assert.Equal("instrument_id={underlying=OMXS30|market=OM Sweden|kind=Future|expirydate=2027-03-19}", future);
        var futureInfo = m_plugin.get_MCSymbolInfo(future);
        Assert.Equal(MTPA_MCSymbolCategories.SC_FUTURE, futureInfo.SymbolCategory);
        Assert.Equal(new DateTime(2027, 3, 19), futureInfo.SymbolExpiry);

        var classic = (SAdditionalParams)m_additional;
        classic.m_useSSEClassic = false;
        // Serializing the additional parameters with m_useSSEClassic off is enough to change the
        // market in later stock descriptions. The returned bytes are not used.
        m_plugin.SerializeTraderAdditionalParams(classic);
        Assert.Contains("market=INET Nordic Equities", Symbol("ERIC B.SSE", MTPA_MCSymbolCategories.SC_STOCK));
    }

    [Fact]
    public void RealTimeIsCountedPerInstrument()
    {
        Connect("secret");
        string symbol = Symbol("ABB.SSE", MTPA_MCSymbolCategories.SC_STOCK);
        // Subscriptions are counted. Two subscribes and one unsubscribe leave the symbol
        // subscribed, so one feed gives an ask call and a bid call. The second unsubscribe brings
        // the count to zero, and the next feed adds no calls.
        m_plugin.SubscribeToRT(symbol);
        m_plugin.SubscribeToRT(symbol);
        m_plugin.UnsubscribeFromRT(symbol);
        m_host.Calls.Clear();
        Broker.FeedPrice(symbol, 10.5, 10.4);
        Assert.Equal(new[] { "RTP_ASK 10.5", "RTP_BID 10.4" }, m_host.Calls);
        m_plugin.UnsubscribeFromRT(symbol);
        Broker.FeedPrice(symbol, 11, 10.9);
        Assert.Equal(2, m_host.Calls.Count);
    }

    [Fact]
    public void OrdersGoThroughTheIDMap()
    {
        Connect("secret");
        string symbol = Symbol("ABB.SSE", MTPA_MCSymbolCategories.SC_STOCK);
        // With the ask at 10.5, a buy limit at 10 stays open. The first ID the plugin hands to the
        // host is 10000000, mapped to the broker's order.
        Broker.FeedPrice(symbol, 10.5, 10.4);
        var limit = new MTPA_SOrder3 { Action = MTPA_OrdrActn.OA_BUY, Category = MTPA_OrdrCtgry.OC_LIMIT, Quantity = 10, LimitPrice = 10 };
        int id = m_plugin.PlaceOrder(1, symbol, "A1", m_additional, limit);
        Assert.Equal(10000000, id);
        Assert.Contains(id + " OT_NEW", m_host.Calls);

        limit.LimitPrice = 11;
        // Raising the limit to 11, above the ask, fills the order, and the host gets a position of
        // 10 at 11.
        m_plugin.ModifyOrder(1, id, symbol, "A1", m_additional, limit, (MTPA_ModifiableOrderFields)1);
        Assert.Contains(id + " OT_FILLED", m_host.Calls);
        Assert.Contains("position 10 @ 11", m_host.Calls);

        // An ID the map never handed out throws a COMException. An order for an unknown account
        // returns -1 instead of throwing.
        Assert.Throws<COMException>(() => m_plugin.CancelOrder(1, 12345));
        int second = m_plugin.PlaceOrder(1, symbol, "A1", m_additional, limit = new MTPA_SOrder3 { Action = MTPA_OrdrActn.OA_SELL, Category = MTPA_OrdrCtgry.OC_LIMIT, Quantity = 10, LimitPrice = 20 });
        m_plugin.CancelOrder(1, second);
        Assert.Equal(second + " OT_CANCELLED", m_host.Calls.Last());
        Assert.Equal(-1, m_plugin.PlaceOrder(1, symbol, "unknown", m_additional, limit));
    }

    [Fact]
    public void AnotherConnectionOfTheClientGetsItsOpenOrdersAndHandsOutNewIDs()
    {
        Connect("secret");
        string symbol = Symbol("ABB.SSE", MTPA_MCSymbolCategories.SC_STOCK);
        var limit = new MTPA_SOrder3 { Action = MTPA_OrdrActn.OA_BUY, Category = MTPA_OrdrCtgry.OC_LIMIT, Quantity = 1, LimitPrice = 1 };
        int first = m_plugin.PlaceOrder(1, symbol, "A1", m_additional, limit);

        var host = new Host();
        var other = new PrilabexTradingPlugin();
        other.Initialize(host);
        Connect("secret", other);
        // A second instance connecting as the same client receives the open order under the same
        // ID. The next ID it hands out must differ from that one.
        Assert.Contains(first + " OT_NEW", host.Calls);
        Assert.NotEqual(first, other.PlaceOrder(1, symbol, "A1", m_additional, limit));
    }

    [Fact]
    public void AtMostFiveOrdersOrModifiesASecond()
    {
        Connect("secret");
        string symbol = Symbol("ABB.SSE", MTPA_MCSymbolCategories.SC_STOCK);
        var order = new MTPA_SOrder3 { Action = MTPA_OrdrActn.OA_BUY, Category = MTPA_OrdrCtgry.OC_LIMIT, Quantity = 1, LimitPrice = 1 };
        // Five requests in quick succession are accepted. A sixth, whether a new order or a modify
        // of ID 10000000, is refused with a COMException.
        for (int i = 0; i < 5; i++)
            m_plugin.PlaceOrder(1, symbol, "A1", m_additional, order);
        Assert.Throws<COMException>(() => m_plugin.PlaceOrder(1, symbol, "A1", m_additional, order));
        Assert.Throws<COMException>(() => m_plugin.ModifyOrder(1, 10000000, symbol, "A1", m_additional, order, (MTPA_ModifiableOrderFields)1));
    }
}
