/*
 * Declares the callbacks a client implements to receive connection, account, price, tick, bar,
 * contract, order, position and depth-of-market notifications, exposed to COM as a dual interface.
 * Each method has the same parameters as the delegate with the matching name plus "Delegate", so a
 * host can forward a callback to that delegate. Implementers must also supply Dispose, since the
 * interface extends IDisposable.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("ad1285b7-4a0a-4848-9a8b-bd13b544ed4c")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ITS_APIEvents : IDisposable
    {
        void OnConnected();
        void OnConnectFailed(string strReason);
        void OnDisconnected(bool Unexpected);
        void OnAccountList(string[] Accounts, string[] AccountNames);
        void OnPriceChanged(OECRTDataArr RTData);
        void OnTicksReceived(TORLAFENDataInfo DataInfo, TORLAFENTickData TickData);
        void OnBarsReceived(TORLAFENDataInfo DataInfo, TORLAFENBarData BarData);
        void OnError(string strMessage);
        void OnContractData(TORLAFENContractData ContractData);
        void OnOrderState(TORLAFENOrderStateEvent OrderStateEvent);
        void OnOrderFilled(TORLAFENOrderFilledEvent OrderFilledEvent);
        void OnOrderConfirmed(TORLAFENOrderConfirmedEvent OrderConfirmedEvent);
        void OnAvgPositionChanged(TORLAFENAvgPositionChangedEvent AvgPositionChangedEvent);
        /// <summary>
        /// Depth updates arrive as column arrays, with the contract string passed separately.
        /// </summary>
        void OnDOMChanged(string Contr, OECDOMRowArr DOMData);
        void OnContractStatus(string Contr, string FullName, bool bReady);
    }
}
