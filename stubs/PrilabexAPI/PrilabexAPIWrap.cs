// Stand-in for the Prilabex broker API (namespace PrilabexAPI): the broker's side is done locally.
// Broker holds the logins, accounts and prices that a test or example sets up and feeds; each
// PrilabexAPIWrap is one client connection that answers through its PrilabexCallbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using ATPluginInterfaceInterop;

namespace PrilabexAPI
{
    public static class Broker
    {
        internal class Position { public int Volume; public double AvgPrice; }

        internal class Account
        {
            public string Name, ClientID, Currency;
            public double Cash, CreditLimit;
            public Dictionary<string, Position> Positions = new Dictionary<string, Position>();
        }

        internal class Order
        {
            public string BrokerID, Account, Instrument;
            public int MC_ID, Filled;
            public double AvgFillPrice;
            public MTPA_SOrder3 Spec;
            public PrilabexAPIWrap Owner;
        }

        internal static readonly object Lock = new object();
        internal static readonly Dictionary<string, string> Logins = new Dictionary<string, string>();
        internal static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        internal static readonly Dictionary<string, double[]> Prices = new Dictionary<string, double[]>();
        internal static readonly List<Order> OpenOrders = new List<Order>();
        internal static readonly List<PrilabexAPIWrap> Clients = new List<PrilabexAPIWrap>();
        internal static int NextOrderNumber = 1;

        public static void AddLogin(string clientID, string password)
        {
            lock (Lock) Logins[clientID] = password;
        }

        public static void AddAccount(string clientID, string account, string currency, double cash, double creditLimit)
        {
            lock (Lock) Accounts[account] = new Account { Name = account, ClientID = clientID, Currency = currency, Cash = cash, CreditLimit = creditLimit };
        }

        /// <summary>
        /// A new quote: subscribed clients get it, and open orders that it reaches are filled.
        /// </summary>
        public static void FeedPrice(string instrument, double ask, double bid)
        {
            lock (Lock)
            {
                Prices[instrument] = new[] { ask, bid };
                foreach (var client in Clients.ToArray())
                    client.OnQuote(instrument, ask, bid);
                foreach (var order in OpenOrders.Where(o => o.Instrument == instrument).ToArray())
                    order.Owner.TryFill(order);
            }
        }

        public static void Reset()
        {
            lock (Lock)
            {
                Logins.Clear(); Accounts.Clear(); Prices.Clear(); OpenOrders.Clear(); Clients.Clear();
            }
        }
    }

    public class PrilabexAPIWrap
    {
        const string HashStart = "instrument_id={";

        readonly PrilabexCallbacks m_callbacks;
        readonly Dictionary<string, int> m_subscriptions = new Dictionary<string, int>();
        string m_clientID;

        public PrilabexAPIWrap(PrilabexCallbacks callbacks)
        {
            m_callbacks = callbacks;
        }

        public void Connect(string ip, ushort port, string clientID, string password, string certificate, bool debug)
        {
            string known;
            lock (Broker.Lock)
            {
                if (!Broker.Logins.TryGetValue(clientID ?? string.Empty, out known) || known != password)
                {
                    m_callbacks.ConnectionState(MTPA_ConnectionState.CS_DISCONNECTED,
                        string.Format("Login of {0} at {1}:{2} refused", clientID, ip, port));
                    return;
                }
                m_clientID = clientID;
                Broker.Clients.Add(this);
                m_callbacks.ConnectionState(MTPA_ConnectionState.CS_CONNECTED, string.Format("Connected to {0}:{1}", ip, port));
            }
        }

        public void Disconnect()
        {
            lock (Broker.Lock)
            {
                if (!Broker.Clients.Remove(this))
                    return;
                m_clientID = null;
                m_subscriptions.Clear();
                m_callbacks.ConnectionState(MTPA_ConnectionState.CS_DISCONNECTED, string.Empty);
            }
        }

        public void RequestAccountsList()
        {
            lock (Broker.Lock)
                m_callbacks.OnAccounts(Broker.Accounts.Values.Where(a => a.ClientID == CheckConnected()).Select(a => a.Name).ToArray());
        }

        /// <summary>Currency rates are not kept here: every account is reported in its own currency.</summary>
        public void RequestCurrencies()
        {
            CheckConnected();
        }

