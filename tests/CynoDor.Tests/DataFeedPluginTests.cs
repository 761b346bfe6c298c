/*
 * Starts an in-process BridaRoService host with one login, account ACC1 holding 1000 EUR and
 * ticker ES#H7, captures Console output in a StringWriter, then drives a DataFeedPlugin against
 * that host. xUnit builds a fresh instance for each test, so each test gets its own host and
 * plugin, and Dispose tears them down. Results that come back through callbacks are checked only
 * as lines in the captured output, which WaitForLog polls for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using CynoDor;
using CynoDor.BridaRoServiceRef;
using DorroNia;
using Xunit;

public class DataFeedPluginTests : IDisposable
{
    /// <summary>
    /// Records each DOM row as "id: price x quantity #ReqID". The rows arrive while the test thread
    /// sleeps and polls, so Calls is locked while it is written.
    /// </summary>
    class Listener : ItsSupplierListener
    {
        public List<string> Calls = new List<string>();
        public void DataChanged(int id, object data)
        {
            lock (Calls)
                foreach (var row in ((DOMData)data).ItemRecs)
                    Calls.Add(id + ": " + row.Price + " x " + row.Quantity + " #" + row.ReqID);
        }
        public void Update(int id) { }
        public void Complete(int id) { }
        public void Status(int id, int mode, int date, int time, int status) { }
        public void StatusLine(int id, object data, int mask) { }
    }

    readonly BridaRoService.BridaRoService m_service = new BridaRoService.BridaRoService();
    readonly ServiceHost m_serviceHost;
    readonly StringWriter m_log = new StringWriter();
    /// <summary>
    /// Kept so that Dispose can restore the console. Otherwise later output would keep going into
    /// this instance's writer.
    /// </summary>
    readonly TextWriter m_console = Console.Out;
    readonly DataFeedPlugin m_plugin;

    public DataFeedPluginTests()
    {
        m_serviceHost = BridaRoService.BridaRoService.Start(m_service);
        m_service.AddLogin("demo", "secret");
        m_service.AddAccount("ACC1", "EUR", 1000);
        m_service.AddTicker("ES#H7", "ESH7");
        // Synchronized because callbacks write while the test reads ToString. Output is redirected
        // before the plugin is constructed, so everything the plugin logs is captured.
        Console.SetOut(TextWriter.Synchronized(m_log));
        m_plugin = new DataFeedPlugin();
    }

    public void Dispose()
    {
        m_plugin.Dispose();
        m_serviceHost.Abort();
        Console.SetOut(m_console);
    }

    /// <summary>Callbacks come one way, so what they log shows up a little later.</summary>
    void WaitForLog(string text)
    {
        // Polls for at most 100 × 50 ms, about five seconds, then asserts, so a line that never
        // comes fails instead of hanging.
        for (int i = 0; i < 100 && !m_log.ToString().Contains(text); i++)
            Thread.Sleep(50);
        Assert.Contains(text, m_log.ToString());
    }

    [Fact]
    public void OperationsReachTheServiceAndCallbacksTheLog()
    {
        var service = m_plugin.Service;
        Assert.False(service.Connect(new ConnectionParams { User = "demo", Pass = "wrong" }));
        Assert.True(service.Connect(new ConnectionParams { User = "demo", Pass = "secret" }));
        WaitForLog("Connection state 1");
        Assert.Equal(new[] { "ACC1" }, service.AccountsList());
        Assert.Equal("ESH7", service.SymbolByHash("ES#H7").ticker);
        // A hash the service does not know gives null.
        Assert.Null(service.SymbolByHash("NQ#H7"));
        service.AddTicker("NQ#H7", "NQH7");
        // The lowercase query is expected to match both ES#H7 and the NQ#H7 added just above.
        service.SearchSymbols("h7");
        WaitForLog("Search h7: 2 symbols");

        service.OrderUpdatesSubscribe("ACC1");
        service.BalanceUpdatesSubscribe("ACC1");
        service.MarketPositionUpdatesSubscribe("ACC1");
        WaitForLog("Balance ACC1: 1000");
        service.DataSubscribe(new Symbol { symbol_hash = "ES#H7" });
        // The expected line below shows the argument order: 10.5 is the ask with size 3, and 10 is
        // the bid with size 4.
        m_service.FeedQuote("ES#H7", new DateTime(2027, 1, 4, 9, 30, 0), 10.5, 10, 3, 4);
        WaitForLog("Quote ES#H7 bid 10 x 4 ask 10.5 x 3");

        int limit = service.PlaceOrder("ES#H7", "ACC1", new Order { Action = 1, Quantity = 2, LimitPrice = 9 });
        // The limit at 9 stays unfilled (filled 0 in the log), so the first cancel succeeds and a
        // second one returns false.
        Assert.True(service.CancelOrder(limit));
        Assert.False(service.CancelOrder(limit));
        WaitForLog("Order " + limit + " ACC1 ES#H7: action 1 q 2 filled 0 limit 9 stop 0 at 0, state 3");
        int market = service.PlaceOrder("ES#H7", "ACC1", new Order { Action = 1, Quantity = 2 });
        WaitForLog("Order " + market + " ACC1 ES#H7: action 1 q 2 filled 2 limit 0 stop 0 at 10.5, state 2");
        WaitForLog("Position ACC1 ES#H7: 2 at 10.5");
        // The market order fills 2 at the ask of 10.5, so the balance goes from 1000 to 1000 − 2 ×
        // 10.5 = 979.
        WaitForLog("Balance ACC1: 979");
        // An unknown account gives -1 rather than an exception.
        Assert.Equal(-1, service.PlaceOrder("ES#H7", "ACC9", new Order { Action = 1, Quantity = 2 }));

        service.HistorySubscribe(new Symbol { symbol_hash = "ES#H7" }, 5, 0, 1, new DateTime(2027, 1, 4), new DateTime(2027, 1, 5), "");
        // The single tick is the quote fed earlier, which lies inside the requested range.
        WaitForLog("History 5: 1 ticks");
    }

    [Fact]
    public void TickQuantityIsReadUnderTheServiceMemberName()
    {
        // The element is qTick while the property is QTick. The namespace has to match the
        // service's data contract, or the serializer skips the members.
        const string message = "<RTTick xmlns=\"http://schemas.datacontract.org/2004/07/BridaRo.WCFService\"><price>10.5</price><qTick>3</qTick></RTTick>";
        var tick = (RTTick)new DataContractSerializer(typeof(RTTick)).ReadObject(XmlReader.Create(new StringReader(message)));
        Assert.Equal(3, tick.QTick);
    }

    [Fact]
    public void DOMGoesToItsListenerByTransactionID()
    {
        ItsSupplierDOM dom = m_plugin;
        var listener = new Listener();
        dom.SubscribeDOM(listener, new SDOMRequest { TransactionId = 7, SymbolName = "ES#H7" });
        // The fed row sets no ReqID, yet "#7" is expected: the row reaches the listener carrying
        // the subscription's transaction ID.
        m_service.FeedDOM("ES#H7", 1, new[] { new ItemRec { Price = 10, Quantity = 4 } });
        for (int i = 0; i < 100 && listener.Calls.Count == 0; i++)
            Thread.Sleep(50);
        Assert.Equal(new[] { "7: 10 x 4 #7" }, listener.Calls);

        dom.UnsubscribeDOM(7);
        m_service.FeedDOM("ES#H7", 1, new[] { new ItemRec { Price = 11, Quantity = 1 } });
        // No event arrives to poll for, so the test waits a fixed time. The count must still be
        // one.
        Thread.Sleep(300);
        Assert.Single(listener.Calls);
    }
}
