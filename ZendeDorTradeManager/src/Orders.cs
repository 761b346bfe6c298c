/*
 * Presents the trading center's strategy order list as a DataSource of Order entities with six
 * filters: profile, account, symbol, order state, time and strategy ID. Each filter wrapper is
 * created and registered with a FiltersManager in one step, and Apply forwards to the COM order
 * source. UseMapping decides whether orders are keyed by MCBasedID or BrokerBasedID, which get_id
 * reports to the base dictionary. Dispose tears down the manager and wrappers before releasing the
 * COM order object.
 */
using ATCenterProxy.interop;
using ZendeDor.TradeManager;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace ZendeDor.TradeManager {
    sealed class Orders : DataSource<Order>, IOrders, IFilterApplier {

        readonly ListFilterATCPWrapString m_profile_filter;
        readonly ListFilterATCPWrapString m_accounts_filter;
        readonly ListFilterATCPWrapString m_symbols_filter;
        /// <summary>
        /// Declared with the generic wrapper type but assigned a ListFilterATCPWrapOrderStates
        /// instance in the constructor.
        /// </summary>
        readonly ListFilterATCPWrap<ETM_FilterOrdersStates> m_states_filter;
        readonly DateTimeFilterATCPWrap m_date_time_fltr;
        readonly ListFilterATCPWrapInt m_strategy_id_filter;
        readonly FiltersManager m_filter_manager;
        readonly COrdersCollClass m_order_src;

        /// <summary>
        /// True keys orders by MCBasedID, false by BrokerBasedID; changing it does not re-key
        /// orders already stored.
        /// </summary>
        bool m_use_mapping = true;
        public Orders(ITradingCenter _proxy) :
            base(_proxy.TradeInfo.StrategyOrders,
            new Convertor(_proxy.TradeInfo.StrategyOrders)) {

            // The cast throws InvalidCastException if the order list is not a COrdersCollClass.
            m_order_src = (COrdersCollClass)_proxy.TradeInfo.StrategyOrders;

            m_filter_manager = new FiltersManager(this);
            // Each wrapper is stored in its field and registered in the same expression, in the
            // order the filters are listed.
            m_filter_manager.Add(m_profile_filter = new ListFilterATCPWrapString(m_order_src.ProfileFilter));
            m_filter_manager.Add(m_accounts_filter = new ListFilterATCPWrapString(m_order_src.AccountFilter));
            m_filter_manager.Add(m_symbols_filter = new ListFilterATCPWrapString(m_order_src.SymbolFilter));
            m_filter_manager.Add(m_states_filter = new ListFilterATCPWrapOrderStates(m_order_src.OrdersStateFilter));
            m_filter_manager.Add(m_date_time_fltr = new DateTimeFilterATCPWrap(m_order_src.TimeFilter));
            m_filter_manager.Add(m_strategy_id_filter = new ListFilterATCPWrapInt(m_order_src.StrategyIDFilter));
        }

        /// <summary>
        /// The COM order object is released last, after the manager, the six wrappers and the base.
        /// </summary>
        public override void Dispose() {
            if (disposed) {
                return;
            }

            m_filter_manager.Dispose();

            m_profile_filter.Dispose();
            m_accounts_filter.Dispose();
            m_symbols_filter.Dispose();
            m_states_filter.Dispose();
            m_date_time_fltr.Dispose();
            m_strategy_id_filter.Dispose();

            base.Dispose();
            Marshal.ReleaseComObject(m_order_src);
        }
        /// <summary>
        /// Chooses ApplySync when sync is true, otherwise Apply.
        /// </summary>
        void IFilterApplier.Apply(bool sync) {
            if (sync) {
                m_order_src.ApplySync();
            } else {
                m_order_src.Apply();
            }
        }
        public IListFilter<string> ProfileFltr {
            get { return m_profile_filter; }
        }
        public IListFilter<string> AccountFltr {
            get { return m_accounts_filter; }
        }
        public IListFilter<string> SymbolFltr {
            get { return m_symbols_filter; }
        }
        public IListFilter<ETM_FilterOrdersStates> StatesFilter {
            get { return m_states_filter; }
        }
        public IDateTimeFilter IntervalFltr {
            get { return m_date_time_fltr; }
        }
        public IListFilter<int> StrategyIDFltr {
            get { return m_strategy_id_filter; }
        }
        public FiltersManager FiltersManager {
            get { return m_filter_manager; }
        }
        /// <summary>
        /// Write-only; sets the COM source's mapping and the local flag together so get_id keys
        /// orders the same way the source reports them.
        /// </summary>
        public bool UseMapping {
            set {
                m_order_src.UseMapping = m_use_mapping = value;
            }
        }

        /// <summary>
        /// Forwards to FiltersManager; pair each call with ResumeFilterApply.
        /// </summary>
        public void SuspendFilterApply() {
            FiltersManager.SuspendApplyFilter();
        }

        public void ResumeFilterApply() {
            FiltersManager.ResumeApplyFilter();
        }

        /// <summary>
        /// With mapping on, an order is stored under its MCBasedID; after UseMapping = false, the
        /// same order arriving again is stored under its BrokerBasedID as a separate entry.
        /// </summary>
        protected override string get_id(Order _obj) {
            if (!m_use_mapping) {
                return _obj.BrokerBasedID;
            }
            return _obj.MCBasedID;
        }
        sealed class Convertor : IEntityConvertor<Order> {
            ITC_OrderList m_src;
            public Convertor(ITC_OrderList _src) {
                m_src = _src;
            }
            /// <summary>
            /// The cast throws InvalidCastException for anything that is not an ITC_OrderItem.
            /// </summary>
            public Order ToEntity(object _item) {
                return new Order((ITC_OrderItem)_item);
            }

            /// <summary>
            /// Reads Count once and copies items by index, building a new array on every access.
            /// </summary>
            public object[] All {
                get {
                    var all = new List<object>();
                    for (int i = 0, end = m_src.Count; i < end; ++i) {
                        all.Add(m_src[i]);
                    }
                    return all.ToArray();
                }
            }
        }
    }
}
