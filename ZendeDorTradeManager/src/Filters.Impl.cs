using System;
using System.Collections.Generic;
using ATCenterProxy.interop;

namespace ZendeDor.TradeManager
{
    internal partial class ListFilterATCPWrap<T>
    {
        /// <summary>
        /// The filter's values come from the trading center as changes of its value list, kept in
        /// _sort_order when one is given.
        /// </summary>
        public ListFilterATCPWrap(ITC_ListLikeFilter _cur_src, IEntityConvertor<T> _converter, Comparison<T> _sort_order, T _default_val)
        {
            m_cur_src = _cur_src;
            m_converter = _converter;
            m_sort_order = _sort_order;
            m_default_val = _default_val;
            ((ITC_ItemsChanged_Event)m_cur_src).OnItemChanged += _source_OnItemChanged;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            ((ITC_ItemsChanged_Event)m_cur_src).OnItemChanged -= _source_OnItemChanged;
        }
    }

    /// <summary>
    /// A time interval filter over the trading center's date interval filter.
    /// </summary>
    internal sealed class DateTimeFilterATCPWrap : IDateTimeFilter
    {
        private readonly ITC_DateIntervalFilter m_src;

        public DateTimeFilterATCPWrap(ITC_DateIntervalFilter _src)
        {
            m_src = _src;
        }

        public DateTime From
        {
            get { DateTime from, to; m_src.IntervalGMT(out from, out to); return from; }
        }

        public DateTime To
        {
            get { DateTime from, to; m_src.IntervalGMT(out from, out to); return to; }
        }

        public void SetInterval(DateTime _from, DateTime _to)
        {
            m_src[_from] = _to;
            if (!ReferenceEquals(null, CurrentChanged)) CurrentChanged(this, EventArgs.Empty);
        }

        public event EventHandler CurrentChanged;

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Applies a collection's filters on the trading center whenever one of them changes, unless
    /// applying is suspended: then once, when it is resumed.
    /// </summary>
    public sealed class FiltersManager : IDisposable
    {
        private readonly IFilterApplier m_applier;
        private readonly List<IBaseFilter> m_filters = new List<IBaseFilter>();
        private int m_suspended;
        private bool m_pending;

        internal FiltersManager(IFilterApplier _applier)
        {
            m_applier = _applier;
            ApplySync = true;
        }

        /// <summary>
        /// True: the filtered list is reported before a filter change returns; false: it comes
        /// with the trading center's next events.
        /// </summary>
        public bool ApplySync { get; set; }

        public void Add(IBaseFilter _filter)
        {
            m_filters.Add(_filter);
            _filter.CurrentChanged += _filter_changed;
        }

        public void SuspendApplyFilter()
        {
            ++m_suspended;
        }

        public void ResumeApplyFilter()
        {
            if (--m_suspended == 0 && m_pending) Apply();
        }

        public void Apply()
        {
            m_pending = false;
            m_applier.Apply(ApplySync);
        }

        private void _filter_changed(object sender, EventArgs e)
        {
            if (m_suspended > 0) m_pending = true;
            else Apply();
        }

        public void Dispose()
        {
            foreach (var filter in m_filters) filter.CurrentChanged -= _filter_changed;
            m_filters.Clear();
        }
    }

    internal static class Algorithms
    {
        /// <summary>
        /// The place to insert _value in the sorted _items: after every item that does not sort
        /// after it.
        /// </summary>
        public static int BinarySearch<T>(IList<T> _items, T _value, Comparison<T> _order)
        {
            int low = 0, high = _items.Count;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (_order(_items[middle], _value) <= 0) low = middle + 1;
                else high = middle;
            }
            return low;
        }
    }
}
