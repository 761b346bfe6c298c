// Stand-in for the platform's trading center (the COM server behind ATCenterProxy.interop): the
// items it holds. A test or example puts them in through TradingServer, as a broker connection
// would.
using System;

namespace ATCenterProxy.interop
{
    public class ProfileItem : ITC_TradingProfile
    {
        public string Name { get; set; }
    }

    public class AccountItem : ITC_ATId2, ITC_AccountItem
    {
        public string ID { get { return Profile + "/" + AccountName; } }
        public string Profile { get; set; }
        public string AccountName { get; set; }
        public string Currency { get; set; }
        public object Balance { get; set; }
        public object Equity { get; set; }
        public object OpenPL { get; set; }
        public bool BalanceInPrcnt { get { return false; } }
        public bool EquityInPrcnt { get { return false; } }
        public object Margin { get; set; }
        public object MarginAsPrcnt { get; set; }
        public object AvailableToTrade { get; set; }
        public object ExtAttributes { get; set; }
    }

    public class PositionItem : ITC_PositionItem
    {
        public string ID { get; set; }
        public string BrokerID { get; set; }
        public string Profile { get; set; }
        public string Account { get; set; }
        public string Symbol { get; set; }
        public int Quantity { get; set; }
        public double AvgPrice { get; set; }
    }

    public class OrderItem : ITC_OrderItem
    {
        public string MCBasedID { get; set; }
        public string BrokerBasedID { get; set; }
        public string Profile { get; set; }
        public string Account { get; set; }
        public string Symbol { get; set; }
        public int StrategyID { get; set; }
        public OrderStatus State { get; set; }
        public MTPA_OrdrActn Action { get; set; }
        public int Quantity { get; set; }
        public double Price { get; set; }
        public DateTime Time { get; set; }

        /// <summary>The state as the order-state filter sees it.</summary>
        internal ETM_FilterOrdersStates FilterState
        {
            get
            {
                switch (State)
                {
                    case OrderStatus.osFilled: return ETM_FilterOrdersStates.OS_FILLED;
                    case OrderStatus.osCancelled: return ETM_FilterOrdersStates.OS_CANCELLED;
                    case OrderStatus.osRejected: return ETM_FilterOrdersStates.OS_REJECTED;
                    default: return ETM_FilterOrdersStates.OS_ACTIVE;
                }
            }
        }
    }

    public class LogItem : ITC_LogItem
    {
        public string ID { get; set; }
        public DateTime Time { get; set; }
        public string Symbol { get; set; }
        public string Source { get; set; }
        public string Profile { get; set; }
        public ETM_MessageCategory Category { get; set; }
        public string Message { get; set; }
    }
}
