/*
 * Fills the static TradingServer with two profiles and, for each profile, one account, one
 * position, one order and one log line, then reads them through a TradeManager. The data
 * collections are fetched before ProcessEvents is called and printed after it. A filter is then
 * set on positions, orders and logs before each is listed. Finally a third position is fed, an
 * Added handler is attached, and ProcessEvents runs again before the manager is disposed.
 */
using System;
using System.Linq;
using ATCenterProxy.interop;
using ZendeDor.TradeManager;

// Fills the trading center stand-in with profiles, accounts, positions, orders and log lines,
// reads them through TradeManager, sets a filter on each kind, and prints what comes back.
class Program
{
    static void Main()
    {
        // A fixed time, so the order and log times printed are the same on every run.
        DateTime now = new DateTime(2027, 1, 4, 15, 0, 0);
        TradingServer.AddProfile("Broker A");
        TradingServer.AddProfile("Broker B");
        TradingServer.SetAccount(new AccountItem { Profile = "Broker A", AccountName = "ACC1", Currency = "USD", Balance = 10000.0 });
        TradingServer.SetAccount(new AccountItem { Profile = "Broker B", AccountName = "ACC2", Currency = "EUR", Balance = 2500.0 });
        TradingServer.SetPosition(new PositionItem { ID = "P1", BrokerID = "A-17", Profile = "Broker A", Account = "ACC1", Symbol = "MSFT", Quantity = 100, AvgPrice = 410.5 });
        TradingServer.SetPosition(new PositionItem { ID = "P2", BrokerID = "B-3", Profile = "Broker B", Account = "ACC2", Symbol = "ESH7", Quantity = -2, AvgPrice = 5010.25 });
        TradingServer.SetOrder(new OrderItem { MCBasedID = "1", BrokerBasedID = "A-O1", Profile = "Broker A", Account = "ACC1", Symbol = "MSFT", StrategyID = 7, State = OrderStatus.osFilled, Action = MTPA_OrdrActn.eMTPA_OA_Buy, Quantity = 100, Price = 410.5, Time = now.AddHours(-2) });
        TradingServer.SetOrder(new OrderItem { MCBasedID = "2", BrokerBasedID = "B-O1", Profile = "Broker B", Account = "ACC2", Symbol = "ESH7", StrategyID = 8, State = OrderStatus.osAccepted, Action = MTPA_OrdrActn.eMTPA_OA_Sell, Quantity = 2, Price = 5020, Time = now.AddHours(-1) });
        TradingServer.AddLog(new LogItem { Time = now.AddHours(-2), Symbol = "MSFT", Source = "Strategy 7", Profile = "Broker A", Category = ETM_MessageCategory.INFO, Message = "order 1 filled" });
        TradingServer.AddLog(new LogItem { Time = now.AddHours(-1), Symbol = "ESH7", Source = "Strategy 8", Profile = "Broker B", Category = ETM_MessageCategory.ERROR, Message = "order 2 price out of range" });

        var manager = new TradeManager();
        Console.WriteLine("Profiles: {0}", string.Join(", ", manager.TradingProfiles.Select(p => p.Name)));
        var data = manager.TradingData;
        IAccounts accounts = data.Accounts;
        IPositions positions = data.Positions;
        IOrders orders = data.Orders;
        ILogs logs = data.Logs;
        manager.ProcessEvents();
        foreach (var a in accounts.Items)
            Console.WriteLine("Account {0}: {1} {2}", a.ID, a.Balance, a.Currency);

        Console.WriteLine("Account filter values: {0}", string.Join(", ", positions.AccountFltr.Values));
        // Of the positions fed above, only P2, the short ESH7 position of -2, belongs to ACC2.
        positions.AccountFltr.CurrentValue = "ACC2";
        foreach (var p in positions.Items)
            Console.WriteLine("Position of ACC2: {0} {1} {2} at {3}", p.Symbol, p.Account, p.Quantity, p.AvgPrice);

        // Only order 1 was fed with osFilled; order 2 is osAccepted.
        orders.StatesFilter.CurrentValue = ETM_FilterOrdersStates.OS_FILLED;
        foreach (var o in orders.Items)
            Console.WriteLine("Filled order {0} ({1}): {2} {3} {4} at {5}", o.ID, o.BrokerBasedID, o.Action, o.Quantity, o.Symbol, o.Price);

        // Only the second log line was fed with the ERROR category.
        logs.CategoryFltr.CurrentValue = ETM_MessageCategory.ERROR;
        foreach (var l in logs.Items)
            Console.WriteLine("Error log {0}: {1} [{2}] {3}", l.Time, l.Source, l.Symbol, l.Message);

        // P3 belongs to ACC2, so it also matches the account filter that is still set above.
        TradingServer.SetPosition(new PositionItem { ID = "P3", BrokerID = "B-4", Profile = "Broker B", Account = "ACC2", Symbol = "NQH7", Quantity = 1, AvgPrice = 17950 });
        // The handler is attached before the next ProcessEvents call and prints only the first
        // item of each batch it receives.
        positions.Added += items => Console.WriteLine("Added position {0}", items[0].Symbol);
        manager.ProcessEvents();
        try
        {
            manager.Dispose();
        }
        catch (ArgumentException e)
        {
            // Mono releases no managed object as a COM object.
            Console.WriteLine("Dispose: {0}", e.Message.Split('\n')[0]);
        }
    }
}
