// Stand-in for the BridaRo trading and data service, the server side of IBridaRoService: keeps
// the registered clients, logins, accounts, orders and positions in memory, answers subscriptions,
// history and searches from the symbols, quotes and DOM rows that a caller feeds it, and calls
// back as the contract says. It listens on NetTcp at the address of the setting
// "BridaRoServiceAddress" (a loopback address).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using CynoDor.BridaRoServiceRef;

namespace BridaRoService
{
    /// <summary>
    /// The server side of the BridaRo contract (IBridaRoService of CynoDor, the same operations and
    /// messages). Its callbacks are sent one way, and the replies that the client sends for them
    /// are taken in by Unmatched: Mono's duplex channel would otherwise hand a reply that comes
    /// while no operation runs to the dispatcher, which has no operation for it.
    /// </summary>
    [ServiceContract(Name = "IBridaRoService", CallbackContract = typeof(IBridaRoCallback))]
    public interface IBridaRoServer
    {
        [OperationContract] void Register(string clientID);
        [OperationContract] void UnRegister(string clientID);
        [OperationContract] bool Connect(ConnectionParams connParams);
        [OperationContract] string[] AccountsList();
        [OperationContract] int PlaceOrder(string symbol, string account, Order order);
        [OperationContract] bool CancelOrder(int id);
        [OperationContract] void AddTicker(string hash, string ticker);
        [OperationContract] Symbol SymbolByHash(string hash);
        [OperationContract] void DataSubscribe(Symbol symbol);
        [OperationContract] void DataUnsubscribe(Symbol symbol);
        [OperationContract] void HistorySubscribe(Symbol symbol, int id, int res, int resSize, DateTime from, DateTime to, string sessTZinfo);
        [OperationContract] void DOMSubscribe(int id, Symbol symbol);
        [OperationContract] void DOMUnsubscribe(int id);
        [OperationContract] void SearchSymbols(string pattern);
        [OperationContract] void MarketPositionUpdatesSubscribe(string account);
        [OperationContract] void OrderUpdatesSubscribe(string account);
        [OperationContract] void BalanceUpdatesSubscribe(string account);
        [OperationContract(Action = "*", IsOneWay = true)] void Unmatched(Message message);
    }

    public interface IBridaRoCallback
    {
        [OperationContract(IsOneWay = true)] void BridaRoInfo(int code, int addressee, string info);
        [OperationContract(IsOneWay = true)] void OnConnectionState(int state);
        [OperationContract(IsOneWay = true)] void OnOrderState(string account, string symbol, int id, int q, int qFilled, int action, double limitPrice, double stopPrice, double executionPrice, int state);
        [OperationContract(IsOneWay = true)] void OnRealTime(RTTick tick);
        [OperationContract(IsOneWay = true)] void OnStatusLine(SLData tick);
        [OperationContract(IsOneWay = true)] void OnHistoryTicks(int reqID, HTick[] ticks);
        [OperationContract(IsOneWay = true)] void OnHistoryBars(int reqID, HBar[] bars);
        [OperationContract(IsOneWay = true)] void OnSymbolSearch(string pattern, Symbol[] symbols);
        [OperationContract(IsOneWay = true)] void OnDOM(int id, DOMData data);
        [OperationContract(IsOneWay = true)] void OnBalance(string account, double balance);
        [OperationContract(IsOneWay = true)] void OnPosition(string account, string symbol_hash, int quantity, double avg_price);
        [OperationContract(IsOneWay = true)] void OnPositionPL(string account, string symbol_hash, double openPL, string currency);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class BridaRoService : IBridaRoServer
    {
        public const int Disconnected = 0, Connected = 1;
        public const int OrderWorking = 1, OrderFilled = 2, OrderCancelled = 3;
        public const int ActionBuy = 1, ActionSell = 2;

        class Tick { public DateTime Time; public double Ask, Bid; public int QAsk, QBid; }
        class OrderEntry { public int ID, Filled; public string Account, Symbol; public Order Order; public double ExecutionPrice; public IBridaRoCallback Owner; }
        class Position { public int Quantity; public double AvgPrice; }

        readonly object m_lock = new object();
        readonly Dictionary<string, IBridaRoCallback> m_callers = new Dictionary<string, IBridaRoCallback>();
        readonly Dictionary<string, IBridaRoCallback> m_clients = new Dictionary<string, IBridaRoCallback>();
        readonly Dictionary<string, string> m_logins = new Dictionary<string, string>();
        readonly Dictionary<string, double> m_balances = new Dictionary<string, double>();
        readonly Dictionary<string, string> m_currencies = new Dictionary<string, string>();
        readonly Dictionary<string, string> m_tickers = new Dictionary<string, string>();
        readonly Dictionary<string, List<Tick>> m_ticks = new Dictionary<string, List<Tick>>();
        readonly List<KeyValuePair<string, IBridaRoCallback>> m_dataSubscribers = new List<KeyValuePair<string, IBridaRoCallback>>();
        readonly Dictionary<int, KeyValuePair<string, IBridaRoCallback>> m_domSubscribers = new Dictionary<int, KeyValuePair<string, IBridaRoCallback>>();
        readonly Dictionary<string, List<IBridaRoCallback>> m_positionSubscribers = new Dictionary<string, List<IBridaRoCallback>>();
        readonly Dictionary<string, List<IBridaRoCallback>> m_orderSubscribers = new Dictionary<string, List<IBridaRoCallback>>();
        readonly Dictionary<string, List<IBridaRoCallback>> m_balanceSubscribers = new Dictionary<string, List<IBridaRoCallback>>();
        readonly List<OrderEntry> m_orders = new List<OrderEntry>();
        readonly Dictionary<string, Position> m_positions = new Dictionary<string, Position>();
        int m_nextOrderID = 1;

        /// <summary>Hosts the service at the address of the setting BridaRoServiceAddress.</summary>
        public static ServiceHost Start(BridaRoService service)
        {
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(IBridaRoServer), new NetTcpBinding(SecurityMode.None),
                ConfigurationManager.AppSettings["BridaRoServiceAddress"]);
            host.Open();
            return host;
        }

