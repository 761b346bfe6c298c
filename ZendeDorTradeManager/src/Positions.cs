/*
 * Presents the trade center's open positions as a bindable DataSource<Position>. Three string
 * filters, for broker, account and symbol, come from the same COM list viewed as an
 * ITC_PositionListFilter. They are registered with a FiltersManager, which receives this object as
 * its IFilterApplier; applying runs the list's ApplySync or Apply. Dispose tears down the filters,
 * the manager and the base before releasing the COM list.
 */
using System.Collections.Generic;
using ATCenterProxy.interop;
using ITradingCenter = ATCenterProxy.interop.ITradingCenter;

namespace ZendeDor.TradeManager
{
    internal sealed class Positions : DataSource<Position>, IPositions, IFilterApplier
    {
        #region construction & destruction
        public Positions(ITradingCenter _tc)
            : base(_tc.TradeInfo.OpenPositions, new Convertor(_tc.TradeInfo.OpenPositions))
        {
            m_src = _tc.TradeInfo.OpenPositions;

            // The open-position list must also implement ITC_PositionListFilter, or this cast
            // throws InvalidCastException.
            var filter = (ITC_PositionListFilter) m_src;

            m_profile_filter = new ListFilterATCPWrapString(filter.BrokerFilter);
            m_accounts_filter = new ListFilterATCPWrapString(filter.AccountFilter);
            m_symbols_filter = new ListFilterATCPWrapString(filter.SymbolFilter);

            m_filters_manager = new FiltersManager(this);
            m_filters_manager.Add(m_profile_filter);
            m_filters_manager.Add(m_accounts_filter);
            m_filters_manager.Add(m_symbols_filter);
        }
        #endregion

        public IListFilter<string> AccountFltr
        {
            get { return m_accounts_filter; }
        }

        public IListFilter<string> SymbolFltr
        {
            get { return m_symbols_filter; }
        }

        /// <summary>
        /// Write-only. The value goes both to the COM filter and to m_use_mapping, which get_id
        /// reads.
        /// </summary>
        public bool UseMapping
        {
            set { ((ITC_PositionListFilter) m_src).UseMapping = m_use_mapping = value; }
        }

        void IFilterApplier.Apply(bool sync)
        {
            var src = (ITC_PositionListFilter) m_src;
            if (sync)
            {
                src.ApplySync();
            }
            else
            {
                src.Apply();
            }
        }

        #region IPositions Members
        public IListFilter<string> ProfileFltr
        {
            get { return m_profile_filter; }
        }

        public FiltersManager FiltersManager
        {
            get { return m_filters_manager; }
        }
        #endregion

        #region IDataSource<Position> Members
        public override void Dispose()
        {
            //NOTE: now dispose must depend on the fact that _Proxy objects have to be disposed
            //before connection to the trade center will be closed
            if (disposed) return;

            m_profile_filter.Dispose();
            m_accounts_filter.Dispose();
            m_symbols_filter.Dispose();
            m_filters_manager.Dispose();
            base.Dispose();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_src);
        }

        protected override string get_id(Position _obj)
        {
            // With mapping off, a position is identified by its BrokerID. With mapping on, the
            // base class key is used.
            if (!m_use_mapping) return _obj.BrokerID;
            return base.get_id(_obj);
        }
        #endregion

        #region members
        private readonly ITC_OpenPositionList m_src;
        private readonly ListFilterATCPWrapString m_profile_filter;
        private readonly ListFilterATCPWrapString m_accounts_filter;
        private readonly ListFilterATCPWrapString m_symbols_filter;
        private readonly FiltersManager m_filters_manager;

        /// <summary>
        /// Starts true, so get_id uses the base key until UseMapping is set false.
        /// </summary>
        private bool m_use_mapping = true;
        #endregion

        // Objects generator
        sealed class Convertor : IEntityConvertor<Position>
        {
            readonly ITC_OpenPositionList m_src;

            public Convertor(ITC_OpenPositionList _src)
            {
                m_src = _src;
            }

            #region IEntityConvertor Members
            Position IEntityConvertor<Position>.ToEntity(object _item)
            {
                // The raw item must be an ITC_PositionItem, or the cast throws
                // InvalidCastException.
                return new Position((ITC_PositionItem) _item);
            }

            object[] IEntityConvertor<Position>.All
            {
                get
                {
                    var lst = new List<object>();
                    // Count is read once before the loop. For a Count of 3, it copies m_src[0]
                    // through m_src[2] into a new array.
                    for (int k = 0, ofk = m_src.Count; k < ofk; ++k)
                    {
                        lst.Add(m_src[k]);
                    }
                    return lst.ToArray();
                }
            }
            #endregion
        }
    }
}
