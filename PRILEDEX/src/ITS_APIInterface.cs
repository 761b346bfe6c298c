using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    // Interface ITS_APIInterface is the gateway into the dll
    [Guid("a082ce93-f600-4e66-835c-3d046d0b837b")]
    public interface ITS_APIInterface
    {
        //initialize COM object - do this first
        int Initialize(TORLAFENConnectParams ConnectParams);

        //uninitialize COM object - do this last
        int UnInitialize();

        //start requesting account list
        int RequestAccountList();

        //establish connection with a server
        int Connect();

        //close connection with a server
        int Disconnect();

        //check if need more data for a contract
        int IsContractReady(string strContract);

        //subscribe to a stream of updates 
        int Subscribe(TORLAFENDataInfo SubscrInfo);

        //unsubscribe to a stream of updates 
        int Unsubscribe(TORLAFENDataInfo SubscrInfo);

        //request history
        int RequestHistory(TORLAFENHistoryRequestParams HistoryRequestParams);

        //request a contract symbol list
        int RequestSymbolList();

        //request contract list
        int RequestContractList(TORLAFENContractData ContractData);

        /// <summary>
        /// Returns an int status code, as every command here does, rather than throwing across the
        /// COM boundary.
        /// </summary>
        int PlaceOrder(string strContract, TORLAFENOrderParams OrderParams);

        /// <summary>
        /// A single call submits two or more related orders, whose grouping is set by the
        /// collection type.
        /// </summary>
        int PlaceOrderColl(string strContract, TORLAFENOrderCollParams OrderCollParams);

        /// <summary>
        /// Takes the internal order id, not the broker id carried in TORLAFENOrderBaseData.
        /// </summary>
        int CancelOrder(int IntOrderID);

        int RequestPositionInfo(string strContract);

        /// <summary>
        /// Has no arguments, so it covers all current subscriptions, with results expected through
        /// OnPriceChanged.
        /// </summary>
        int SendCurrentPrices();

        //start replay
        int StartReplay(TORLAFENReplayType ReplayType);

        //set time interval for reconnect 
        int SetReconnectPeriod(int ReconnectPeriod);

        //检查是不是远程
        int IsRemoteHostingEnabled();

        //check connection with a server
        int IsConnectionClosed();
    }
}