        /// <summary>The calling client's callback channel, one per session.</summary>
        IBridaRoCallback Caller
        {
            get
            {
                IBridaRoCallback caller;
                lock (m_callers)
                    if (!m_callers.TryGetValue(OperationContext.Current.SessionId, out caller))
                        m_callers[OperationContext.Current.SessionId] = caller = OperationContext.Current.GetCallbackChannel<IBridaRoCallback>();
                return caller;
            }
        }

        #region what a caller feeds
        public void AddLogin(string user, string pass) { lock (m_lock) m_logins[user] = pass; }

        public void AddAccount(string account, string currency, double balance)
        {
            lock (m_lock)
            {
                m_balances[account] = balance;
                m_currencies[account] = currency;
            }
        }

        /// <summary>A new quote: data subscribers get the tick and the status line, and open orders it reaches fill.</summary>
        public void FeedQuote(string hash, DateTime time, double ask, double bid, int qAsk, int qBid)
        {
            lock (m_lock)
            {
                List<Tick> ticks;
                if (!m_ticks.TryGetValue(hash, out ticks))
                    m_ticks[hash] = ticks = new List<Tick>();
                ticks.Add(new Tick { Time = time, Ask = ask, Bid = bid, QAsk = qAsk, QBid = qBid });
                foreach (var subscriber in m_dataSubscribers.Where(s => s.Key == hash))
                {
                    subscriber.Value.OnRealTime(new RTTick { symbol_hash = hash, dateTime = time, price = (ask + bid) / 2, QTick = Math.Min(qAsk, qBid) });
                    subscriber.Value.OnStatusLine(new SLData { symbol_hash = hash, dateTime = time, askPrice = ask, bidPrice = bid, qAsk = qAsk, qBid = qBid });
                }
                foreach (var order in m_orders.Where(o => o.Symbol == hash && o.Filled == 0).ToArray())
                    TryFill(order);
            }
        }

        /// <summary>New DOM rows of a symbol for its DOM subscribers, each row tagged with the subscription ID.</summary>
        public void FeedDOM(string hash, int opCode, ItemRec[] rows)
        {
            lock (m_lock)
            {
                foreach (var subscription in m_domSubscribers.Where(s => s.Value.Key == hash))
                {
                    var tagged = rows.Select(r => new ItemRec { Exchange = r.Exchange, Price = r.Price, Quantity = r.Quantity, ReqID = subscription.Key }).ToArray();
                    subscription.Value.Value.OnDOM(subscription.Key, new DOMData { DateTime = DateTime.Now, OpCode = opCode, ItemRecs = tagged });
                }
            }
        }
        #endregion

        #region IBridaRoServer
        public void Unmatched(Message message)
        {
        }

        public void Register(string clientID) { lock (m_lock) m_clients[clientID] = Caller; }

