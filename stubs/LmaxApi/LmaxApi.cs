// Stand-in for the broker's .NET API (Com.Lmax.Api) under DORSANIXServer: login, order specifications,
// cancel requests, account state requests and events, account details. The broker's part is done
// locally by Broker: the accounts come from the setting "LmaxApi.Accounts"
// (user:password:accountId:currency:balance;...) or from Broker.AddAccount, the prices from
// "LmaxApi.Prices" (instrumentId:price;...) or Broker.SetPrice; orders get states against those
// prices, and the account state follows what was filled.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Com.Lmax.Api.Account;
using Com.Lmax.Api.Order;
using Com.Lmax.Api.Position;

namespace Com.Lmax.Api
{
    public delegate void OnSuccess();
    public delegate void OnFailure(FailureResponse failureResponse);
    public delegate void OnLogin(ISession session);
    public delegate void OrderResponseEvent(string instructionId);

    public class FailureResponse
    {
        public FailureResponse(string message) { Message = message; }
        public string Message { get; private set; }
        public override string ToString() { return Message; }
    }

    public enum TimeInForce { GoodForDay, GoodTilCancelled, ImmediateOrCancel, FillOrKill }

    public enum ProductType { CFD_DEMO, CFD_LIVE }

    public class LoginRequest
    {
        public LoginRequest(string username, string password, ProductType productType)
        {
            Username = username; Password = password; ProductType = productType;
        }
        public string Username { get; private set; }
        public string Password { get; private set; }
        public ProductType ProductType { get; private set; }
    }

    public interface ISession
    {
        AccountDetails AccountDetails { get; }
        event OnAccountStateEvent AccountStateUpdated;
        event OnOrderEvent OrderChanged;
        event OnPositionEvent PositionChanged;
        void PlaceLimitOrder(LimitOrderSpecification spec, OrderResponseEvent onSuccess, OnFailure onFailure);
        void PlaceMarketOrder(MarketOrderSpecification spec, OrderResponseEvent onSuccess, OnFailure onFailure);
        void PlaceStopOrder(StopOrderSpecification spec, OrderResponseEvent onSuccess, OnFailure onFailure);
        void CancelOrder(CancelOrderRequest request, OrderResponseEvent onSuccess, OnFailure onFailure);
        void RequestAccountState(AccountStateRequest request, OnSuccess onSuccess, OnFailure onFailure);
        void Logout(OnSuccess onSuccess, OnFailure onFailure);
    }

    public class LmaxApi
    {
        readonly string m_url;

        public LmaxApi(string url) { m_url = url; }

        public void Login(LoginRequest request, OnLogin onLogin, OnFailure onFailure)
        {
            Broker.BrokerAccount account;
            // The address is only checked for being non-empty, and the request's ProductType is
            // never read; the real API contacts the broker at that address, while here the login
            // is checked against the accounts held by Broker.
            if (string.IsNullOrEmpty(m_url))
                onFailure(new FailureResponse("No broker address"));
            else if (!Broker.TryLogin(request, out account))
                onFailure(new FailureResponse("Login of " + request.Username + " refused"));
            else
                onLogin(new Session(account));
        }
    }

    /// <summary>The broker's side: accounts, prices, and the working orders of every session.</summary>
    public static class Broker
    {
        internal class BrokerAccount
        {
            public string User, Password;
            public AccountDetails Details;
            public decimal Balance;
            public readonly Dictionary<long, decimal[]> Positions = new Dictionary<long, decimal[]>(); // quantity, cost
        }

        internal static readonly object Lock = new object();
        static readonly Dictionary<string, BrokerAccount> s_accounts = new Dictionary<string, BrokerAccount>();
        static readonly Dictionary<long, decimal> s_prices = new Dictionary<long, decimal>();
        internal static readonly List<Session.WorkingOrder> Working = new List<Session.WorkingOrder>();

