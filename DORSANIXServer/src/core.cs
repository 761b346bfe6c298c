/*
 * The server side behind remoting. ServerCoreImplSingleton holds a counted reference to one
 * ServerCoreImpl built from stored login parameters. The core logs in to the broker and raises
 * ConnectionStateChanged, which the Positions and Orders collections follow. On CONNECTED they
 * attach to the session's events, and on DISCONNECTED they detach and clear themselves. Every
 * collection locks on the core's SyncRoot, so each read and update is serialized by one core-wide
 * lock. The core and its collections derive from MarshalByRefObjectInfiniteLifeTime, so clients
 * work on them by reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using LMAX.Common;
using Com.Lmax.Api;
using Com.Lmax.Api.Position;

namespace DORSANIX.Server
{
    /// <summary>The context that a core's collections change in: one lock for the core.</summary>
    internal interface IProcessingCtx
    {
        /// <summary>
        /// A collection's lock must be this object, so locks taken from the core and from its
        /// collections can nest on one thread.
        /// </summary>
        object SyncRoot { get; }
    }

    internal static class Utils
    {
        /// <summary>
        /// Starts at the current UTC tick count. The first ID is that count plus 1, and each later
        /// ID adds 1.
        /// </summary>
        static long s_last_id = DateTime.UtcNow.Ticks;

        /// <summary>A new request ID, unique in the process and across its restarts.</summary>
        public static string RequestIDGenStr
        {
            // Interlocked gives each caller its own number, even when callers run at the same
            // time.
            get { return Interlocked.Increment(ref s_last_id).ToString(); }
        }

        /// <summary>A broker failure callback that raises LMAXException with the message.</summary>
        public static OnFailure FailureCallback(string _message)
        {
            // The failure is written to Trace before the exception is raised, so it is recorded
            // even if no caller catches the exception.
            return (f) =>
            {
                Trace.TraceError("{0}: {1}", _message, f);
                throw new LMAXException(string.Format("{0}: {1}", _message, f));
            };
        }
    }

    /// <summary>
    /// One login's server core, created on the first reference and disposed with the last one.
    /// Instance is the process-wide core, on the login that the trading plug-in saved.
    /// </summary>
    internal sealed class ServerCoreImplSingleton
    {
        /// <summary>
        /// Lazy creates the singleton once, on first use and safely across threads. The login is
        /// read from the "Trading" context at that moment.
        /// </summary>
        static readonly Lazy<ServerCoreImplSingleton> s_instance =
            new Lazy<ServerCoreImplSingleton>(() => new ServerCoreImplSingleton { Params = ParamsStorage.Load("Trading") });

        public static ServerCoreImplSingleton Instance { get { return s_instance.Value; } }

        int m_refs;
        ServerCoreImpl m_impl;

        /// <summary>
        /// Read only when a first reference creates the core, so a change while a core exists takes
        /// effect after the last Release and the next AddRef.
        /// </summary>
        public LoginParams Params { get; set; }

        public ServerCoreImpl Impl { get { lock (this) return m_impl; } }

        public void AddRef()
        {
            lock (this)
            {
                // The postfix increment compares the old count, so only the step from 0 to 1
                // creates a core.
                if (m_refs++ == 0)
                    m_impl = new ServerCoreImpl(Params);
            }
        }

        /// <summary>True when this released the last reference.</summary>
        public bool Release()
        {
            lock (this)
            {
                // With 2 references this leaves 1 and returns false. With 1 it reaches 0, disposes
                // the core and clears it.
                if (--m_refs > 0)
                    return false;
                m_impl.Dispose();
                m_impl = null;
                return true;
            }
        }

        internal sealed class ServerCoreImpl : LMAX.Common.Utils.MarshalByRefObjectInfiniteLifeTime, ICore, IConnector, ISymbology, IDisposable
        {
            readonly object m_sync = new object();
            readonly Trading m_trading;
            /// <summary>
            /// Volatile, because Session is read without the lock.
            /// </summary>
            volatile ISession m_session;
            volatile ConnectionState m_state = ConnectionState.DISCONNECTED;

            public ServerCoreImpl(LoginParams _params)
            {
                Params = _params;
                m_trading = new Trading(this);
            }

            public IConnector Connection { get { return this; } }
            public ITrading Trading { get { return m_trading; } }
            public ITradingData TradingData { get { return m_trading; } }
            public ISymbology Symbology { get { return this; } }
            public ISession Session { get { return m_session; } }
            public LoginParams Settings { get { return Params; } }
            public LoginParams Params { get; private set; }
            public ConnectionState State { get { return m_state; } }
            public object SyncRoot { get { return m_sync; } }
            public event TConnectionStateChanged ConnectionStateChanged;

            /// <summary>Logs in to the broker; a refused login raises LMAXException.</summary>
            public void Connect()
            {
                lock (m_sync)
                {
                    // A call while already connected does nothing.
                    if (m_state == ConnectionState.CONNECTED)
                        return;
                    // Demo selects the demo product type and otherwise the live one. On success
                    // the session is stored before the state changes, so CONNECTED handlers can
                    // already attach to Session.
                    new LmaxApi(Params.Url).Login(
                        new LoginRequest(Params.User, Params.Password, Params.Demo ? ProductType.CFD_DEMO : ProductType.CFD_LIVE),
                        (session) =>
                        {
                            m_session = session;
                            _set_state(ConnectionState.CONNECTED);
                        },
                        Utils.FailureCallback(string.Format("login of {0} failed", Params.User)));
                }
            }

            public void Disconnect()
            {
                lock (m_sync)
                {
                    ISession session = m_session;
                    // Without a session there is nothing to log out of.
                    if (ReferenceEquals(null, session))
                        return;
                    // The collections let go of the session while it is still set.
                    _set_state(ConnectionState.DISCONNECTED);
                    m_session = null;
                    // The logout success callback is empty. A failure goes through
                    // FailureCallback.
                    session.Logout(() => { }, Utils.FailureCallback("logout failed"));
                }
            }

            /// <summary>
            /// Handlers run on the caller's thread. From Disconnect that thread holds m_sync, and
            /// the collections' nested locks on SyncRoot are the same object, so they re-enter
            /// without blocking.
            /// </summary>
            void _set_state(ConnectionState _new_state)
            {
                ConnectionState old_state = m_state;
                m_state = _new_state;
                var handler = ConnectionStateChanged;
                if (handler != null)
                    handler(old_state, _new_state);
            }

            public void Dispose()
            {
                // Disconnect runs first, so the collections detach and clear before trading is
                // disposed.
                Disconnect();
                m_trading.Dispose();
            }
        }
    }

    /// <summary>
    /// A list kept by ID that remote clients read; with _unique an added item replaces the one
    /// with its ID, else it is appended.
    /// </summary>
    internal abstract class BaseCollectionItems<T> : LMAX.Common.Utils.MarshalByRefObjectInfiniteLifeTime, IItems<T>, IDisposable
        where T : class, IItem
    {
        readonly IProcessingCtx m_ctx;
        readonly bool m_unique;
        readonly List<T> m_items = new List<T>();
        protected volatile bool disposed;

        protected BaseCollectionItems(IProcessingCtx _ctx, bool _unique)
        {
            m_ctx = _ctx;
            m_unique = _unique;
        }

        /// <summary>
        /// ToArray copies under the lock, and remote readers receive that snapshot.
        /// </summary>
        public T[] Items { get { lock (m_ctx.SyncRoot) return m_items.ToArray(); } }

        public T GetByID(string _id)
        {
            lock (m_ctx.SyncRoot)
                return m_items.FirstOrDefault(i => i.ID == _id);
        }

        protected void _added(T[] _items)
        {
            lock (m_ctx.SyncRoot)
            {
                foreach (T item in _items)
                {
                    // With _unique set, adding A2 to [A1, B] gives [B, A2]. The replaced item
                    // moves to the end.
                    if (m_unique)
                        m_items.RemoveAll(i => i.ID == item.ID);
                    m_items.Add(item);
                }
            }
        }

        protected void _removed(string _id)
        {
            lock (m_ctx.SyncRoot)
                m_items.RemoveAll(i => i.ID == _id);
        }

        protected void _removed_all()
        {
            lock (m_ctx.SyncRoot)
                m_items.Clear();
        }

        /// <summary>
        /// Virtual, so subclasses can detach their handlers before the list is cleared.
        /// </summary>
        public virtual void Dispose()
        {
            _removed_all();
        }
    }

    /// <summary>The open positions, as the broker's position events report them.</summary>
    internal sealed class Positions : BaseCollectionItems<Position>, IPositions
    {
        readonly ICore m_ctx;

        public Positions(ICore _ctx)
            : base(_ctx, true)
        {
            m_ctx = _ctx;
            // Attached in the constructor, so the collection follows every connection of the core
            // until it is disposed.
            m_ctx.ConnectionStateChanged += _ConnectionStateChanged;
        }

        void _ConnectionStateChanged(ConnectionState _old_state, ConnectionState _new_state)
        {
            switch (_new_state)
            {
                case ConnectionState.CONNECTED:
                    m_ctx.Session.PositionChanged += _PositionChanged;
                    break;
                case ConnectionState.DISCONNECTED:
                    m_ctx.Session.PositionChanged -= _PositionChanged;
                    _removed_all();
                    break;
            }
        }

        void _PositionChanged(PositionEvent _position)
        {
            // The ID is the instrument number, so the list holds at most one position per
            // instrument.
            string id = _position.InstrumentId.ToString();
            // A zero open quantity means the position is closed, so the entry is removed instead
            // of being stored.
            if (_position.OpenQuantity == 0)
                _removed(id);
            else
                _added(new[] { new Position { ID = id, InstrumentID = _position.InstrumentId, OpenQuantity = _position.OpenQuantity, OpenCost = _position.OpenCost } });
        }

        public override void Dispose()
        {
            // The flag keeps a second Dispose from detaching and clearing again.
            if (disposed) { return; }
            disposed = true;
            m_ctx.ConnectionStateChanged -= _ConnectionStateChanged;
            base.Dispose();
        }
    }

    /// <summary>
    /// The orders placed through this core: added before they are sent, then following the
    /// broker's order events.
    /// </summary>
    internal sealed class Orders : BaseCollectionItems<Order>, IOrders
    {
        readonly ICore m_ctx;

        public Orders(ICore _ctx)
            : base(_ctx, true)
        {
            m_ctx = _ctx;
            m_ctx.ConnectionStateChanged += _ConnectionStateChanged;
        }

        /// <summary>
        /// Called before the order is sent, so a broker event for it can already find its entry.
        /// </summary>
        public void Add(OrderPlaceParams _params, string _id)
        {
            _added(new[] { new Order { ID = _id, Params = _params, State = "PLACING" } });
        }

        /// <summary>Undoes the local entry of an order that was not placed.</summary>
        public void Remove(OrderPlaceParams _params, string _id, string _message)
        {
            Trace.TraceWarning("order {0} ({1}) removed: {2}", _id, _params, _message);
            _removed(_id);
        }

        void _ConnectionStateChanged(ConnectionState _old_state, ConnectionState _new_state)
        {
            switch (_new_state)
            {
                case ConnectionState.CONNECTED:
                    m_ctx.Session.OrderChanged += _OrderChanged;
                    break;
                case ConnectionState.DISCONNECTED:
                    m_ctx.Session.OrderChanged -= _OrderChanged;
                    _removed_all();
                    break;
            }
        }

        void _OrderChanged(Com.Lmax.Api.Order.Order _order)
        {
            // Only orders entered through Add under their instruction ID are followed. Events for
            // any other order are ignored.
            Order known = GetByID(_order.InstructionId);
            if (ReferenceEquals(null, known))
                return;
            _added(new[] { new Order
            {
                // The ID and the parameters are taken from the entry that Add stored, and only
                // fill, cancel and state come from the event.
                ID = known.ID,
                Params = known.Params,
                Filled = Math.Abs(_order.FilledQuantity),
                Cancelled = Math.Abs(_order.CancelledQuantity),
                State = _order.FilledQuantity == _order.Quantity ? "FILLED" : _order.CancelledQuantity != 0 ? "CANCELLED" : "WORKING",
            } });
        }

        public override void Dispose()
        {
            if (disposed) { return; }
            disposed = true;
            // Detaching before the base Dispose keeps a state change from refilling the list after
            // it is cleared.
            m_ctx.ConnectionStateChanged -= _ConnectionStateChanged;
            base.Dispose();
        }
    }
}