        public void UnRegister(string clientID)
        {
            lock (m_lock)
            {
                IBridaRoCallback client;
                if (!m_clients.TryGetValue(clientID, out client))
                    return;
                m_clients.Remove(clientID);
                m_dataSubscribers.RemoveAll(s => s.Value == client);
                foreach (var id in m_domSubscribers.Where(s => s.Value.Value == client).Select(s => s.Key).ToArray())
                    m_domSubscribers.Remove(id);
                foreach (var list in m_positionSubscribers.Values.Concat(m_orderSubscribers.Values).Concat(m_balanceSubscribers.Values))
                    list.RemoveAll(c => c == client);
            }
        }

        public bool Connect(ConnectionParams connParams)
        {
            string pass;
            bool connected;
            lock (m_lock)
                connected = m_logins.TryGetValue(connParams.User ?? string.Empty, out pass) && pass == connParams.Pass;
            Caller.OnConnectionState(connected ? Connected : Disconnected);
            return connected;
        }

        public string[] AccountsList() { lock (m_lock) return m_balances.Keys.ToArray(); }

        /// <summary>
        /// A limit order (LimitPrice set) fills at its limit once the quote reaches it, a stop order
        /// (StopPrice set) at the quote once it crosses the stop, any other at the quote.
        /// </summary>
        public int PlaceOrder(string symbol, string account, Order order)
        {
            lock (m_lock)
            {
                if (!m_balances.ContainsKey(account) || order.Quantity <= 0)
                    return -1;
                var entry = new OrderEntry { ID = m_nextOrderID++, Account = account, Symbol = symbol, Order = order, Owner = Caller };
                m_orders.Add(entry);
                ReportOrder(entry, OrderWorking);
                TryFill(entry);
                return entry.ID;
            }
        }

        public bool CancelOrder(int id)
        {
            lock (m_lock)
            {
                var entry = m_orders.FirstOrDefault(o => o.ID == id && o.Filled == 0);
                if (entry == null)
                    return false;
                m_orders.Remove(entry);
                ReportOrder(entry, OrderCancelled);
                return true;
            }
        }

        public void AddTicker(string hash, string ticker) { lock (m_lock) m_tickers[hash] = ticker; }

        public Symbol SymbolByHash(string hash)
        {
            string ticker;
            lock (m_lock)
                return m_tickers.TryGetValue(hash, out ticker) ? new Symbol { symbol_hash = hash, ticker = ticker } : null;
        }

        public void DataSubscribe(Symbol symbol) { lock (m_lock) m_dataSubscribers.Add(new KeyValuePair<string, IBridaRoCallback>(symbol.symbol_hash, Caller)); }

        public void DataUnsubscribe(Symbol symbol)
        {
            var caller = Caller;
            lock (m_lock)
            {
                int index = m_dataSubscribers.FindIndex(s => s.Key == symbol.symbol_hash && s.Value == caller);
                if (index >= 0)
                    m_dataSubscribers.RemoveAt(index);
            }
        }

        /// <summary>
        /// The fed quotes in [from, to]: as ticks when res is 0, else as bars of resSize minutes of
        /// the mid price.
        /// </summary>
        public void HistorySubscribe(Symbol symbol, int id, int res, int resSize, DateTime from, DateTime to, string sessTZinfo)
        {
            List<Tick> ticks;
            lock (m_lock)
                ticks = m_ticks.TryGetValue(symbol.symbol_hash, out ticks) ? ticks.Where(t => t.Time >= from && t.Time <= to).ToList() : new List<Tick>();
            if (res == 0)
            {
                Caller.OnHistoryTicks(id, ticks.Select(t => new HTick { dateTime = t.Time, askPrice = t.Ask, bidPrice = t.Bid, qAsk = t.QAsk, qBid = t.QBid }).ToArray());
                return;
            }
            long span = TimeSpan.FromMinutes(Math.Max(1, resSize)).Ticks;
            Caller.OnHistoryBars(id, ticks.GroupBy(t => t.Time.Ticks / span).Select(g => new HBar
            {
                dateTime = new DateTime(g.Key * span),
                open = (g.First().Ask + g.First().Bid) / 2,
                high = g.Max(t => (t.Ask + t.Bid) / 2),
                low = g.Min(t => (t.Ask + t.Bid) / 2),
                close = (g.Last().Ask + g.Last().Bid) / 2,
            }).ToArray());
        }

        public void DOMSubscribe(int id, Symbol symbol) { lock (m_lock) m_domSubscribers[id] = new KeyValuePair<string, IBridaRoCallback>(symbol.symbol_hash, Caller); }

