/*
 * A COM-visible data-feed plug-in and a WCF duplex client of the BridaRo service, with this object
 * receiving the service's callbacks. Construction opens the client and registers it under a fresh
 * client ID. Dispose unregisters that ID and aborts the channel, so no call may follow Dispose.
 * DOM subscriptions map a transaction ID to the host's listener, and OnDOM looks up that map to
 * route data. Every other callback only writes a log line. Callbacks may run at the same time on
 * any thread, because ConcurrencyMode.Multiple is set without a synchronization context, so the
 * listener map is locked on every access.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ServiceModel;
using CynoDor.BridaRoServiceRef;
using DorroNia;
using IxteTo.GuidsDefinitions;

namespace CynoDor
{
	/// <summary>
	/// The BridaRo data-feed plug-in that the platform creates: registers with the BridaRo service
	/// through the client endpoint that the host's configuration names, passes the host's requests
	/// on, and hands what comes back to the DOM listeners or to the log.
	/// </summary>
	[ComVisible(true)]
	[Guid(GUIDS.CLSID_DEFINE_CynoDor)]
	[ProgId(GUIDS.BridaRoProgID)]
	[ClassInterface(ClassInterfaceType.None)]
	[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
	public sealed class DataFeedPlugin : IBridaRoServiceCallback, ItsSupplierDOM, IDisposable
	{
		/// <summary>
		/// A new ID for each instance. Register and UnRegister use the same value, so two plug-ins
		/// in one process register separately.
		/// </summary>
		readonly string m_clientID = Guid.NewGuid().ToString();
		readonly Logger m_log = new Logger("CynoDor");
		readonly DatafeedServiceClient m_client;
		/// <summary>
		/// Keyed by transaction ID. Subscribing again with an ID that is already present replaces
		/// the listener.
		/// </summary>
		readonly Dictionary<int, ItsSupplierListener> m_domListeners = new Dictionary<int, ItsSupplierListener>();

		public DataFeedPlugin()
		{
			// InstanceContext(this) makes this object the callback target. If Register throws, the
			// plug-in is never created.
			m_client = new DatafeedServiceClient(new InstanceContext(this));
			m_client.Register(m_clientID);
		}

		/// <summary>
		/// The BridaRo service's operations, for the host's requests other than the DOM.
		/// </summary>
		public IBridaRoService Service
		{
			// Requests made through this property share the client and channel that the DOM calls
			// use.
			get { return m_client; }
		}

		public void Dispose()
		{
			// UnRegister must come before Abort, because after Abort the client can no longer
			// send.
			m_client.UnRegister(m_clientID);
			// Mono does not finish closing a NetTcp duplex session; the session ends with the channel.
			m_client.Abort();
			m_log.Dispose();
		}

		#region ItsSupplierDOM
		public void SubscribeDOM(object pSink, SDOMRequest DOMRequest)
		{
			// The listener is stored before DOMSubscribe, so data that arrives right after the
			// request already finds it. The cast throws for a sink that is not an
			// ItsSupplierListener, and then nothing is sent.
			lock (m_domListeners)
				m_domListeners[DOMRequest.TransactionId] = (ItsSupplierListener)pSink;
			// The host's SymbolName is sent as symbol_hash and its Description as ticker.
			m_client.DOMSubscribe(DOMRequest.TransactionId, new Symbol { symbol_hash = DOMRequest.SymbolName, ticker = DOMRequest.Description });
		}

		public void UnsubscribeDOM(int TransactionId)
		{
			// The listener is dropped before the service is told, so data still arriving for this
			// ID is logged instead of delivered.
			lock (m_domListeners)
				m_domListeners.Remove(TransactionId);
			m_client.DOMUnsubscribe(TransactionId);
		}
		#endregion

		#region IBridaRoServiceCallback
		public void OnDOM(int id, DOMData data)
		{
			// The lookup happens under the lock, but the listener is called after the lock is
			// released, so a slow listener does not hold up other callbacks or subscriptions.
			ItsSupplierListener listener;
			lock (m_domListeners)
				m_domListeners.TryGetValue(id, out listener);
			if (listener == null)
				m_log.LogText(string.Format("DOM {0} without a listener", id));
			else
				listener.DataChanged(id, data);
		}

		public void BridaRoInfo(int code, int addressee, string info)
		{
			m_log.LogText(string.Format("Info {0} to {1}: {2}", code, addressee, info));
		}

		public void OnConnectionState(int state)
		{
			m_log.LogText(string.Format("Connection state {0}", state));
		}

		/// <summary>
		/// The order report only goes to the log. The plug-in passes it to no host interface.
		/// </summary>
		public void OnOrderState(string account, string symbol, int id, int q, int qFilled, int action, double limitPrice, double stopPrice, double executionPrice, int state)
		{
			m_log.LogText(string.Format("Order {0} {1} {2}: action {3} q {4} filled {5} limit {6} stop {7} at {8}, state {9}",
				id, account, symbol, action, q, qFilled, limitPrice, stopPrice, executionPrice, state));
		}

		public void OnRealTime(RTTick tick)
		{
			m_log.LogText(string.Format("Tick {0} {1} x {2} at {3:o}", tick.symbol_hash, tick.price, tick.QTick, tick.dateTime));
		}

		public void OnStatusLine(SLData tick)
		{
			m_log.LogText(string.Format("Quote {0} bid {1} x {2} ask {3} x {4}", tick.symbol_hash, tick.bidPrice, tick.qBid, tick.askPrice, tick.qAsk));
		}

		/// <summary>
		/// Only the count is logged, and the ticks themselves go no further. The same holds for
		/// bars and search results.
		/// </summary>
		public void OnHistoryTicks(int reqID, HTick[] ticks)
		{
			m_log.LogText(string.Format("History {0}: {1} ticks", reqID, ticks.Length));
		}

		public void OnHistoryBars(int reqID, HBar[] bars)
		{
			m_log.LogText(string.Format("History {0}: {1} bars", reqID, bars.Length));
		}

		public void OnSymbolSearch(string pattern, Symbol[] symbols)
		{
			m_log.LogText(string.Format("Search {0}: {1} symbols", pattern, symbols.Length));
		}

		public void OnBalance(string account, double balance)
		{
			m_log.LogText(string.Format("Balance {0}: {1}", account, balance));
		}

		public void OnPosition(string account, string symbol_hash, int quantity, double avg_price)
		{
			m_log.LogText(string.Format("Position {0} {1}: {2} at {3}", account, symbol_hash, quantity, avg_price));
		}

		public void OnPositionPL(string account, string symbol_hash, double openPL, string currency)
		{
			m_log.LogText(string.Format("Position {0} {1}: open P/L {2} {3}", account, symbol_hash, openPL, currency));
		}
		#endregion
	}
}
