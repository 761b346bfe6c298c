using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    /// <summary>
    /// Nested inline inside TORLAFENOrderParams, so its layout is part of that struct's layout.
    /// </summary>
    [Guid("220f33fb-2589-462e-a1c6-efbde4f9f6d2")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENOrderAddParams
    {
        /// <summary>
        /// TORLAFEN_OrderFlag: OrderDAY, OrderGTC, OrderFOK, OrderIOC, OrderAON
        /// </summary>
        public TORLAFENOrderTIF m_Flags;
        /// <summary>
        /// account the order will be placed on when live
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Account;
        /// <summary>
        /// gtd only
        /// </summary>
        public DateTime m_Expiry;
    }
}