        static Broker()
        {
            foreach (string entry in Split(ConfigurationManager.AppSettings["LmaxApi.Accounts"]))
            {
                string[] f = entry.Split(':');
                AddAccount(f[0], f[1], long.Parse(f[2]), f[3], decimal.Parse(f[4]));
            }
            foreach (string entry in Split(ConfigurationManager.AppSettings["LmaxApi.Prices"]))
            {
                string[] f = entry.Split(':');
                s_prices[long.Parse(f[0])] = decimal.Parse(f[1]);
            }
        }

        static IEnumerable<string> Split(string setting)
        {
            return (setting ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static void AddAccount(string user, string password, long accountId, string currency, decimal balance)
        {
            lock (Lock)
                s_accounts[user] = new BrokerAccount { User = user, Password = password, Balance = balance, Details = new AccountDetails(accountId, user, currency) };
        }

        /// <summary>A new price: working orders that it reaches are filled.</summary>
        public static void SetPrice(long instrumentId, decimal price)
        {
            lock (Lock)
            {
                s_prices[instrumentId] = price;
                foreach (var order in Working.Where(o => o.InstrumentId == instrumentId).ToArray())
                    order.Owner.TryFill(order);
            }
        }

        internal static bool TryGetPrice(long instrumentId, out decimal price)
        {
            return s_prices.TryGetValue(instrumentId, out price);
        }

        internal static bool TryLogin(LoginRequest request, out BrokerAccount account)
        {
            lock (Lock)
                return s_accounts.TryGetValue(request.Username ?? string.Empty, out account) && account.Password == request.Password;
        }
    }

    internal class Session : ISession
    {
        internal class WorkingOrder
        {
            public string InstructionId;
            public long InstrumentId;
            public decimal Quantity, Filled, Cancelled;
            public decimal? LimitPrice, StopPrice;
            public Session Owner;
        }

        readonly Broker.BrokerAccount m_account;
        bool m_loggedOut;

        public Session(Broker.BrokerAccount account) { m_account = account; }

        public AccountDetails AccountDetails { get { return m_account.Details; } }
        public event OnAccountStateEvent AccountStateUpdated;
        public event OnOrderEvent OrderChanged;
        public event OnPositionEvent PositionChanged;

        /// <summary>
        /// The TimeInForce of every specification is ignored here. An order stays working until it
        /// is filled, cancelled or its session logs out, whereas the real broker does not keep an
        /// unfilled ImmediateOrCancel or FillOrKill order working.
        /// </summary>
        public void PlaceLimitOrder(LimitOrderSpecification spec, OrderResponseEvent onSuccess, OnFailure onFailure)
        {
            Place(new WorkingOrder { InstructionId = spec.InstructionId, InstrumentId = spec.InstrumentId, Quantity = spec.Quantity, LimitPrice = spec.Price }, onSuccess, onFailure);
        }

        public void PlaceMarketOrder(MarketOrderSpecification spec, OrderResponseEvent onSuccess, OnFailure onFailure)
        {
            Place(new WorkingOrder { InstructionId = spec.InstructionId, InstrumentId = spec.InstrumentId, Quantity = spec.Quantity }, onSuccess, onFailure);
        }

        public void PlaceStopOrder(StopOrderSpecification spec, OrderResponseEvent onSuccess, OnFailure onFailure)
        {
            Place(new WorkingOrder { InstructionId = spec.InstructionId, InstrumentId = spec.InstrumentId, Quantity = spec.Quantity, StopPrice = spec.StopPrice }, onSuccess, onFailure);
        }

        void Place(WorkingOrder order, OrderResponseEvent onSuccess, OnFailure onFailure)
        {
            lock (Broker.Lock)
            {
                decimal price;
                if (m_loggedOut)
                    onFailure(new FailureResponse("Session is logged out"));
                else if (order.Quantity == 0)
                    onFailure(new FailureResponse("Quantity must not be zero"));
                else if (order.LimitPrice == null && !Broker.TryGetPrice(order.InstrumentId, out price))
                    onFailure(new FailureResponse("No price for instrument " + order.InstrumentId));
                else
                {
                    order.Owner = this;
                    Broker.Working.Add(order);
                    onSuccess(order.InstructionId);
                    Raise(order);
                    TryFill(order);
                }
            }
        }

        public void CancelOrder(CancelOrderRequest request, OrderResponseEvent onSuccess, OnFailure onFailure)
        {
            lock (Broker.Lock)
            {
                var order = Broker.Working.FirstOrDefault(o => o.Owner == this && o.InstructionId == request.OriginalInstructionId && o.InstrumentId == request.InstrumentId);
                if (order == null)
                {
                    onFailure(new FailureResponse("No working order " + request.OriginalInstructionId));
                    return;
                }
                Broker.Working.Remove(order);
                order.Cancelled = order.Quantity - order.Filled;
                onSuccess(request.InstructionId);
                Raise(order);
            }
        }

        /// <summary>The account's balance and its open profit or loss at the current prices.</summary>
        public void RequestAccountState(AccountStateRequest request, OnSuccess onSuccess, OnFailure onFailure)
        {
            AccountStateEvent state;
            lock (Broker.Lock)
            {
                decimal unrealised = 0, price;
                foreach (var position in m_account.Positions)
                    if (Broker.TryGetPrice(position.Key, out price))
                        unrealised += position.Value[0] * price - position.Value[1];
                state = new AccountStateEvent(m_account.Details.AccountId, m_account.Balance, unrealised);
            }
            onSuccess();
            var handler = AccountStateUpdated;
            if (handler != null)
                handler(state);
        }

        public void Logout(OnSuccess onSuccess, OnFailure onFailure)
        {
            lock (Broker.Lock)
            {
                m_loggedOut = true;
                Broker.Working.RemoveAll(o => o.Owner == this);
            }
            onSuccess();
        }

        /// <summary>
        /// Fills a working order when the price reaches it: market orders at the price, limit
        /// orders at their limit, stop orders at the price once it crosses the stop. A buy has a
        /// positive quantity, a sell a negative one.
        /// </summary>
        internal void TryFill(WorkingOrder order)
        {
            decimal price;
            if (!Broker.TryGetPrice(order.InstrumentId, out price))
                return;
            bool buy = order.Quantity > 0;
            if (order.LimitPrice != null)
            {
                if (buy ? price > order.LimitPrice : price < order.LimitPrice)
                    return;
                price = order.LimitPrice.Value;
            }
            else if (order.StopPrice != null && (buy ? price < order.StopPrice : price > order.StopPrice))
                return;

            // The whole remaining quantity fills at once at one price. Against a real broker, an
            // order can fill in parts, with FilledQuantity growing over several order events.
            decimal quantity = order.Quantity - order.Filled;
            order.Filled = order.Quantity;
            Broker.Working.Remove(order);
            decimal[] position;
            if (!m_account.Positions.TryGetValue(order.InstrumentId, out position))
                m_account.Positions[order.InstrumentId] = position = new decimal[2];
            position[0] += quantity;
            position[1] += quantity * price;
            if (position[0] == 0)
            {
                // A closed position realises its profit or loss into the balance.
                m_account.Balance -= position[1];
                m_account.Positions.Remove(order.InstrumentId);
            }
            Raise(order);
            var handler = PositionChanged;
            if (handler != null)
                handler(new PositionEvent(m_account.Details.AccountId, order.InstrumentId, position[0], position[1]));
        }

        void Raise(WorkingOrder order)
        {
            var handler = OrderChanged;
            if (handler != null)
                handler(new Order.Order(order.InstructionId, order.InstrumentId, m_account.Details.AccountId, order.Quantity,
                    order.Filled, order.Cancelled, order.LimitPrice, order.StopPrice));
        }
    }
}

namespace Com.Lmax.Api.Account
{
    public delegate void OnAccountStateEvent(AccountStateEvent accountState);

