/*
 * The contract between clients and the DORSANIX server. An accessor gives an ILMAXServer for a
 * login, and that server groups connection control, trading, trading data and symbology. Data
 * lists are IItems over small [Serializable] classes. These classes are not MarshalByRefObject, so
 * remoting copies them to the client, and a client's changes to an item never reach the server.
 */
using System;
using Com.Lmax.Api;
using Com.Lmax.Api.Account;

namespace LMAX.Common
{
    /// <summary>
    /// DISCONNECTED is 0, so the default value of a field means disconnected.
    /// </summary>
    public enum ConnectionState { DISCONNECTED, CONNECTED }

    /// <summary>
    /// Handlers receive both states, so they can act on the transition rather than only on the new
    /// state.
    /// </summary>
    public delegate void TConnectionStateChanged(ConnectionState _old_state, ConnectionState _new_state);

    public enum OrderCategory { MARKET, LIMIT, STOP, STOP_LIMIT }

    /// <summary>What a client asks the server for, in one process or over remoting.</summary>
    public interface ILMAXServerAccessor : IDisposable
    {
        /// <summary>
        /// Each call names the login the server should use. How logins map to servers is decided by
        /// the implementation.
        /// </summary>
        ILMAXServer Server(LoginParams _params);
        ILMAXServer DefaultServer { get; }
    }

    public interface ILMAXServer : IDisposable
    {
        IConnector Connection { get; }
        ITrading Trading { get; }
        /// <summary>
        /// ITrading also derives from ITradingData, so Trading and TradingData can be backed by one
        /// object.
        /// </summary>
        ITradingData TradingData { get; }
        ISymbology Symbology { get; }
        ISymbolFinder SymbolFinder { get; }
    }

    public interface IConnector
    {
        ConnectionState State { get; }
        void Connect();
        void Disconnect();
    }

    public interface ISymbolFinder
    {
    }

    public interface ISymbology : ISymbolFinder
    {
    }

    public interface ITradingData
    {
        IAccounts Accounts { get; }
        IAccountBalance AccountBalance { get; }
        IPositions Positions { get; }
        IOrders Orders { get; }
    }

    public interface ITrading : ITradingData, IDisposable
    {
        /// <summary>Returns the ID string that CancelOrder takes.</summary>
        string PlaceOrder(OrderPlaceParams _params);
        /// <summary>
        /// The ID must be the string that PlaceOrder returned.
        /// </summary>
        void CancelOrder(string _id);
    }

    public interface IItem
    {
        string ID { get; }
    }

    /// <summary>A list that the server keeps in step with the broker.</summary>
    public interface IItems<T> where T : IItem
    {
        /// <summary>
        /// An array, so a caller holds a copy that later broker updates do not change.
        /// </summary>
        T[] Items { get; }
        /// <summary>Null when no item has the ID.</summary>
        T GetByID(string _id);
    }

    public interface IAccounts : IItems<Account> { }
    public interface IAccountBalance : IItems<AccountBalance> { }
    public interface IPositions : IItems<Position> { }
    public interface IOrders : IItems<Order> { }

    [Serializable]
    public class OrderPlaceParams
    {
        /// <summary>
        /// The instrument is identified by number, and the same number appears in
        /// Position.InstrumentID.
        /// </summary>
        public long InstrumentID;
        public OrderCategory Category;
        /// <summary>The limit or stop price.</summary>
        public double Price;
        /// <summary>
        /// Kept positive, with the side given by Buy.
        /// </summary>
        public decimal Quantity;
        public bool Buy;
        public TimeInForce TIF;

        /// <summary>The quantity as the broker takes it: negative for a sell.</summary>
        public decimal ConractsForPlace
        {
            // Selling a Quantity of 5 gives -5, and buying 5 gives 5.
            get { return Buy ? Quantity : -Quantity; }
        }

        public override string ToString()
        {
            // Prints, for example, "sell LIMIT 5 of 42 at 1.25".
            return string.Format("{0} {1} {2} of {3} at {4}", Buy ? "buy" : "sell", Category, Quantity, InstrumentID, Price);
        }
    }

    [Serializable]
    public class Account : IItem
    {
        public Account(AccountDetails _details)
        {
            // The numeric account ID becomes a string, the same form that AccountBalance uses, so
            // the two can be matched.
            ID = _details.AccountId.ToString();
            Name = _details.Username;
            Currency = _details.Currency;
        }
        public string ID { get; private set; }
        public string Name { get; private set; }
        public string Currency { get; private set; }
    }

    [Serializable]
    public class AccountBalance : IItem
    {
        public AccountBalance(AccountStateEvent _state, string _currency)
        {
            ID = _state.AccountId.ToString();
            Balance = _state.Balance;
            UnrealisedPL = _state.UnrealisedProfitAndLoss;
            // The currency is passed in separately because the state event provides none.
            Currency = _currency;
        }
        public string ID { get; private set; }
        public decimal Balance { get; private set; }
        public decimal UnrealisedPL { get; private set; }
        public string Currency { get; private set; }
    }

    [Serializable]
    public class Position : IItem
    {
        /// <summary>
        /// Set by the server, so its meaning is decided where positions are filled in.
        /// </summary>
        public string ID { get; set; }
        public long InstrumentID { get; set; }
        public decimal OpenQuantity { get; set; }
        public decimal OpenCost { get; set; }
    }

    [Serializable]
    public class Order : IItem
    {
        public string ID { get; set; }
        public OrderPlaceParams Params { get; set; }
        /// <summary>
        /// Filled and Cancelled are amounts of the order's quantity.
        /// </summary>
        public decimal Filled { get; set; }
        public decimal Cancelled { get; set; }
        /// <summary>PLACING until the broker reports it, then WORKING, FILLED or CANCELLED.</summary>
        public string State { get; set; }
    }
}
