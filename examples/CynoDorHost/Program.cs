using System;
using System.Threading;
using CynoDor;
using CynoDor.BridaRoServiceRef;
using DorroNia;

// Does the host's part for the BridaRo data-feed plug-in: runs the BridaRo service stand-in,
// creates the plug-in, subscribes a DOM and places orders; the plug-in hands the DOM to this
// listener and logs the rest to the console.
class Host : ItsSupplierListener
{
    public void DataChanged(int id, object data)
    {
        // The cast expects every DataChanged call to carry a DOMData; any other object throws
        // InvalidCastException.
        var dom = (DOMData)data;
        Console.WriteLine("DOM {0}, op {1}:", id, dom.OpCode);
        foreach (var row in dom.ItemRecs)
            Console.WriteLine("  {0} {1} x {2}", row.Exchange, row.Price, row.Quantity);
    }
    /// <summary>
    /// The other listener calls do nothing, so only DOM data reaches the console.
    /// </summary>
    public void Update(int id) { }
    public void Complete(int id) { }
    public void Status(int id, int mode, int date, int time, int status) { }
    public void StatusLine(int id, object data, int mask) { }

    static void Main()
    {
        var service = new BridaRoService.BridaRoService();
        var serviceHost = BridaRoService.BridaRoService.Start(service);
        // The service is seeded before the plug-in connects, with the same user, password, account
        // and symbol that the later calls use.
        service.AddLogin("demo", "secret");
        service.AddAccount("ACC1", "USD", 10000);
        service.AddTicker("ES#H7", "ESH7");

        using (var plugin = new DataFeedPlugin())
        {
            Console.WriteLine("Connect: {0}", plugin.Service.Connect(new ConnectionParams { User = "demo", Pass = "secret" }));
            Console.WriteLine("Accounts: {0}", string.Join(", ", plugin.Service.AccountsList()));
            plugin.Service.OrderUpdatesSubscribe("ACC1");
            plugin.Service.BalanceUpdatesSubscribe("ACC1");
            plugin.Service.MarketPositionUpdatesSubscribe("ACC1");

            ItsSupplierDOM dom = plugin;
            // TransactionId 7 is the id that UnsubscribeDOM passes at the end.
            dom.SubscribeDOM(new Host(), new SDOMRequest { TransactionId = 7, SymbolName = "ES#H7", Description = "ESH7", NumRows = 2 });
            service.FeedDOM("ES#H7", 1, new[] { new ItemRec { Exchange = "CME", Price = 4500.25, Quantity = 12 }, new ItemRec { Exchange = "CME", Price = 4500.5, Quantity = 9 } });
            service.FeedQuote("ES#H7", DateTime.Now, 4500.5, 4500.25, 9, 12);

            // The limit order is cancelled by the id that PlaceOrder returns; the second order
            // sets no LimitPrice.
            int limit = plugin.Service.PlaceOrder("ES#H7", "ACC1", new Order { Action = 1, Quantity = 2, LimitPrice = 4490 });
            Console.WriteLine("Limit order {0}, cancelled: {1}", limit, plugin.Service.CancelOrder(limit));
            Console.WriteLine("Market order {0}", plugin.Service.PlaceOrder("ES#H7", "ACC1", new Order { Action = 1, Quantity = 2 }));
            // Pauses 500 ms before the DOM is unsubscribed and the plug-in is disposed.
            Thread.Sleep(500);
            dom.UnsubscribeDOM(7);
        }
        // The service host closes only after the using block has disposed the plug-in.
        serviceHost.Close();
    }
}
