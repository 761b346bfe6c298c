/*
 * Presents the trading center's log list as a DataSource of Log entities and exposes its symbol,
 * source, profile, category and time filters through wrapper objects. Each wrapper is registered
 * with a FiltersManager built with this instance as its IFilterApplier, and Apply forwards to the
 * log source's ApplySync or Apply. Dispose tears down the manager and wrappers before releasing
 * the COM log object.
 */
using System;
using ATCenterProxy.interop;
using ZendeDor.TradeManager;
using IATCProxyAccList = ATCenterProxy.interop.ITC_AccountList2;
using IATCPAcntItem = ATCenterProxy.interop.ITC_ATId2;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZendeDor.TradeManager {
    sealed class Logs : DataSource<Log>, ILogs, IFilterApplier {
        
        readonly CLogsCollClass m_logs_src;

        readonly DateTimeFilterATCPWrap m_date_time_fltr;
        readonly ListFilterATCPWrapString m_symbols_filter;
        readonly ListFilterATCPWrapString m_source_filter;
        readonly ListFilterATCPWrapString m_profile_filter;
        readonly ListFilterATCPWrapMessageCat m_category_filter;

        readonly FiltersManager m_filter_manager;

        /// <summary>
        /// The same log object serves as the base event source, feeds the Convertor, and is cast
        /// here for filter access; the cast throws InvalidCastException if it is not a
        /// CLogsCollClass.
        /// </summary>
        public Logs(ITradingCenter _proxy)
            : base(_proxy.TradeInfo.Log, new Convertor(_proxy.TradeInfo.Log)) {
            m_logs_src = (CLogsCollClass)_proxy.TradeInfo.Log;
            // The manager exists before any wrapper is created, so each can be added right after
            // construction.
            m_filter_manager = new FiltersManager(this);

            m_date_time_fltr = new DateTimeFilterATCPWrap(m_logs_src.TimeFilter);

            m_symbols_filter = new ListFilterATCPWrapString(m_logs_src.SymbolFilter);
            m_source_filter = new ListFilterATCPWrapString(m_logs_src.SourceFilter);
            m_profile_filter = new ListFilterATCPWrapString(m_logs_src.BrokerFilter);
            m_category_filter = new ListFilterATCPWrapMessageCat(m_logs_src.CategoryFilter);

            m_filter_manager.Add(m_symbols_filter);
            m_filter_manager.Add(m_source_filter);
            m_filter_manager.Add(m_date_time_fltr);
            m_filter_manager.Add(m_profile_filter);
            m_filter_manager.Add(m_category_filter);
        }
        /// <summary>
        /// The manager goes first, then the wrappers, then the base, and the COM log object is
        /// released last, after everything built on it.
        /// </summary>
        public override void Dispose() {
            if (disposed) {
                return;
            }
            m_filter_manager.Dispose();
            m_symbols_filter.Dispose();
            m_source_filter.Dispose();
            m_date_time_fltr.Dispose();
            m_profile_filter.Dispose();
            m_category_filter.Dispose();

            base.Dispose();
            Marshal.ReleaseComObject(m_logs_src);
        }
        /// <summary>
        /// Chooses ApplySync when sync is true, otherwise Apply.
        /// </summary>
        void IFilterApplier.Apply(bool sync) {
            if (sync) {
                m_logs_src.ApplySync();
            } else {
                m_logs_src.Apply();
            }
        }
        public IListFilter<String> ProfileFltr {
            get { return m_profile_filter; }
        }
        public IListFilter<string> SymbolFltr
        {
            get { return m_symbols_filter; }
        }
        public IListFilter<string> SourceFltr {
            get { return m_source_filter; }
        }
        public IListFilter<ETM_MessageCategory> CategoryFltr {
            get { return m_category_filter; }
        }
        public IDateTimeFilter IntervalFltr {
            get { return m_date_time_fltr; }
        }

        public FiltersManager FiltersManager {
            get { return m_filter_manager; }
        }

        sealed class Convertor : IEntityConvertor<Log> {
            ITC_LogList m_src;
            public Convertor(ITC_LogList _src) {
                m_src = _src;
            }
            /// <summary>
            /// The cast throws InvalidCastException for anything that is not an ITC_LogItem.
            /// </summary>
            public Log ToEntity(object _item) {
                return new Log((ITC_LogItem)_item);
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
