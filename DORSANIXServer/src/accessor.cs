/*
 * Hands out reference-counted server objects keyed by a login hash and builds the trading facade
 * on top of one connection context. CoreAccessor keeps a static table of Core objects. Each call
 * to Server either reuses the Core for the same hash or creates one, and adds a reference that the
 * caller gives back through Core.Dispose. Once the last reference is released, Core.Dispose
 * removes the table entry. CoreSingleton instead wraps the one process-wide
 * ServerCoreImplSingleton.Instance and takes its reference lazily on first property access.
 * Trading, Accounts and AccountBalances work off an ICore context: the collections fill and empty
 * on connection-state changes, and Trading turns order requests into session calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Lifetime;
using System.Security.Permissions;
using LMAX.Common;
using Com.Lmax.Api;
using Com.Lmax.Api.Account;
using Com.Lmax.Api.Order;
using System.Diagnostics;

namespace DORSANIX.Server
{
    public sealed class CoreAccessor : LMAX.Common.Utils.MarshalByRefObjectInfiniteLifeTime, ILMAXServerAccessor
    {
        /// <summary>
        /// Static, so every CoreAccessor in the process shares one table; the key is
        /// LoginParams.Hash, which Core.Key reads back when the entry is removed.
        /// </summary>
        internal static readonly Dictionary<string, Core> s_Cores = new Dictionary<string, Core>();
        private volatile bool disposed;
        /// <summary>
        /// Only sets the flag; Cores handed out by this accessor stay in the shared table until
        /// their own references are released through Core.Dispose.
        /// </summary>
        public void Dispose()
        {
            if (disposed) { return; }
            disposed = true;
        }

        /// <summary>
        /// Each call adds one reference to the returned Core, and each caller must Dispose it once.
        /// For example, two logins with hash "abc" get the same Core, its count goes up twice, and
        /// the table entry survives the first Dispose.
        /// </summary>
        public ILMAXServer Server(LoginParams _params)
        {
            Core core;
            // The lookup, the insert and the AddRef happen under one lock, which Core.Dispose
            // also takes, so two logins with the same hash never create two Cores.
            lock (s_Cores)
            {
                if (s_Cores.ContainsKey(_params.Hash))
                    core = s_Cores[_params.Hash];
                else
                {
                    core = new Core(this, _params);
                    s_Cores[_params.Hash] = core;
                }
                core.AddRef();
            }
            return core;
        }

        /// <summary>
        /// Each read creates a new CoreSingleton that takes no reference until one of its
        /// properties is used, so each wrapper read here needs its own Dispose.
        /// </summary>
        public ILMAXServer DefaultServer { get { return new CoreSingleton(); } }

        /// <summary>
        /// Called from Core.Dispose while that method already holds the s_Cores lock; Monitor locks
        /// are re-entrant on the same thread, so taking it again here doesn't block.
        /// </summary>
        internal void remove(Core core)
        {
            lock (s_Cores) { s_Cores.Remove(core.Key); }
        }
    }

    public sealed class Core : LMAX.Common.Utils.MarshalByRefObjectInfiniteLifeTime, ILMAXServer
    {
        /// <summary>
        /// Each Core creates its own ServerCoreImplSingleton rather than using the shared Instance,
        /// so different login hashes get separate implementations.
        /// </summary>
        private readonly ServerCoreImplSingleton m_impl = new ServerCoreImplSingleton();
        private readonly CoreAccessor m_master;

        public IConnector Connection { get { return Impl.Connection; } }
        public ITrading Trading { get { return Impl.Trading; } }
        public ITradingData TradingData { get { return Impl.TradingData; } }
        public ISymbology Symbology { get { return Impl.Symbology; } }
        public ISymbolFinder SymbolFinder { get { return this.Symbology; } }

        public Core(CoreAccessor accessor, LoginParams _params)
        {
            m_master = accessor;
            // The login parameters are stored on the implementation; Key reads the hash back from
            // them, so it equals the table key used in CoreAccessor.Server.
            m_impl.Params = _params;
        }

        private ServerCoreImplSingleton.ServerCoreImpl Impl { get { return m_impl.Impl; } }
        public string Key { get { return m_impl.Params.Hash; } }

        public void AddRef()
        {
            m_impl.AddRef();
        }

        private volatile bool disposed;
        /// <summary>
        /// Each call from a holder releases one reference. disposed is set only when Release
        /// reports the last one, so earlier calls don't make later ones return early. The release
        /// and the removal both run under the table lock, so a concurrent Server call can't pick up
        /// this Core between the final release and its removal.
        /// </summary>
        public void Dispose()
        {
            if (disposed) { return; }
            lock (CoreAccessor.s_Cores)
            {
                if (m_impl.Release())
                {// last ref
                    disposed = true;
                    m_master.remove(this);
                }
            }
        }
    }

    /// <summary>
    /// Wrapper over the shared ServerCoreImplSingleton.Instance; constructing it costs nothing and
    /// the reference is taken on first use.
    /// </summary>
    internal sealed class CoreSingleton : LMAX.Common.Utils.MarshalByRefObjectInfiniteLifeTime, ILMAXServer
    {
        /// <summary>
        /// Double-checked under a lock on this object: once m_impl is set, later callers return
        /// early, so only the first caller AddRefs the shared instance.
        /// </summary>
        private void _delay_init()
        {
            lock (this)
            {
                if (!ReferenceEquals(null, m_impl)) { return; }
                ServerCoreImplSingleton impl = ServerCoreImplSingleton.Instance;
                impl.AddRef();
                m_impl = impl.Impl;
            }
        }

        public IConnector Connection { get { return Impl.Connection; } }
        public ITrading Trading { get { return Impl.Trading; } }
        public ITradingData TradingData { get { return Impl.TradingData; } }
        public ISymbology Symbology { get { return Impl.Symbology; } }
        public ISymbolFinder SymbolFinder { get { return this.Symbology; } }

        private volatile ServerCoreImplSingleton.ServerCoreImpl m_impl;

        private ServerCoreImplSingleton.ServerCoreImpl Impl
        {
            get
            {
                _delay_init(); return m_impl;
            }
        }

        /// <summary>
        /// Releases the shared instance only when a reference was taken; a wrapper whose properties
        /// were never read releases nothing. Reading a property after this runs _delay_init again
        /// and takes a new reference.
        /// </summary>
        public void Dispose()
        {
            if (ReferenceEquals(null, m_impl)) { return; }
            m_impl = null;
            ServerCoreImplSingleton.Instance.Release();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Context the trading collections share: the session that requests go out on, trading data for
    /// account lookups, and connection-state notifications that decide when collections fill and
    /// empty.
    /// </summary>
    internal interface ICore : IProcessingCtx
    {
        ISession Session { get; }
        ISymbology Symbology { get; }
        ITradingData TradingData { get; }
        LoginParams Settings { get; }
        LoginParams Params { get; }
        event TConnectionStateChanged ConnectionStateChanged;
        ConnectionState State { get; }
    }

    internal sealed class Accounts : BaseCollectionItems<Account>, IAccounts
    {
        readonly ICore m_ctx;
        public Accounts(ICore _ctx)
            : base(_ctx, true)
        {
            m_ctx = _ctx;
            m_ctx.ConnectionStateChanged += _ConnectionStateChanged;
        }

        /// <summary>
        /// A connect adds one Account built from the session's account details, and a disconnect
        /// clears the collection; any other state leaves it as it is.
        /// </summary>
        void _ConnectionStateChanged(ConnectionState _old_state, ConnectionState _new_state)
        {
            switch (_new_state)
            {
                case ConnectionState.CONNECTED:
                    _added(new[] { new Account(m_ctx.Session.AccountDetails) });
                    break;
                case ConnectionState.DISCONNECTED:
                    _removed_all();
                    break;
            }
        }

        /// <summary>
        /// Detaches from state changes before the base is disposed, so no later connect adds items
        /// to this collection.
        /// </summary>
        public override void Dispose()
        {
            if (disposed) { return; }
            disposed = true;

            m_ctx.ConnectionStateChanged -= _ConnectionStateChanged;
            base.Dispose();
        }
    }

    internal sealed class AccountBalances : BaseCollectionItems<AccountBalance>, IAccountBalance
    {
        readonly ICore m_ctx;
        public AccountBalances(ICore _ctx)
            : base(_ctx, true)
        {
            m_ctx = _ctx;
            m_ctx.ConnectionStateChanged += _ConnectionStateChanged;
        }

        /// <summary>
        /// Connect starts listening and polling; disconnect undoes both and clears the balances.
        /// Other states are ignored.
        /// </summary>
        void _ConnectionStateChanged(ConnectionState _old_state, ConnectionState _new_state)
        {
            switch (_new_state)
            {
                case ConnectionState.CONNECTED:
                    _on_connect();
                    break;
                case ConnectionState.DISCONNECTED:
                    _on_disconnect();
                    break;
            }
        }

        /// <summary>
        /// Undoes _on_connect: stops the polling timer, detaches the update handler, then removes
        /// every balance.
        /// </summary>
        private void _on_disconnect()
        {
            _stop_req_timer();
            m_ctx.Session.AccountStateUpdated -= _AccountStateUpdated;
            _removed_all();
        }

        private void _stop_req_timer()
        {
            if (!object.ReferenceEquals(null, m_updater))
            {
                // The timer is handed to the shared Dispose helper with a 5000 argument; nothing
                // happens if no timer was ever started.
                LMAX.Common.Utils.Dispose(m_updater, 5000);
            }
        }

        /// <summary>
        /// The handler is attached before the timer starts, so a response to the first poll already
        /// has a listener.
        /// </summary>
        private void _on_connect()
        {
            m_ctx.Session.AccountStateUpdated += _AccountStateUpdated;
            _start_req_timer();
        }

        private void _start_req_timer()
        {
            // First request after 10000 ms, then every 10000 ms. Both request callbacks are empty:
            // results arrive only through AccountStateUpdated, which _AccountStateUpdated turns
            // into balances.
            m_updater = new System.Threading.Timer((_state) =>
                {
                    try
                    {
                        ISession _session = m_ctx.Session;
                        // The session is read again on each tick, and the tick does nothing while
                        // it is null.
                        if (!ReferenceEquals(null, _session))
                        {
                            _session.RequestAccountState(
                                new AccountStateRequest(),
                                () => { },
                                (f) => { }
                                );
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are traced and swallowed, because an exception escaping a
                        // Timer callback on a thread-pool thread would end the process.
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                    }
                }, null, 10000, 10000);
        }

        /// <summary>
        /// Each event adds a new AccountBalance. Its currency comes from the Account in TradingData
        /// whose ID matches the event's AccountId as a string, so that account must already be in
        /// the Accounts collection.
        /// </summary>
        private void _AccountStateUpdated(AccountStateEvent accountState)
        {
            this._added(new[]{new AccountBalance(
                accountState,
                m_ctx.TradingData.Accounts.GetByID(accountState.AccountId.ToString()).Currency
                )});
        }

        public override void Dispose()
        {
            if (disposed) { return; }
            disposed = true;
            m_ctx.ConnectionStateChanged -= _ConnectionStateChanged;
            // The disconnect path runs here only while still connected; otherwise the DISCONNECTED
            // event has already run it.
            if (m_ctx.State == ConnectionState.CONNECTED) _on_disconnect();
            base.Dispose();
        }

        System.Threading.Timer m_updater;
    }

    internal sealed class Trading : LMAX.Common.Utils.MarshalByRefObjectInfiniteLifeTime, ITrading
    {
        readonly ICore m_ctx;

        /// <summary>
        /// Builds the four collections on the same context; each handles that context's
        /// connection-state changes itself, and Dispose tears them down in this order.
        /// </summary>
        public Trading(ICore _ctx)
        {
            m_ctx = _ctx;
            m_positions = new Positions(_ctx);
            m_accounts = new Accounts(_ctx);
            m_account_balances = new AccountBalances(_ctx);
            m_orders = new Orders(_ctx);
        }

        public string PlaceOrder(OrderPlaceParams _params)
        {
            // One fresh request ID serves as the order's external ID and as the key under which
            // m_orders tracks it.
            string _order_id = Utils.RequestIDGenStr;
            try
            {
                switch (_params.Category)
                {
                    case OrderCategory.LIMIT:
                        {
                            // The order is added to m_orders before the session call is made.
                            m_orders.Add(_params, _order_id);
                            // Limit and stop specifications carry Price cast to decimal, while the
                            // market one has no price. The success callback only asserts that the
                            // session echoes the same ID; a failure is reported through
                            // Utils.FailureCallback with the parameters in its message.
                            m_ctx.Session.PlaceLimitOrder(
                            new LimitOrderSpecification(
                            _order_id,
                            _params.InstrumentID,
                            (decimal)_params.Price,
                            _params.ConractsForPlace,
                            _params.TIF
                            ),
                            (id) => Trace.Assert(_order_id == id),
                            Utils.FailureCallback(string.Format("place order {0} failed", _params))
                            );
                        }
                        break;
                    case OrderCategory.MARKET:
                        {
                            m_orders.Add(_params, _order_id);
                            m_ctx.Session.PlaceMarketOrder(
                            new MarketOrderSpecification(
                            _order_id,
                            _params.InstrumentID,
                            _params.ConractsForPlace,
                            _params.TIF
                            ),
                            (id) => Trace.Assert(_order_id == id),
                            Utils.FailureCallback(string.Format("place order {0} failed", _params))
                            );
                        }
                        break;
                    case OrderCategory.STOP:
                        {
                            m_orders.Add(_params, _order_id);
                            m_ctx.Session.PlaceStopOrder(
                                new StopOrderSpecification(
                            _order_id,
                            _params.InstrumentID,
                            (decimal)_params.Price,
                            _params.ConractsForPlace,
                            _params.TIF
                            ),
                            (id) => Trace.Assert(_order_id == id),
                            Utils.FailureCallback(string.Format("place order {0} failed", _params))
                            );
                        }
                        break;
                    // Any other category throws here before anything is added, and the exception
                    // is caught just below.
                    default: throw new LMAXException(string.Format("OrderCategory {0} not supported", _params.Category));
                }
            }
            catch (LMAXException _e)
            {
                // An LMAXException from any branch removes the tracked order with the exception's
                // message; exceptions of other types propagate to the caller.
                m_orders.Remove(_params, _order_id, _e.Message);
            }
            // The returned string combines the external ID with the instrument ID and is returned
            // even when placement failed; CancelOrder splits it back apart.
            return LMAX.Common.Utils.OrderID2String(_order_id, _params.InstrumentID);
        }

        /// <summary>
        /// Expects a string built by OrderID2String, as PlaceOrder returns. The cancel request gets
        /// its own new request ID. Success is ignored, and a failure is reported through
        /// Utils.FailureCallback.
        /// </summary>
        public void CancelOrder(string _id)
        {
            string _external_id;
            long _instrument_id;
            LMAX.Common.Utils.String2OrderID(_id, out _external_id, out _instrument_id);
            m_ctx.Session.CancelOrder(new CancelOrderRequest(
                Utils.RequestIDGenStr, _instrument_id, _external_id),
                (id) => { },
                Utils.FailureCallback(string.Format("cancel order {0} failed", _id)));
        }

        public IAccounts Accounts { get { return m_accounts; } }
        public IAccountBalance AccountBalance { get { return m_account_balances; } }
        public IPositions Positions { get { return m_positions; } }
        public IOrders Orders { get { return m_orders; } }

        private volatile bool disposed;
        /// <summary>
        /// Runs once; later calls return at the flag without disposing the collections again.
        /// </summary>
        public void Dispose()
        {
            if (disposed) { return; }
            disposed = true;
            m_positions.Dispose();
            m_accounts.Dispose();
            m_account_balances.Dispose();
            m_orders.Dispose();
        }

        readonly Positions m_positions;
        readonly Accounts m_accounts;
        readonly AccountBalances m_account_balances;
        readonly Orders m_orders;
    }
}
