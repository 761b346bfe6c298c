/*
 * Declares the public contracts of the trade manager. ITradeManager gives the trading profiles, a
 * way for the caller to process pending events, and ITradingData, whose four sources each keep one
 * entity list in step with the trading center. Positions, orders and logs also expose list and
 * date filters and a FiltersManager. That manager applies the filters on the trading center when
 * any filter added to it raises CurrentChanged.
 */
using System;
using ATCenterProxy.interop;

namespace ZendeDor.TradeManager
{
    public interface ITradeManager : IDisposable
    {
        ITradingProfile[] TradingProfiles { get; }
        ITradingData TradingData { get; }
        void ProcessEvents(TimeSpan max_time);
        void ProcessEvents();
    }

    public interface ITradingData
    {
        IAccounts Accounts { get; }
        IPositions Positions { get; }
        IOrders Orders { get; }
        ILogs Logs { get; }
    }

    public interface ITradingProfile
    {
        string Name { get; }
    }

    public interface IDentifiable
    {
        /// <summary>
        /// Entities are told apart by this value: Order returns its MCBasedID here and
        /// TradingProfile its Name.
        /// </summary>
        string ID { get; }
    }

    /// <summary>
    /// One delegate type serves Added, Changed and Deleted, each passing the items of one batch.
    /// </summary>
    public delegate void TItemsChanged<T>(T[] _items);

    /// <summary>
    /// A list kept in step with the trading center. Each batch of changes comes between
    /// StartChanging and FinishChanging.
    /// </summary>
    public interface IDataSource<T> : IDisposable where T : IDentifiable
    {
        T[] Items { get; }
        event EventHandler StartChanging;
        event EventHandler FinishChanging;
        event EventHandler ReloadStarted;
        event EventHandler ReloadFinished;
        event EventHandler DeletedAll;
        event TItemsChanged<T> Added;
        event TItemsChanged<T> Changed;
        event TItemsChanged<T> Deleted;
    }

    public interface IBaseFilter
    {
        /// <summary>
        /// FiltersManager subscribes to this event for every filter added to it, and a change here
        /// triggers an apply or, while applying is suspended, marks one as pending.
        /// </summary>
        event EventHandler CurrentChanged;
    }

    /// <summary>
    /// A filter with a list of values, "all" first; its CurrentValue chooses one of them.
    /// </summary>
    public interface IListFilter<T> : IBaseFilter, IDisposable
    {
        T CurrentValue { get; set; }
        bool CurrentIsAll { get; }
        T[] Values { get; }
        bool ResetEmptyFilter2Default { set; }
        event EventHandler StartChanging;
        event EventHandler FinishChanging;
        event EventHandler ReloadStarted;
        event EventHandler ReloadFinished;
    }

    public interface IDateTimeFilter : IBaseFilter, IDisposable
    {
        DateTime From { get; }
        DateTime To { get; }
        void SetInterval(DateTime _from, DateTime _to);
    }

    public interface IAccounts : IDataSource<Account>
    {
    }

    public interface IPositions : IDataSource<Position>
    {
        IListFilter<string> ProfileFltr { get; }
        IListFilter<string> AccountFltr { get; }
        IListFilter<string> SymbolFltr { get; }
        /// <summary>
        /// UseMapping is write-only: it can be set but not read back.
        /// </summary>
        bool UseMapping { set; }
        /// <summary>
        /// Calls to SuspendApplyFilter nest through a counter. Filter changes made while suspended
        /// cause one apply when the last ResumeApplyFilter brings the count back to zero.
        /// </summary>
        FiltersManager FiltersManager { get; }
    }

    public interface IOrders : IDataSource<Order>
    {
        IListFilter<string> ProfileFltr { get; }
        IListFilter<string> AccountFltr { get; }
        IListFilter<string> SymbolFltr { get; }
        IListFilter<ETM_FilterOrdersStates> StatesFilter { get; }
        /// <summary>
        /// In DateTimeFilterATCPWrap, SetInterval writes both bounds to the trading center and then
        /// raises CurrentChanged, and From and To read the interval back in GMT.
        /// </summary>
        IDateTimeFilter IntervalFltr { get; }
        IListFilter<int> StrategyIDFltr { get; }
        bool UseMapping { set; }
        FiltersManager FiltersManager { get; }
        void SuspendFilterApply();
        void ResumeFilterApply();
    }

    public interface ILogs : IDataSource<Log>
    {
        IListFilter<string> ProfileFltr { get; }
        IListFilter<string> SymbolFltr { get; }
        IListFilter<string> SourceFltr { get; }
        IListFilter<ETM_MessageCategory> CategoryFltr { get; }
        IDateTimeFilter IntervalFltr { get; }
        FiltersManager FiltersManager { get; }
    }
}
