/*
 * Replay selectors for StartReplay, where 3 (All) equals 1 | 2, meaning PnL plus orders.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("a5013799-0bbd-47b4-8dca-abe21f6cc152")]
    [ComVisible(true)]
    public enum TORLAFENReplayType
    {
        ReplayType_PnL = 1,     //AccountState
        ReplayType_Orders = 2,  //Orders
        ReplayType_All = 3      //AccountState and Orders
    }
}