        public void RequestAccountsUpdates(string[] accounts)
        {
            lock (Broker.Lock)
            {
                foreach (string name in accounts)
                {
                    var account = FindAccount(name);
                    double invested = 0, openPL = 0;
                    foreach (var pair in account.Positions)
                    {
                        invested += Math.Abs(pair.Value.Volume) * pair.Value.AvgPrice;
                        double mark = Mark(pair.Key, pair.Value.AvgPrice);
                        openPL += pair.Value.Volume * (mark - pair.Value.AvgPrice);
                        m_callbacks.OnPositionUpdate(name, pair.Key, account.Currency, pair.Value.Volume, pair.Value.AvgPrice);
                        m_callbacks.OnPositionUpdateOpenPL(name, pair.Key, pair.Value.Volume * (mark - pair.Value.AvgPrice), account.Currency);
                    }
                    m_callbacks.OnAccountUpdate(name, account.Currency, account.Cash, "Cash");
                    m_callbacks.OnAccountUpdate(name, account.Currency, account.CreditLimit, "Credit limit");
                    m_callbacks.OnAccountTotalBalance(name, account.Cash);
                    m_callbacks.OnAccountUpdateInvested(name, invested);
                    m_callbacks.OnAccountUpdateOpenPL(name, openPL);
                    m_callbacks.OnTradingPower(name, account.Currency, account.Cash + account.CreditLimit - invested);
                }
            }
        }

        public void RequestOpenOrders(string[] accounts)
        {
            lock (Broker.Lock)
            {
                foreach (var order in Broker.OpenOrders.Where(o => accounts.Contains(o.Account) && Broker.Accounts[o.Account].ClientID == CheckConnected()).ToArray())
                {
                    m_callbacks.OnOpenStateIDs(order.MC_ID);
                    Report(order, order.Filled > 0 ? MTPA_OrdrsStatus.OT_PARTIALFILL : MTPA_OrdrsStatus.OT_NEW, 0, string.Empty);
                }
            }
        }

        public void DataSubscribe(string instrument, bool quotes)
        {
            lock (Broker.Lock)
            {
                CheckConnected();
                int count;
                m_subscriptions.TryGetValue(instrument, out count);
                m_subscriptions[instrument] = count + 1;
                double[] price;
                if (Broker.Prices.TryGetValue(instrument, out price))
                    m_callbacks.OnPrice(instrument, price[0], price[1]);
            }
        }

        public void DataUnsubscribe(string instrument, bool quotes)
        {
            lock (Broker.Lock)
            {
                int count;
                if (m_subscriptions.TryGetValue(instrument, out count) && --m_subscriptions[instrument] == 0)
                    m_subscriptions.Remove(instrument);
            }
        }

        /// <summary>
        /// Places the order under the client's ID (mcID) and returns that ID; the broker's own ID
        /// comes back with the order states.
        /// </summary>
        public int PlaceOrder(string instrument, string account, MTPA_SOrder3 order, int mcID,
            bool monitorBidAsk, double tickSize, bool sseClassic, bool omClassic)
        {
            lock (Broker.Lock)
            {
                FindAccount(account);
                if (order.Quantity <= 0)
                    throw new ArgumentException("Order quantity must be positive");
                var entry = new Broker.Order { BrokerID = "PX" + Broker.NextOrderNumber++, Account = account, Instrument = instrument, MC_ID = mcID, Spec = order, Owner = this };
                Broker.OpenOrders.Add(entry);
                Report(entry, MTPA_OrdrsStatus.OT_PENDINGNEW, 0, string.Empty);
                Report(entry, MTPA_OrdrsStatus.OT_NEW, 0, string.Empty);
                TryFill(entry);
                return mcID;
            }
        }

        public void CancelOrder(string brokerID)
        {
            lock (Broker.Lock)
            {
                var order = FindOrder(brokerID);
                Broker.OpenOrders.Remove(order);
                Report(order, MTPA_OrdrsStatus.OT_CANCELLED, 0, "Cancelled");
            }
        }

        public void ModifyOrder(string account, string instrument, int mcID, string brokerID, MTPA_SOrder3 order,
            bool monitorBidAsk, bool sseClassic, bool omClassic)
        {
            lock (Broker.Lock)
            {
                var entry = FindOrder(brokerID);
                if (order.Quantity < entry.Filled)
                    throw new ArgumentException("Order quantity below the filled quantity");
                entry.Spec = order;
                Report(entry, entry.Filled > 0 ? MTPA_OrdrsStatus.OT_PARTIALFILL : MTPA_OrdrsStatus.OT_NEW, 0, "Modified");
                TryFill(entry);
            }
        }

