/*
 * Holds the order fields shared by the state, fill and confirmation events, each of which embeds
 * it as m_BaseData.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("135062dd-954d-4e00-b315-ddf0a1fa7959")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENOrderBaseData
    {
        /// <summary>
        /// This internal id is the one CancelOrder takes; m_BrokerOrderID is a separate number.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int m_IntOrderID;
        [MarshalAs(UnmanagedType.I4)]
        public int m_BrokerOrderID;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Contract;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Account;
        /// <summary>
        /// Read together with m_TotalQuantity: a fill of 3 out of 10 leaves 7 unfilled.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int m_FilledQuantity;
        [MarshalAs(UnmanagedType.I4)]
        public int m_TotalQuantity;
        public double m_AvgPrice;
        public bool m_IsEntry;
        public bool m_IsBuy;
        public TORLAFENOrderType m_Type;
        public double m_Price;
        public double m_Price2;
        public TORLAFENOrderTIF m_Flags;
        public DateTime m_Expiry;
    }
}