    [Serializable]
    public class AccountDetails
    {
        public AccountDetails(long accountId, string username, string currency)
        {
            AccountId = accountId; Username = username; Currency = currency;
        }
        public long AccountId { get; private set; }
        public string Username { get; private set; }
        public string Currency { get; private set; }
    }

    public class AccountStateRequest
    {
    }

    public class AccountStateEvent
    {
        public AccountStateEvent(long accountId, decimal balance, decimal unrealisedProfitAndLoss)
        {
            AccountId = accountId; Balance = balance; UnrealisedProfitAndLoss = unrealisedProfitAndLoss;
        }
        public long AccountId { get; private set; }
        public decimal Balance { get; private set; }
        public decimal UnrealisedProfitAndLoss { get; private set; }
    }
}

namespace Com.Lmax.Api.Order
{
    public delegate void OnOrderEvent(Order order);

    public class LimitOrderSpecification
    {
        public LimitOrderSpecification(string instructionId, long instrumentId, decimal price, decimal quantity, TimeInForce timeInForce)
        {
            InstructionId = instructionId; InstrumentId = instrumentId; Price = price; Quantity = quantity; TimeInForce = timeInForce;
        }
        public string InstructionId { get; private set; }
        public long InstrumentId { get; private set; }
        public decimal Price { get; private set; }
        public decimal Quantity { get; private set; }
        public TimeInForce TimeInForce { get; private set; }
    }

