using ATCenterProxy.interop;

namespace ZendeDor.TradeManager {

    partial class DataSource<T> {
        /// <summary>
        /// The source is one of the trading center's lists, which report their changes through
        /// ITC_ItemsChanged_Event.
        /// </summary>
        public DataSource(object _source, IEntityConvertor<T> _creator) {
            m_source = (ITC_ItemsChanged_Event)_source;
            m_creator = _creator;
            m_source.OnItemChanged += _source_OnItemChanged;
        }

        public virtual void Dispose() {
            if (disposed) {
                return;
            }
            disposed = true;
            m_source.OnItemChanged -= _source_OnItemChanged;
        }
    }
}
