// Stand-in for the Prilabex broker API (namespace PrilabexAPI): the callback interface that the
// API's client implements.
using System;
using ATPluginInterfaceInterop;

namespace PrilabexAPI
{
    public interface PrilabexCallbacks
    {
        void LogMessage(MTPA_MessageType msgType, MTPA_ErrorCodes errCode, string msg);
        void ConnectionState(MTPA_ConnectionState state, string message);
        void OnAccounts(string[] accounts);
        void OnAccountUpdate(string account, string currency, double balance, string accountKind);
        void OnAccountUpdateInvested(String account, double invested);
        void OnAccountUpdateOpenPL(String account, double openPL);
        void OnAccountTotalBalance(String account, double balance);
        void OnTradingPower(String account, String currency, double tradingPower);
        void OnPositionUpdate(string account, string symbol, string currency, int volume, double avgEntryPrice);
        void OnPositionUpdateOpenPL(string account, string symbol, double openPL, string currency);
        void OnOpenStateIDs(Int32 MC_ID);
        void OnOrderState(string account, string symbol, int orderID, MTPA_SOrder3 order, MTPA_OrdrsStatus state,
            int filled, double avgEntryPrice, double lastFillPrice, string brokerID, string msg);
        void OnPrice(String symbol, double ask, double bid);
    }
}
