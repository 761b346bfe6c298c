/*
 * Tests the trade manager's data sets for profiles, accounts, positions, orders and logs against
 * TradingServer, which is reset before each test. Changes made on the server reach a data set only
 * when ProcessEvents runs. Each batch arrives between StartChanging and FinishChanging as Added,
 * Changed, Deleted or DeletedAll. Filters reload a data set when their value changes. The reload
 * can be held back with SuspendApplyFilter, or left to the next ProcessEvents call when ApplySync
 * is false. UseMapping decides whether items with the same broker ID merge into one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ATCenterProxy.interop;
using ZendeDor.TradeManager;
using Xunit;

public class TradeManagerTests
{
    /// <summary>
    /// Order times are set as hour offsets from this fixed time, so the interval filter test works
    /// with exact times.
    /// </summary>
    static readonly DateTime Noon = new DateTime(2027, 1, 4, 12, 0, 0);
    readonly TradeManager m_manager;

    public TradeManagerTests()
    {
        TradingServer.Reset();
        m_manager = new TradeManager();
    }

    static PositionItem Position(string id, string account, string symbol, string brokerID = null)
    {
        // BrokerID defaults to "B" plus the ID, and each account gets its own profile "Broker "
        // plus the account name.
        return new PositionItem { ID = id, BrokerID = brokerID ?? "B" + id, Profile = "Broker " + account, Account = account, Symbol = symbol, Quantity = 1 };
    }

    static OrderItem Order(string id, OrderStatus state, int strategy, int hour)
    {
        return new OrderItem { MCBasedID = id, BrokerBasedID = "B" + id, Profile = "P", Account = "A", Symbol = "S", StrategyID = strategy, State = state, Time = Noon.AddHours(hour) };
    }

    [Fact]
    public void ProfilesLoadAndFollowTheCenter()
    {
        TradingServer.AddProfile("Broker A");
        // The first read of TradingProfiles loads what the server already has. Later profiles
        // appear only after ProcessEvents.
        Assert.Equal(new[] { "Broker A" }, m_manager.TradingProfiles.Select(p => p.Name));
        TradingServer.AddProfile("Broker B");
        m_manager.ProcessEvents();
        Assert.Equal(new[] { "Broker A", "Broker B" }, m_manager.TradingProfiles.Select(p => p.Name));
    }

    [Fact]
    public void AccountsActivateOnFirstUseAndFollowChanges()
    {
        TradingServer.SetAccount(new AccountItem { Profile = "P", AccountName = "A1", Currency = "USD", Balance = 1.0 });
        var accounts = m_manager.Accounts;
        // Accounts stay empty until ProcessEvents, even though the server already holds one.
        Assert.Empty(accounts.Items);
        var changed = new List<string>();
        accounts.Changed += items => changed.AddRange(items.Select(a => a.Balance.ToString()));
        m_manager.ProcessEvents();
        // The account ID joins the profile and the account name with a slash.
        Assert.Equal("P/A1", accounts.Items.Single().ID);
        TradingServer.SetAccount(new AccountItem { Profile = "P", AccountName = "A1", Currency = "USD", Balance = 2.0 });
        m_manager.ProcessEvents();
        // The first load is not reported through Changed. Only the balance update from 1 to 2 is.
        Assert.Equal(new[] { "2" }, changed);
    }

    [Fact]
    public void PositionFiltersApplyOnTheCenter()
    {
        TradingServer.SetPosition(Position("1", "ACC1", "MSFT"));
        TradingServer.SetPosition(Position("2", "ACC2", "ESH7"));
        var positions = m_manager.Positions;
        m_manager.ProcessEvents();
        Assert.Equal(new[] { "(All)", "ACC1", "ACC2" }, positions.AccountFltr.Values);

        int reloads = 0;
        positions.DeletedAll += (s, e) => reloads++;
        // While filter application is suspended, the two filter changes below reload nothing, so
        // both positions stay.
        positions.FiltersManager.SuspendApplyFilter();
        positions.AccountFltr.CurrentValue = "ACC2";
        positions.ProfileFltr.CurrentValue = "Broker ACC2";
        Assert.Equal(2, positions.Items.Length);
        positions.FiltersManager.ResumeApplyFilter();
        // Resuming applies both filters in one reload, which raises DeletedAll once.
        Assert.Equal(1, reloads);
        Assert.Equal("ESH7", positions.Items.Single().Symbol);

        // With ApplySync off, a filter change waits for the next ProcessEvents.
        positions.FiltersManager.ApplySync = false;
        positions.AccountFltr.CurrentValue = "(All)";
        // Setting the profile filter to null removes its restriction, since both positions return
        // once the change is applied.
        positions.ProfileFltr.CurrentValue = null;
        Assert.Single(positions.Items);
        m_manager.ProcessEvents();
        Assert.Equal(2, positions.Items.Length);
    }

    [Fact]
    public void UseMappingChoosesTheKeyAndRepeatedIDsCountAsAddedThenChanged()
    {
        // Both positions share broker ID "SAME".
        TradingServer.SetPosition(Position("1", "ACC1", "MSFT", "SAME"));
        TradingServer.SetPosition(Position("2", "ACC1", "AAPL", "SAME"));
        var positions = m_manager.Positions;
        positions.UseMapping = false;
        var added = new List<string>();
        var changed = new List<string>();
        positions.Added += items => added.AddRange(items.Select(p => p.Symbol));
        positions.Changed += items => changed.AddRange(items.Select(p => p.Symbol));
        // When keyed by broker ID, the second arrival counts as a change to the first item. So
        // MSFT is added, AAPL replaces it as a change, and one item remains.
        m_manager.ProcessEvents();
        Assert.Equal(new[] { "MSFT" }, added);
        Assert.Equal(new[] { "AAPL" }, changed);
        Assert.Single(positions.Items);

        positions.UseMapping = true;
        // With mapping on, the reload keeps both positions apart.
        positions.FiltersManager.Apply();
        Assert.Equal(2, positions.Items.Length);

        TradingServer.SetOrder(Order("1", OrderStatus.osNew, 1, 0));
        var orders = m_manager.Orders;
        orders.UseMapping = false;
        m_manager.ProcessEvents();
        // This order shares broker ID B1 with order 1, so it replaces that order instead of being
        // added.
        TradingServer.SetOrder(new OrderItem { MCBasedID = "2", BrokerBasedID = "B1", Profile = "P", Account = "A", Symbol = "S" });
        m_manager.ProcessEvents();
        Assert.Equal("2", orders.Items.Single().MCBasedID);
    }

    [Fact]
    public void OrderStateStrategyAndTimeFilters()
    {
        TradingServer.SetOrder(Order("1", OrderStatus.osFilled, 7, -2));
        TradingServer.SetOrder(Order("2", OrderStatus.osAccepted, 8, -1));
        TradingServer.SetOrder(Order("3", OrderStatus.osCancelled, 8, 1));
        var orders = m_manager.Orders;
        m_manager.ProcessEvents();
        // -1 comes before the strategy IDs 7 and 8.
        Assert.Equal(new[] { -1, 7, 8 }, orders.StrategyIDFltr.Values);

        // Of filled, accepted and cancelled, only the accepted order 2 counts as active.
        orders.StatesFilter.CurrentValue = ETM_FilterOrdersStates.OS_ACTIVE;
        Assert.Equal("2", orders.Items.Single().ID);
        Assert.Equal(ETM_FilterOrdersStates.OS_ACTIVE, orders.StatesFilter.CurrentValue);
        orders.StatesFilter.CurrentValue = ETM_FilterOrdersStates.OS_ALL;
        Assert.True(orders.StatesFilter.CurrentIsAll);

        orders.StrategyIDFltr.CurrentValue = 8;
        // Strategy 8 matches orders 2 and 3. The window from noon to 14:00 keeps order 3 at 13:00
        // and drops order 2 at 11:00.
        orders.IntervalFltr.SetInterval(Noon, Noon.AddHours(2));
        Assert.Equal("3", orders.Items.Single().ID);
        Assert.Equal(Noon, orders.IntervalFltr.From);
    }

    [Fact]
    public void LogCategorySourceAndStateOfTheFilter()
    {
        TradingServer.AddLog(new LogItem { Time = Noon, Symbol = "S", Source = "Z strategy", Profile = "P", Category = ETM_MessageCategory.INFO, Message = "one" });
        TradingServer.AddLog(new LogItem { Time = Noon, Symbol = "S", Source = "A strategy", Profile = "P", Category = ETM_MessageCategory.ERROR, Message = "two" });
        var logs = m_manager.Logs;
        m_manager.ProcessEvents();
        // Sources are listed after "(All)" in sorted order, even though "Z strategy" arrived
        // first.
        Assert.Equal(new[] { "(All)", "A strategy", "Z strategy" }, logs.SourceFltr.Values);

        int changes = 0;
        logs.CategoryFltr.CurrentChanged += (s, e) => changes++;
        logs.CategoryFltr.CurrentValue = ETM_MessageCategory.ERROR;
        // Assigning the same value again raises no second CurrentChanged.
        logs.CategoryFltr.CurrentValue = ETM_MessageCategory.ERROR;
        Assert.Equal(1, changes);
        Assert.Equal("two", logs.Items.Single().Message);

        logs.CategoryFltr.CurrentValue = ETM_MessageCategory.ALL;
        logs.SourceFltr.CurrentValue = "Z strategy";
        Assert.Equal("one", logs.Items.Single().Message);
        // Choosing "(All)" clears the source filter, and the filter still reports "(All)" as its
        // value.
        logs.SourceFltr.CurrentValue = "(All)";
        Assert.True(logs.SourceFltr.CurrentIsAll);
        Assert.Equal("(All)", logs.SourceFltr.CurrentValue);
        Assert.Equal(2, logs.Items.Length);
    }

    [Fact]
    public void DisposedPositionsNoLongerFollowTheCenter()
    {
        var positions = m_manager.Positions;
        m_manager.ProcessEvents();
        // Mono releases no managed object as a COM object, so the last step of Dispose throws.
        Assert.Throws<ArgumentException>(() => positions.Dispose());
        // Even though Dispose ended in an exception, the data set no longer follows the server, so
        // this position never arrives.
        TradingServer.SetPosition(Position("1", "ACC1", "MSFT"));
        m_manager.ProcessEvents();
        Assert.Empty(positions.Items);
    }

    [Fact]
    public void ChangesComeWithProcessEventsBetweenStartAndFinish()
    {
        var positions = m_manager.Positions;
        m_manager.ProcessEvents();
        var events = new List<string>();
        positions.StartChanging += (s, e) => events.Add("start");
        positions.FinishChanging += (s, e) => events.Add("finish");
        positions.Added += items => events.Add("added " + items.Length);
        positions.Deleted += items => events.Add("deleted " + items[0].ID);
        positions.DeletedAll += (s, e) => events.Add("all " + positions.Items.Length);

        TradingServer.SetPosition(Position("1", "ACC1", "MSFT"));
        TradingServer.RemovePosition("1");
        // Server changes are queued until ProcessEvents.
        Assert.Empty(events);
        // The add and the removal are delivered in one ProcessEvents call, but as two batches,
        // each framed by start and finish.
        m_manager.ProcessEvents(TimeSpan.FromSeconds(1));
        // Resetting the server leads to DeletedAll. By the time DeletedAll is raised, Items is
        // already empty.
        TradingServer.Reset();
        m_manager.ProcessEvents();
        Assert.Equal(new[] { "start", "added 1", "finish", "start", "deleted 1", "finish", "start", "all 0", "finish" }, events);
    }
}
