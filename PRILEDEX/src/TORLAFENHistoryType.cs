/*
 * History kinds 0 to 8 in three groups of trade, ask and bid, each with tick, minute and day
 * granularity; for example, AskMinuteHistory is 4.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("a830beef-51ec-4752-b6c2-a64fe5eb69e4")]
    [ComVisible(true)]
    public enum TORLAFENHistoryType
    {
        TickHistory,
        MinuteHistory,
        DayHistory,
        AskTickHistory,
        AskMinuteHistory,
        AskDayHistory,
        BidTickHistory,
        BidMinuteHistory,
        BidDayHistory
    }
}
