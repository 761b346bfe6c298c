using System;
using System.ServiceModel;
using CynoDor.BridaRoServiceRef;

namespace CynoDor.BridaRoServiceRef {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [ServiceContract(CallbackContract=typeof(IBridaRoServiceCallback), ConfigurationName="BridaRoServiceRef.IBridaRoService")]
    public interface IBridaRoService {
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/Register", ReplyAction="http://tempuri.org/IBridaRoService/RegisterResponse")]
        void Register(string clientID);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/UnRegister", ReplyAction="http://tempuri.org/IBridaRoService/UnRegisterResponse")]
        void UnRegister(string clientID);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/Connect", ReplyAction="http://tempuri.org/IBridaRoService/ConnectResponse")]
        bool Connect(ConnectionParams connParams);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/AccountsList", ReplyAction="http://tempuri.org/IBridaRoService/AccountsListResponse")]
        string[] AccountsList();
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/PlaceOrder", ReplyAction="http://tempuri.org/IBridaRoService/PlaceOrderResponse")]
        int PlaceOrder(string symbol, string account, Order order);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/CancelOrder", ReplyAction="http://tempuri.org/IBridaRoService/CancelOrderResponse")]
        bool CancelOrder(int id);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/AddTicker", ReplyAction="http://tempuri.org/IBridaRoService/AddTickerResponse")]
        void AddTicker(string hash, string ticker);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/SymbolByHash", ReplyAction="http://tempuri.org/IBridaRoService/SymbolByHashResponse")]
        Symbol SymbolByHash(string hash);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/DataSubscribe", ReplyAction="http://tempuri.org/IBridaRoService/DataSubscribeResponse")]
        void DataSubscribe(Symbol symbol);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/DataUnsubscribe", ReplyAction="http://tempuri.org/IBridaRoService/DataUnsubscribeResponse")]
        void DataUnsubscribe(Symbol symbol);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/HistorySubscribe", ReplyAction="http://tempuri.org/IBridaRoService/HistorySubscribeResponse")]
        void HistorySubscribe(Symbol symbol, int id, int res, int resSize, System.DateTime from, System.DateTime to, string sessTZinfo);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/DOMSubscribe", ReplyAction="http://tempuri.org/IBridaRoService/DOMSubscribeResponse")]
        void DOMSubscribe(int id, Symbol symbol);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/DOMUnsubscribe", ReplyAction="http://tempuri.org/IBridaRoService/DOMUnsubscribeResponse")]
        void DOMUnsubscribe(int id);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/SearchSymbols", ReplyAction="http://tempuri.org/IBridaRoService/SearchSymbolsResponse")]
        void SearchSymbols(string pattern);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/MarketPositionUpdatesSubscribe", ReplyAction="http://tempuri.org/IBridaRoService/MarketPositionUpdatesSubscribeResponse")]
        void MarketPositionUpdatesSubscribe(string account);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OrderUpdatesSubscribe", ReplyAction="http://tempuri.org/IBridaRoService/OrderUpdatesSubscribeResponse")]
        void OrderUpdatesSubscribe(string account);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/BalanceUpdatesSubscribe", ReplyAction="http://tempuri.org/IBridaRoService/BalanceUpdatesSubscribeResponse")]
        void BalanceUpdatesSubscribe(string account);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IBridaRoServiceCallback {
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/BridaRoInfo", ReplyAction="http://tempuri.org/IBridaRoService/BridaRoInfoResponse")]
        void BridaRoInfo(int code, int addressee, string info);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnConnectionState", ReplyAction="http://tempuri.org/IBridaRoService/OnConnectionStateResponse")]
        void OnConnectionState(int state);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnOrderState", ReplyAction="http://tempuri.org/IBridaRoService/OnOrderStateResponse")]
        void OnOrderState(string account, string symbol, int id, int q, int qFilled, int action, double limitPrice, double stopPrice, double executionPrice, int state);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnRealTime", ReplyAction="http://tempuri.org/IBridaRoService/OnRealTimeResponse")]
        void OnRealTime(RTTick tick);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnStatusLine", ReplyAction="http://tempuri.org/IBridaRoService/OnStatusLineResponse")]
        void OnStatusLine(SLData tick);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnHistoryTicks", ReplyAction="http://tempuri.org/IBridaRoService/OnHistoryTicksResponse")]
        void OnHistoryTicks(int reqID, HTick[] ticks);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnHistoryBars", ReplyAction="http://tempuri.org/IBridaRoService/OnHistoryBarsResponse")]
        void OnHistoryBars(int reqID, HBar[] bars);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnSymbolSearch", ReplyAction="http://tempuri.org/IBridaRoService/OnSymbolSearchResponse")]
        void OnSymbolSearch(string pattern, Symbol[] symbols);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnDOM", ReplyAction="http://tempuri.org/IBridaRoService/OnDOMResponse")]
        void OnDOM(int id, DOMData data);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnBalance", ReplyAction="http://tempuri.org/IBridaRoService/OnBalanceResponse")]
        void OnBalance(string account, double balance);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnPosition", ReplyAction="http://tempuri.org/IBridaRoService/OnPositionResponse")]
        void OnPosition(string account, string symbol_hash, int quantity, double avg_price);
        
        [OperationContract(Action="http://tempuri.org/IBridaRoService/OnPositionPL", ReplyAction="http://tempuri.org/IBridaRoService/OnPositionPLResponse")]
        void OnPositionPL(string account, string symbol_hash, double openPL, string currency);
    }
}

namespace CynoDor {
    
