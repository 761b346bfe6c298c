// Stand-in for the platform's trading center (the COM server behind ATCenterProxy.interop):
// TradingServer holds profiles, accounts, positions, orders and log lines in memory; each
// CATCenterProxyObjClass is one client's proxy, whose lists show what passes their filters and
// report changes through OnItemChanged when events are processed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ATCenterProxy.interop
{
    public static class TradingServer
    {
        internal static readonly object Lock = new object();
        internal static readonly Dictionary<ETM_DataSourceTypes, Dictionary<string, object>> Data = new Dictionary<ETM_DataSourceTypes, Dictionary<string, object>>
        {
            { ETM_DataSourceTypes.ETMDT_Account, new Dictionary<string, object>() },
            { ETM_DataSourceTypes.ETMDT_Position, new Dictionary<string, object>() },
            { ETM_DataSourceTypes.ETMDT_Order, new Dictionary<string, object>() },
            { ETM_DataSourceTypes.ETMDT_Log, new Dictionary<string, object>() },
        };
        internal static readonly List<ProfileItem> Profiles = new List<ProfileItem>();
        internal static readonly List<CATCenterProxyObjClass> Proxies = new List<CATCenterProxyObjClass>();
        static int s_last_log_id;

        public static void AddProfile(string name)
        {
            lock (Lock)
            {
                var profile = new ProfileItem { Name = name };
                Profiles.Add(profile);
                foreach (var proxy in Proxies)
                    proxy.ProfileList.Raise(ETM_ChangeTypeOfEvent.ETMLStatus_New, profile);
            }
        }

        public static void SetAccount(AccountItem account) { Set(ETM_DataSourceTypes.ETMDT_Account, account.ID, account); }
        public static void SetPosition(PositionItem position) { Set(ETM_DataSourceTypes.ETMDT_Position, position.ID, position); }
        public static void RemovePosition(string id) { Remove(ETM_DataSourceTypes.ETMDT_Position, id); }
        public static void SetOrder(OrderItem order) { Set(ETM_DataSourceTypes.ETMDT_Order, order.MCBasedID, order); }

        public static void AddLog(LogItem log)
        {
            lock (Lock)
            {
                log.ID = (++s_last_log_id).ToString();
                Set(ETM_DataSourceTypes.ETMDT_Log, log.ID, log);
            }
        }

        /// <summary>Forgets everything; the lists of every proxy are emptied.</summary>
        public static void Reset()
        {
            lock (Lock)
            {
                Profiles.Clear();
                foreach (var kind in Data.Values)
                    kind.Clear();
                foreach (var proxy in Proxies)
                    foreach (var list in proxy.DataLists)
                        list.Raise(ETM_ChangeTypeOfEvent.ETMLStatus_All);
            }
        }

        static void Set(ETM_DataSourceTypes type, string id, object item)
        {
            lock (Lock)
            {
                bool known = Data[type].ContainsKey(id);
                Data[type][id] = item;
                foreach (var proxy in Proxies)
                    proxy.List(type).OnSet(item, known);
            }
        }

        static void Remove(ETM_DataSourceTypes type, string id)
        {
            lock (Lock)
            {
                object item;
                if (!Data[type].TryGetValue(id, out item))
                    return;
                Data[type].Remove(id);
                foreach (var proxy in Proxies)
                    proxy.List(type).OnRemoved(item);
            }
        }
    }

    /// <summary>One client's proxy of the trading center.</summary>
    public class CATCenterProxyObjClass : CATCenterProxyObj, ITC_TradeInfo
    {
        readonly Queue<Action> m_events = new Queue<Action>();
        internal readonly ProfileListImpl ProfileList;
        readonly AccountListImpl m_accounts;
        readonly OpenPositionListImpl m_positions;
        readonly COrdersCollClass m_orders;
        readonly CLogsCollClass m_logs;

        public CATCenterProxyObjClass()
        {
            ProfileList = new ProfileListImpl(this);
            m_accounts = new AccountListImpl(this);
            m_positions = new OpenPositionListImpl(this);
            m_orders = new COrdersCollClass(this);
            m_logs = new CLogsCollClass(this);
            lock (TradingServer.Lock)
                TradingServer.Proxies.Add(this);
        }

        /// <summary>True: changes wait for ProcessEvents; false: they are reported as they happen.</summary>
        public bool ExplicitProcessEvents { get; set; }
        public bool Master { get; set; }
        public ITC_TradeInfo TradeInfo { get { return this; } }

        internal IEnumerable<ItemListBase> DataLists { get { return new ItemListBase[] { m_accounts, m_positions, m_orders, m_logs }; } }

        internal ItemListBase List(ETM_DataSourceTypes type)
        {
            return DataLists.First(l => l.Type == type);
        }

        /// <summary>Reports the pending changes, for at most max_time_ms.</summary>
        public void ProcessEvents(uint max_time_ms)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds <= max_time_ms)
            {
                Action next;
                lock (m_events)
                {
                    if (m_events.Count == 0)
                        return;
                    next = m_events.Dequeue();
                }
                next();
            }
        }

        internal void Post(Action change)
        {
            if (!ExplicitProcessEvents)
            {
                change();
                return;
            }
            lock (m_events)
                m_events.Enqueue(change);
        }

        #region ITC_TradeInfo
        public ITC_AccountList2 Accounts { get { return m_accounts; } }
        public ITC_OpenPositionList OpenPositions { get { return m_positions; } }
        public ITC_OrderList StrategyOrders { get { return m_orders; } }
        public ITC_LogList Log { get { return m_logs; } }
        public ITC_TradingProfileS Profiles { get { return ProfileList; } }

        public void ActivateExSync(ETM_DataSourceTypes _type)
        {
            lock (TradingServer.Lock)
                List(_type).Activate();
        }
        #endregion
    }

    /// <summary>A list of the proxy: the items that pass its filters, and their changes.</summary>
    public abstract class ItemListBase : ITC_ItemsChanged_Event
    {
        protected readonly CATCenterProxyObjClass m_proxy;
        internal readonly ETM_DataSourceTypes Type;
        readonly List<FilterBase> m_filters = new List<FilterBase>();
        bool m_active;

        protected ItemListBase(CATCenterProxyObjClass proxy, ETM_DataSourceTypes type)
        {
            m_proxy = proxy;
            Type = type;
        }

        public event ITC_ItemsChanged_OnItemChangedEventHandler OnItemChanged;

        protected T AddFilter<T>(T filter) where T : FilterBase
        {
            m_filters.Add(filter);
            return filter;
        }

        protected virtual IEnumerable<object> All { get { return TradingServer.Data[Type].Values; } }

        internal object[] Visible
        {
            get { lock (TradingServer.Lock) return All.Where(i => m_filters.All(f => f.Passes(i))).ToArray(); }
        }

        public int Count { get { return Visible.Length; } }

        internal void Raise(ETM_ChangeTypeOfEvent kind, params object[] items)
        {
            m_proxy.Post(() =>
            {
                var handler = OnItemChanged;
                if (handler != null)
                    handler(kind, items);
            });
        }

        internal void Activate()
        {
            m_active = true;
            foreach (var filter in m_filters)
                foreach (var item in All)
                    filter.Observe(item);
            foreach (var filter in m_filters.OfType<ListLikeFilter>())
                filter.Announce();
            Raise(ETM_ChangeTypeOfEvent.ETMLStatus_New, Visible);
        }

        internal void OnSet(object item, bool known)
        {
            foreach (var filter in m_filters)
                filter.Observe(item);
            if (m_active && m_filters.All(f => f.Passes(item)))
                Raise(known ? ETM_ChangeTypeOfEvent.ETMLStatus_NotActual : ETM_ChangeTypeOfEvent.ETMLStatus_New, item);
        }

        internal void OnRemoved(object item)
        {
            if (m_active && m_filters.All(f => f.Passes(item)))
                Raise(ETM_ChangeTypeOfEvent.ETMLStatus_Delete, item);
        }

        /// <summary>Shows the list anew under the filters: emptied, then filled with what passes.</summary>
        void Refresh()
        {
            lock (TradingServer.Lock)
            {
                foreach (var filter in m_filters.OfType<ListLikeFilter>())
                    filter.ResetIfNothingPasses(All);
                Raise(ETM_ChangeTypeOfEvent.ETMLStatus_All);
                Raise(ETM_ChangeTypeOfEvent.ETMLStatus_New, Visible);
            }
        }

        /// <summary>The refreshed list comes with the next events.</summary>
        public void Apply()
        {
            Refresh();
        }

        /// <summary>The refreshed list is reported before this returns.</summary>
        public void ApplySync()
        {
            Refresh();
            m_proxy.ProcessEvents(uint.MaxValue);
        }
    }

    internal sealed class ProfileListImpl : ItemListBase, ITC_TradingProfileS
    {
        public ProfileListImpl(CATCenterProxyObjClass proxy) : base(proxy, (ETM_DataSourceTypes)(-1)) { }
        protected override IEnumerable<object> All { get { return TradingServer.Profiles; } }
        public ITC_TradingProfile this[int index] { get { return (ITC_TradingProfile)Visible[index]; } }
    }

    internal sealed class AccountListImpl : ItemListBase, ITC_AccountList2
    {
        public AccountListImpl(CATCenterProxyObjClass proxy) : base(proxy, ETM_DataSourceTypes.ETMDT_Account) { }
        public ITC_ATId2 this[int index] { get { return (ITC_ATId2)Visible[index]; } }
    }

    internal sealed class OpenPositionListImpl : ItemListBase, ITC_OpenPositionList, ITC_PositionListFilter
    {
        public OpenPositionListImpl(CATCenterProxyObjClass proxy) : base(proxy, ETM_DataSourceTypes.ETMDT_Position)
        {
            BrokerFilter = AddFilter(new ListLikeFilter(proxy, i => ((PositionItem)i).Profile, string.Empty));
            AccountFilter = AddFilter(new ListLikeFilter(proxy, i => ((PositionItem)i).Account, string.Empty));
            SymbolFilter = AddFilter(new ListLikeFilter(proxy, i => ((PositionItem)i).Symbol, string.Empty));
        }
        public ITC_PositionItem this[int index] { get { return (ITC_PositionItem)Visible[index]; } }
        public ITC_ListLikeFilter BrokerFilter { get; private set; }
        public ITC_ListLikeFilter AccountFilter { get; private set; }
        public ITC_ListLikeFilter SymbolFilter { get; private set; }
        public bool UseMapping { get; set; }
    }

    public sealed class COrdersCollClass : ItemListBase, ITC_OrderList
    {
        internal COrdersCollClass(CATCenterProxyObjClass proxy) : base(proxy, ETM_DataSourceTypes.ETMDT_Order)
        {
            ProfileFilter = AddFilter(new ListLikeFilter(proxy, i => ((OrderItem)i).Profile, string.Empty));
            AccountFilter = AddFilter(new ListLikeFilter(proxy, i => ((OrderItem)i).Account, string.Empty));
            SymbolFilter = AddFilter(new ListLikeFilter(proxy, i => ((OrderItem)i).Symbol, string.Empty));
            OrdersStateFilter = AddFilter(new ListLikeFilter(proxy, i => (int)((OrderItem)i).FilterState, (int)ETM_FilterOrdersStates.OS_ALL));
            TimeFilter = AddFilter(new DateIntervalFilter(i => ((OrderItem)i).Time));
            StrategyIDFilter = AddFilter(new ListLikeFilter(proxy, i => ((OrderItem)i).StrategyID, -1));
        }
        public ITC_OrderItem this[int index] { get { return (ITC_OrderItem)Visible[index]; } }
        public ITC_ListLikeFilter ProfileFilter { get; private set; }
        public ITC_ListLikeFilter AccountFilter { get; private set; }
        public ITC_ListLikeFilter SymbolFilter { get; private set; }
        public ITC_ListLikeFilter OrdersStateFilter { get; private set; }
        public ITC_DateIntervalFilter TimeFilter { get; private set; }
        public ITC_ListLikeFilter StrategyIDFilter { get; private set; }
        /// <summary>True: orders are identified by their MC-based ID, false: by the broker's.</summary>
        public bool UseMapping { get; set; }
    }

    public sealed class CLogsCollClass : ItemListBase, ITC_LogList
    {
        internal CLogsCollClass(CATCenterProxyObjClass proxy) : base(proxy, ETM_DataSourceTypes.ETMDT_Log)
        {
            TimeFilter = AddFilter(new DateIntervalFilter(i => ((LogItem)i).Time));
            SymbolFilter = AddFilter(new ListLikeFilter(proxy, i => ((LogItem)i).Symbol, string.Empty));
            SourceFilter = AddFilter(new ListLikeFilter(proxy, i => ((LogItem)i).Source, string.Empty));
            BrokerFilter = AddFilter(new ListLikeFilter(proxy, i => ((LogItem)i).Profile, string.Empty));
            CategoryFilter = AddFilter(new ListLikeFilter(proxy, i => (int)((LogItem)i).Category, (int)ETM_MessageCategory.ALL));
        }
        public ITC_LogItem this[int index] { get { return (ITC_LogItem)Visible[index]; } }
        public ITC_DateIntervalFilter TimeFilter { get; private set; }
        public ITC_ListLikeFilter SymbolFilter { get; private set; }
        public ITC_ListLikeFilter SourceFilter { get; private set; }
        public ITC_ListLikeFilter BrokerFilter { get; private set; }
        public ITC_ListLikeFilter CategoryFilter { get; private set; }
    }

    public abstract class FilterBase
    {
        internal abstract bool Passes(object item);
        internal virtual void Observe(object item) { }
    }

    /// <summary>
    /// A filter on one field: its values are the field's values seen so far, reported through
    /// OnItemChanged once its list is activated; an item passes while the filter is at its default
    /// or the field equals Current.
    /// </summary>
    internal sealed class ListLikeFilter : FilterBase, ITC_ListLikeFilter, ITC_ItemsChanged_Event
    {
        readonly CATCenterProxyObjClass m_proxy;
        readonly Func<object, object> m_field;
        readonly object m_default;
        readonly List<object> m_values = new List<object>();
        object m_current;
        bool m_reset_empty;
        bool m_announced;

        public ListLikeFilter(CATCenterProxyObjClass proxy, Func<object, object> field, object defaultValue)
        {
            m_proxy = proxy;
            m_field = field;
            m_current = m_default = defaultValue;
        }

        public event ITC_ItemsChanged_OnItemChangedEventHandler OnItemChanged;

        static object Normal(object value)
        {
            return value is Enum ? Convert.ToInt32(value) : value;
        }

        public object Current
        {
            get { return m_current; }
            set { m_current = Normal(value); }
        }

        public bool CurrentIsDefault { get { return Equals(m_current, m_default); } }
        public bool IsDefault(object Val) { return Equals(Normal(Val), m_default); }
        public void SetCurrentAsDefault() { m_current = m_default; }
        public void ResetEmptyFilter2Default(bool _val) { m_reset_empty = _val; }

        internal override bool Passes(object item)
        {
            return CurrentIsDefault || Equals(m_field(item), m_current);
        }

        /// <summary>With ResetEmptyFilter2Default set, a value that no item has goes back to the default.</summary>
        internal void ResetIfNothingPasses(IEnumerable<object> items)
        {
            if (m_reset_empty && !items.Any(Passes))
                SetCurrentAsDefault();
        }

        internal override void Observe(object item)
        {
            object value = m_field(item);
            if (m_values.Contains(value))
                return;
            m_values.Add(value);
            if (m_announced)
                Post(new[] { value });
        }

        /// <summary>Hands the values seen so far to whoever listens when the list is activated.</summary>
        internal void Announce()
        {
            if (m_announced)
                return;
            m_announced = true;
            Post(m_values.ToArray());
        }

        void Post(object[] values)
        {
            m_proxy.Post(() =>
            {
                var handler = OnItemChanged;
                if (handler != null)
                    handler(ETM_ChangeTypeOfEvent.CH_INSERTED, values);
            });
        }
    }

    /// <summary>A filter on a time: with an interval set, items outside it don't pass.</summary>
    internal sealed class DateIntervalFilter : FilterBase, ITC_DateIntervalFilter
    {
        readonly Func<object, DateTime> m_time;
        DateTime m_from = DateTime.MinValue, m_to = DateTime.MaxValue;

        public DateIntervalFilter(Func<object, DateTime> time)
        {
            m_time = time;
        }

        /// <summary>The bounds in whole days of OLE automation dates.</summary>
        public int from { get { return (int)m_from.ToOADate(); } set { m_from = DateTime.FromOADate(value); } }
        public int to { get { return (int)m_to.ToOADate(); } set { m_to = DateTime.FromOADate(value); } }

        public DateTime this[DateTime _from]
        {
            set
            {
                m_from = _from;
                m_to = value;
            }
        }

        public void IntervalGMT(out DateTime _from, out DateTime _to)
        {
            _from = m_from;
            _to = m_to;
        }

        internal override bool Passes(object item)
        {
            DateTime time = m_time(item);
            return time >= m_from && time <= m_to;
        }
    }
}