    public class MarketOrderSpecification
    {
        public MarketOrderSpecification(string instructionId, long instrumentId, decimal quantity, TimeInForce timeInForce)
        {
            InstructionId = instructionId; InstrumentId = instrumentId; Quantity = quantity; TimeInForce = timeInForce;
        }
        public string InstructionId { get; private set; }
        public long InstrumentId { get; private set; }
        public decimal Quantity { get; private set; }
        public TimeInForce TimeInForce { get; private set; }
    }

    public class StopOrderSpecification
    {
        public StopOrderSpecification(string instructionId, long instrumentId, decimal stopPrice, decimal quantity, TimeInForce timeInForce)
        {
            InstructionId = instructionId; InstrumentId = instrumentId; StopPrice = stopPrice; Quantity = quantity; TimeInForce = timeInForce;
        }
        public string InstructionId { get; private set; }
        public long InstrumentId { get; private set; }
        public decimal StopPrice { get; private set; }
        public decimal Quantity { get; private set; }
        public TimeInForce TimeInForce { get; private set; }
    }

    public class CancelOrderRequest
    {
        public CancelOrderRequest(string instructionId, long instrumentId, string originalInstructionId)
        {
            InstructionId = instructionId; InstrumentId = instrumentId; OriginalInstructionId = originalInstructionId;
        }
        public string InstructionId { get; private set; }
        public long InstrumentId { get; private set; }
        public string OriginalInstructionId { get; private set; }
    }

    /// <summary>An order's state as the broker reports it.</summary>
    public class Order
    {
        public Order(string instructionId, long instrumentId, long accountId, decimal quantity, decimal filledQuantity,
            decimal cancelledQuantity, decimal? limitPrice, decimal? stopPrice)
        {
            InstructionId = instructionId; InstrumentId = instrumentId; AccountId = accountId; Quantity = quantity;
            FilledQuantity = filledQuantity; CancelledQuantity = cancelledQuantity; LimitPrice = limitPrice; StopPrice = stopPrice;
        }
        public string InstructionId { get; private set; }
        public long InstrumentId { get; private set; }
        public long AccountId { get; private set; }
        public decimal Quantity { get; private set; }
        public decimal FilledQuantity { get; private set; }
        public decimal CancelledQuantity { get; private set; }
        public decimal? LimitPrice { get; private set; }
        public decimal? StopPrice { get; private set; }
    }
}

namespace Com.Lmax.Api.Position
{
    public delegate void OnPositionEvent(PositionEvent position);

    public class PositionEvent
    {
        public PositionEvent(long accountId, long instrumentId, decimal openQuantity, decimal openCost)
        {
            AccountId = accountId; InstrumentId = instrumentId; OpenQuantity = openQuantity; OpenCost = openCost;
        }
        public long AccountId { get; private set; }
        public long InstrumentId { get; private set; }
        public decimal OpenQuantity { get; private set; }
        public decimal OpenCost { get; private set; }
    }
}
