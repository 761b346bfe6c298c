/*
 * Subscription kinds numbered 0 to 4, carried in TORLAFENDataInfo.m_SubscrType and stored in
 * OECRTDataArr as plain ints.
 */
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("C19EDB6A-0018-475A-87AA-4D6FDEBE9361")]
    [ComVisible(true)]
    public enum TORLAFENSubscrType
    {
        SubscrType_Status,
        SubscrType_Tick,
        SubscrType_Minute,
        SubscrType_DOM,
        SubscrType_TickFromStatus
    }
}
