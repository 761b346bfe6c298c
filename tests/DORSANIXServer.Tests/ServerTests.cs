/*
 * Tests the DORSANIX server side through CoreAccessor and through its remoting endpoint. The tests
 * cover sharing of server cores per login, connecting, placing and cancelling orders, refused
 * logins, and the periodic account-balance updates. The static constructor seeds Broker with
 * account 77 in EUR and a price for instrument 9, so every test that logs in as trader with pw
 * sees that account. Each test disposes the servers it takes from an accessor, and the sharing
 * test shows that this is what releases a core.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Com.Lmax.Api;
using DORSANIX.Server;
using LMAX.Common;
using Xunit;

public class ServerTests
{
    static readonly LoginParams Login = new LoginParams { Url = "https://localhost/broker", User = "trader", Password = "pw" };

    /// <summary>
    /// Runs once, before the first test in the class. The order test relies on the price 2.5 here:
    /// a limit buy at 2 is expected to stay WORKING, and a stop buy at 2.6 is expected to fill only
    /// after the price is set to 2.7.
    /// </summary>
    static ServerTests()
    {
        Broker.AddAccount("trader", "pw", 77, "EUR", 5000);
        Broker.SetPrice(9, 2.5m);
    }

    [Fact]
    public void ConfigureServesTheAccessorOverRemoting()
    {
        string id = Configurator.Configure();
        Assert.True(ServerSide.Value);
        var accessor = (ILMAXServerAccessor)Activator.GetObject(typeof(ILMAXServerAccessor), "ipc://DORSANIX_" + id + "/CoreAccessor");
        // A login with only a user is enough to get a server, and that server stays DISCONNECTED
        // until Connect is called.
        using (ILMAXServer server = accessor.Server(new LoginParams { User = "remote" }))
            Assert.Equal(ConnectionState.DISCONNECTED, server.Connection.State);
    }

    [Fact]
    public void CoresAreSharedPerLoginAndRemovedWithTheLastReference()
    {
        var accessor = new CoreAccessor();
        // Equal login parameters give the same object, so the core is shared and counted. The
        // first Dispose leaves the connection in place for the other holder, and only after the
        // last Dispose does a new request build a fresh server and connection.
        var first = accessor.Server(new LoginParams { User = "shared" });
        var second = accessor.Server(new LoginParams { User = "shared" });
        Assert.Same(first, second);
        Assert.NotSame(first, accessor.Server(new LoginParams { User = "other" }));
        var connection = first.Connection;
        first.Dispose();
        Assert.Same(connection, second.Connection);
        second.Dispose();
        var third = accessor.Server(new LoginParams { User = "shared" });
        Assert.NotSame(first, third);
        Assert.NotSame(connection, third.Connection);

        // Two reads of DefaultServer are expected to share one connection, and the using disposes
        // both of them.
        using (ILMAXServer wrapper = accessor.DefaultServer, another = accessor.DefaultServer)
            Assert.Same(wrapper.Connection, another.Connection);
    }

    [Fact]
    public void ConnectTradeAndDisconnect()
    {
        using (ILMAXServer server = new CoreAccessor().Server(Login))
        {
            server.Connection.Connect();
            Assert.Equal(ConnectionState.CONNECTED, server.Connection.State);
            var account = server.TradingData.Accounts.GetByID("77");
            Assert.Equal("EUR", account.Currency);

            // PlaceOrder returns the order ID followed by "@" and the instrument ID. For example,
            // "123@9" becomes "123" once the last two characters are cut, which works only because
            // the instrument ID has one digit. CancelOrder takes the full returned string.
            string limit = server.Trading.PlaceOrder(new OrderPlaceParams { InstrumentID = 9, Category = OrderCategory.LIMIT, Price = 2, Quantity = 3, Buy = true });
            Assert.EndsWith("@9", limit);
            string limitID = limit.Substring(0, limit.Length - 2);
            Assert.Equal("WORKING", server.TradingData.Orders.GetByID(limitID).State);
            server.Trading.CancelOrder(limit);
            Assert.Equal("CANCELLED", server.TradingData.Orders.GetByID(limitID).State);
            // Cancelling an order that is already CANCELLED is expected to throw.
            Assert.Throws<LMAXException>(() => server.Trading.CancelOrder(limit));

            string stop = server.Trading.PlaceOrder(new OrderPlaceParams { InstrumentID = 9, Category = OrderCategory.STOP, Price = 2.6, Quantity = 3, Buy = true });
            Broker.SetPrice(9, 2.7m);
            Assert.Equal("FILLED", server.TradingData.Orders.GetByID(stop.Split('@')[0]).State);
            Assert.Equal(3, server.TradingData.Positions.GetByID("9").OpenQuantity);

            // Disconnect is expected to clear accounts, orders and positions, so no cached trading
            // data outlives the session.
            server.Connection.Disconnect();
            Assert.Empty(server.TradingData.Accounts.Items);
            Assert.Empty(server.TradingData.Orders.Items);
            Assert.Empty(server.TradingData.Positions.Items);
        }
    }

    [Fact]
    public void RefusedCategoryAndLoginAndUnparsableID()
    {
        using (ILMAXServer server = new CoreAccessor().Server(Login))
        {
            server.Connection.Connect();
            // A STOP_LIMIT order still returns an ID string, but no order is kept under that ID,
            // so the category is refused without an exception.
            string id = server.Trading.PlaceOrder(new OrderPlaceParams { InstrumentID = 9, Category = OrderCategory.STOP_LIMIT, Quantity = 1 });
            Assert.EndsWith("@9", id);
            Assert.Null(server.TradingData.Orders.GetByID(id.Split('@')[0]));
            Assert.Empty(server.TradingData.Orders.Items);
            // A string with no "@" part cannot be parsed as an order ID, and cancelling it throws.
            Assert.Throws<LMAXException>(() => server.Trading.CancelOrder("no order"));
        }
        // A wrong password makes Connect throw and leaves the state DISCONNECTED.
        using (ILMAXServer refused = new CoreAccessor().Server(new LoginParams { Url = "u", User = "trader", Password = "wrong" }))
        {
            Assert.Throws<LMAXException>(() => refused.Connection.Connect());
            Assert.Equal(ConnectionState.DISCONNECTED, refused.Connection.State);
        }
    }

    [Fact]
    public void BalancesComeEveryTenSecondsWithTheAccountCurrency()
    {
        using (ILMAXServer server = new CoreAccessor().Server(new LoginParams { Url = "u", User = "trader", Password = "pw", Demo = false }))
        {
            server.Connection.Connect();
            Assert.Empty(server.TradingData.AccountBalance.Items);
            // Balances are not there right after Connect. The loop polls up to 120 times at 100
            // ms, about 12 seconds, which covers one ten-second period with some margin.
            for (int i = 0; i < 120 && server.TradingData.AccountBalance.Items.Length == 0; i++)
                Thread.Sleep(100);
            var balance = server.TradingData.AccountBalance.Items.Single();
            Assert.Equal("77", balance.ID);
            Assert.Equal("EUR", balance.Currency);
            server.Connection.Disconnect();
            Assert.Empty(server.TradingData.AccountBalance.Items);

            // Disposed while connected, the balances send no more requests.
            server.Connection.Connect();
            // Disposing Trading while still connected must stop the periodic balance requests. The
            // listener collects anything written to Trace during the next 11 seconds, which is
            // longer than one period, and the test expects nothing to be written.
            server.Trading.Dispose();
            var errors = new StringWriter();
            var listener = new TextWriterTraceListener(errors);
            Trace.Listeners.Add(listener);
            Thread.Sleep(11000);
            Trace.Listeners.Remove(listener);
            Assert.Equal("", errors.ToString());
        }
    }
}
