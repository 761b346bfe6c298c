/*
 * Order kinds numbered 0 to 3: market, limit, stop and stop-limit.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("5b5a8766-e28f-43cf-9373-abafce795947")]
    [ComVisible(true)]
    public enum TORLAFENOrderType
    {
        MarketOrder,
        LimitOrder,
        StopOrder,
        StopLimitOrder
    } /* enum TORLAFENOrderType */
}