    internal class DatafeedServiceClient : System.ServiceModel.DuplexClientBase<IBridaRoService>, IBridaRoService {
        
        public DatafeedServiceClient(System.ServiceModel.InstanceContext callbackCntx) : 
                base(callbackCntx) {
        }
        
        public DatafeedServiceClient(System.ServiceModel.InstanceContext callbackCntx, System.ServiceModel.NetNamedPipeBinding binding, System.ServiceModel.EndpointAddress address)
            : base(callbackCntx, binding, address) { 
        }
        
        public void Register(string clientID) {
            base.Channel.Register(clientID);
        }
        
        public void UnRegister(string clientID) {
            base.Channel.UnRegister(clientID);
        }
        
        public bool Connect(ConnectionParams connParams) {
            return base.Channel.Connect(connParams);
        }
        
        public int PlaceOrder(string symbol, string account, Order order) {
            return this.Channel.PlaceOrder(symbol, account, order);
        }

        public bool CancelOrder(int id) {
            return base.Channel.CancelOrder(id);
        }

        public string[] AccountsList()
        {
            return base.Channel.AccountsList();
        }

        public void AddTicker(string hash, string ticker) {
            base.Channel.AddTicker(hash, ticker);
        }
        
        public Symbol SymbolByHash(string hash) {
            return base.Channel.SymbolByHash(hash);
        }
        
        public void DataSubscribe(Symbol symbol) {
            base.Channel.DataSubscribe(symbol);
        }
        
        public void DataUnsubscribe(Symbol symbol) {
            base.Channel.DataUnsubscribe(symbol);
        }
        
        public void HistorySubscribe(Symbol symbol, int id, int res, int resSize, System.DateTime from, System.DateTime to, string sessTZinfo) {
            base.Channel.HistorySubscribe(symbol, id, res, resSize, from, to, sessTZinfo);
        }
        
        public void DOMSubscribe(int id, Symbol symbol) {
            base.Channel.DOMSubscribe(id, symbol);
        }
        
        public void DOMUnsubscribe(int id) {
            base.Channel.DOMUnsubscribe(id);
        }
        
        public void SearchSymbols(string pattern) {
            base.Channel.SearchSymbols(pattern);
        }
        
        public void MarketPositionUpdatesSubscribe(string account) {
            base.Channel.MarketPositionUpdatesSubscribe(account);
        }
        
        public void OrderUpdatesSubscribe(string account) {
            base.Channel.OrderUpdatesSubscribe(account);
        }
        
        public void BalanceUpdatesSubscribe(string account) {
            base.Channel.BalanceUpdatesSubscribe(account);
        }
    }
}