        public void DOMUnsubscribe(int id) { lock (m_lock) m_domSubscribers.Remove(id); }

        public void SearchSymbols(string pattern)
        {
            Symbol[] found;
            lock (m_lock)
                found = m_tickers.Where(t => t.Value.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(t => new Symbol { symbol_hash = t.Key, ticker = t.Value }).ToArray();
            Caller.OnSymbolSearch(pattern, found);
        }

        public void MarketPositionUpdatesSubscribe(string account)
        {
            lock (m_lock)
            {
                Subscribe(m_positionSubscribers, account);
                foreach (var position in m_positions.Where(p => p.Key.StartsWith(account + "|")))
                    Caller.OnPosition(account, position.Key.Substring(account.Length + 1), position.Value.Quantity, position.Value.AvgPrice);
            }
        }

        public void OrderUpdatesSubscribe(string account) { lock (m_lock) Subscribe(m_orderSubscribers, account); }

        public void BalanceUpdatesSubscribe(string account)
        {
            lock (m_lock)
            {
                Subscribe(m_balanceSubscribers, account);
                double balance;
                if (m_balances.TryGetValue(account, out balance))
                    Caller.OnBalance(account, balance);
            }
        }
        #endregion

        void Subscribe(Dictionary<string, List<IBridaRoCallback>> subscribers, string account)
        {
            List<IBridaRoCallback> list;
            if (!subscribers.TryGetValue(account, out list))
                subscribers[account] = list = new List<IBridaRoCallback>();
            if (!list.Any(c => c == Caller))
                list.Add(Caller);
        }

        IEnumerable<IBridaRoCallback> SubscribersOf(Dictionary<string, List<IBridaRoCallback>> subscribers, string account)
        {
            List<IBridaRoCallback> list;
            return subscribers.TryGetValue(account, out list) ? list.ToArray() : new IBridaRoCallback[0];
        }

        void ReportOrder(OrderEntry entry, int state)
        {
            var clients = new List<IBridaRoCallback> { entry.Owner };
            clients.AddRange(SubscribersOf(m_orderSubscribers, entry.Account).Where(c => c != entry.Owner));
            foreach (var client in clients)
                client.OnOrderState(entry.Account, entry.Symbol, entry.ID, entry.Order.Quantity, entry.Filled, entry.Order.Action,
                    entry.Order.LimitPrice, entry.Order.StopPrice, entry.ExecutionPrice, state);
        }

        void TryFill(OrderEntry entry)
        {
            List<Tick> ticks;
            if (!m_ticks.TryGetValue(entry.Symbol, out ticks) || ticks.Count == 0)
                return;
            Tick quote = ticks[ticks.Count - 1];
            bool buy = entry.Order.Action == ActionBuy;
            double price = buy ? quote.Ask : quote.Bid;
            if (entry.Order.LimitPrice > 0)
            {
                if (buy ? price > entry.Order.LimitPrice : price < entry.Order.LimitPrice)
                    return;
                price = entry.Order.LimitPrice;
            }
            else if (entry.Order.StopPrice > 0 && (buy ? price < entry.Order.StopPrice : price > entry.Order.StopPrice))
                return;

            entry.Filled = entry.Order.Quantity;
            entry.ExecutionPrice = price;
            m_orders.Remove(entry);
            string key = entry.Account + "|" + entry.Symbol;
            Position position;
            if (!m_positions.TryGetValue(key, out position))
                m_positions[key] = position = new Position();
            int signed = buy ? entry.Filled : -entry.Filled;
            position.AvgPrice = position.Quantity + signed == 0 ? 0 :
                Math.Sign(position.Quantity + signed) != Math.Sign(position.Quantity) ? price :
                Math.Sign(position.Quantity) == -Math.Sign(signed) ? position.AvgPrice :
                (position.AvgPrice * position.Quantity + price * signed) / (position.Quantity + signed);
            m_balances[entry.Account] -= signed * price;
            position.Quantity += signed;
            ReportOrder(entry, OrderFilled);
            foreach (var client in SubscribersOf(m_positionSubscribers, entry.Account))
            {
                client.OnPosition(entry.Account, entry.Symbol, position.Quantity, position.AvgPrice);
                client.OnPositionPL(entry.Account, entry.Symbol, position.Quantity * ((quote.Ask + quote.Bid) / 2 - position.AvgPrice), m_currencies[entry.Account]);
            }
            foreach (var client in SubscribersOf(m_balanceSubscribers, entry.Account))
                client.OnBalance(entry.Account, m_balances[entry.Account]);
        }
    }
}