        /// <summary>
        /// The instrument description ("instrument_id={...}") that a name holds; a name without one
        /// is returned as it is, or refused when strict.
        /// </summary>
        public string extract_symbol_hash(string name, bool strict)
        {
            int start = name.IndexOf(HashStart);
            int end = start < 0 ? -1 : name.IndexOf('}', start);
            if (end < 0)
            {
                if (strict)
                    throw new ArgumentException("No instrument description in " + name);
                return name;
            }
            return name.Substring(start, end - start + 1);
        }

        internal void OnQuote(string instrument, double ask, double bid)
        {
            if (m_subscriptions.ContainsKey(instrument))
                m_callbacks.OnPrice(instrument, ask, bid);
        }

        /// <summary>
        /// Fills the rest of the order at once when the last quote reaches it: market orders at the
        /// quote, limit orders at their limit, stop orders at the quote once it crosses the stop.
        /// </summary>
        internal void TryFill(Broker.Order order)
        {
            double[] quote;
            if (!Broker.Prices.TryGetValue(order.Instrument, out quote))
                return;
            bool buy = order.Spec.Action == MTPA_OrdrActn.OA_BUY;
            double price = buy ? quote[0] : quote[1];
            switch (order.Spec.Category)
            {
                case MTPA_OrdrCtgry.OC_LIMIT:
                    if (buy ? price > order.Spec.LimitPrice : price < order.Spec.LimitPrice)
                        return;
                    price = order.Spec.LimitPrice;
                    break;
                case MTPA_OrdrCtgry.OC_STOP:
                    if (buy ? price < order.Spec.StopPrice : price > order.Spec.StopPrice)
                        return;
                    break;
            }
            int quantity = order.Spec.Quantity - order.Filled;
            order.AvgFillPrice = (order.AvgFillPrice * order.Filled + price * quantity) / order.Spec.Quantity;
            order.Filled = order.Spec.Quantity;
            Broker.OpenOrders.Remove(order);
            AddToPosition(Broker.Accounts[order.Account], order.Instrument, buy ? quantity : -quantity, price);
            Report(order, MTPA_OrdrsStatus.OT_FILLED, price, string.Empty);
        }

        static void AddToPosition(Broker.Account account, string instrument, int volume, double price)
        {
            Broker.Position position;
            if (!account.Positions.TryGetValue(instrument, out position))
                account.Positions[instrument] = position = new Broker.Position();
            if (position.Volume != 0 && Math.Sign(position.Volume) != Math.Sign(volume))
            {
                // Closing trades realise their profit or loss into the cash.
                int closed = Math.Min(Math.Abs(volume), Math.Abs(position.Volume)) * Math.Sign(position.Volume);
                account.Cash += closed * (price - position.AvgPrice);
                position.Volume -= closed;
                volume += closed;
            }
            if (volume != 0)
            {
                position.AvgPrice = (position.AvgPrice * Math.Abs(position.Volume) + price * Math.Abs(volume)) / Math.Abs(position.Volume + volume);
                position.Volume += volume;
            }
            if (position.Volume == 0)
                account.Positions.Remove(instrument);
        }

        void Report(Broker.Order order, MTPA_OrdrsStatus state, double lastFillPrice, string message)
        {
            m_callbacks.OnOrderState(order.Account, order.Instrument, order.MC_ID, order.Spec, state,
                order.Filled, order.AvgFillPrice, lastFillPrice, order.BrokerID, message);
        }

        static double Mark(string instrument, double otherwise)
        {
            double[] quote;
            return Broker.Prices.TryGetValue(instrument, out quote) ? (quote[0] + quote[1]) / 2 : otherwise;
        }

        string CheckConnected()
        {
            if (m_clientID == null)
                throw new InvalidOperationException("Not connected");
            return m_clientID;
        }

        Broker.Account FindAccount(string name)
        {
            Broker.Account account;
            if (!Broker.Accounts.TryGetValue(name ?? string.Empty, out account) || account.ClientID != CheckConnected())
                throw new ArgumentException("Unknown account " + name);
            return account;
        }

        Broker.Order FindOrder(string brokerID)
        {
            var order = Broker.OpenOrders.FirstOrDefault(o => o.BrokerID == brokerID && o.Owner == this);
            if (order == null)
                throw new ArgumentException("No open order " + brokerID);
            return order;
        }
    }
}
