/*
 * Owns one trading-center proxy COM object and creates each data collection (accounts, positions,
 * orders, logs, trading profiles) only on first access. Each lazy getter uses double-checked
 * locking on this, with volatile fields so a published instance is seen by other threads.
 * Collections are activated on the proxy right after creation, and profiles are loaded and given
 * time to process events before being published. Dispose disposes whichever collections exist and
 * then fully releases the proxy.
 */
using System;
using ATCenterProxy.interop;
using System.Runtime.InteropServices;

namespace ZendeDor.TradeManager {
    public sealed class TradeManager : ITradeManager, IDisposable, ITradingData {
        volatile Accounts m_accounts_src;
        volatile Positions m_positions_src;
        volatile Orders m_orders_src;
        volatile Logs m_logs_src;
        volatile TradingProfileS m_profiles;
        readonly CATCenterProxyObj m_ATCProxy;
        internal CATCenterProxyObj RawImpl
        {
            get { return m_ATCProxy; }
        }
        /// <summary>
        /// The proxy's flags are set before it is stored; the parameterless overload passes
        /// explicit event processing on and master off.
        /// </summary>
        public TradeManager(bool _explicit_proc_events, bool _master) {
            ITradingCenter atc_proxy = new CATCenterProxyObjClass();
            atc_proxy.ExplicitProcessEvents = _explicit_proc_events;
            atc_proxy.Master = _master;
            m_ATCProxy = (CATCenterProxyObj)atc_proxy;
        }
        public TradeManager() : this(true, false) { }
        /// <summary>
        /// Skips a null field and sets it to null, so disposing the same field twice is harmless.
        /// </summary>
        static void dispose<T>(ref T _obj) where T : class, IDisposable {
            if (!ReferenceEquals(null, _obj)) {
                _obj.Dispose();
            }
            _obj = null;
        }
        /// <summary>
        /// Set before anything is disposed, so a repeated call returns at once.
        /// </summary>
        volatile bool disposed = false;
        public void Dispose() {
            if (disposed) {
                return;
            }
            disposed = true;
            dispose(ref m_accounts_src);
            dispose(ref m_positions_src);
            dispose(ref m_orders_src);
            dispose(ref m_logs_src);
            dispose(ref m_profiles);
            // FinalReleaseComObject drops every runtime-callable-wrapper reference to the proxy,
            // not just one.
            Marshal.FinalReleaseComObject(m_ATCProxy);
        }
        public ITradingProfile[] TradingProfiles {
            get {
                if (null == m_profiles) {
                    lock (this) {
                        if (null == m_profiles) {
                            // The field is assigned only after Load and ProcessEvents finish, so a
                            // thread passing the outer null check never sees a half-loaded
                            // instance.
                            var profiles = new TradingProfileS(m_ATCProxy);
                            profiles.Load();
                            ProcessEvents();
                            m_profiles = profiles;
                        }
                    }
                }
                return m_profiles.Profiles;
            }

        }
        public ITradingData TradingData {
            get { return this; }
        }
        /// <summary>
        /// The time is cast to UInt32 milliseconds, dropping any fraction; the parameterless
        /// overload passes one minute, which becomes 60000.
        /// </summary>
        public void ProcessEvents(TimeSpan max_time) {
            m_ATCProxy.ProcessEvents((UInt32)max_time.TotalMilliseconds);
        }
        public void ProcessEvents() {
            ProcessEvents(TimeSpan.FromMinutes(1));
        }
        public IAccounts Accounts {
            get {
                if (null == m_accounts_src) {
                    lock (this) {
                        // Checked again under the lock so two threads cannot both create a
                        // collection; the new instance is stored before ActivateExSync activates
                        // the account source.
                        if (null == m_accounts_src) {
                            m_accounts_src = new Accounts(m_ATCProxy);
                            m_ATCProxy.TradeInfo.ActivateExSync(ETM_DataSourceTypes.ETMDT_Account);
                        }
                    }
                }
                return m_accounts_src;
            }
        }
        public IPositions Positions {
            get {
                if (null == m_positions_src) {
                    lock (this) {
                        if (null == m_positions_src) {
                            // Same lazy pattern as Accounts, activating the position source.
                            m_positions_src = new Positions(m_ATCProxy);
                            m_ATCProxy.TradeInfo.ActivateExSync(ETM_DataSourceTypes.ETMDT_Position);
                        }
                    }
                }
                return m_positions_src;

            }
        }
        public IOrders Orders {
            get {
                if (null == m_orders_src) {
                    lock (this) {
                        if (null == m_orders_src) {
                            // Same lazy pattern as Accounts, activating the order source.
                            m_orders_src = new Orders(m_ATCProxy);
                            m_ATCProxy.TradeInfo.ActivateExSync(ETM_DataSourceTypes.ETMDT_Order);
                        }
                    }
                }
                return m_orders_src;
            }
        }
        public ILogs Logs {
            get {
                if (null == m_logs_src) {
                    lock (this) {
                        if (null == m_logs_src) {
                            // Same lazy pattern as Accounts, activating the log source.
                            m_logs_src = new Logs(m_ATCProxy);
                            m_ATCProxy.TradeInfo.ActivateExSync(ETM_DataSourceTypes.ETMDT_Log);
                        }
                    }
                }
                return m_logs_src;
            }
        }
    }
}
