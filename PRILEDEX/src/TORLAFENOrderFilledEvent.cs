/*
 * Fill notification for OnOrderFilled, with the order's base data followed inline by the fill's
 * price, quantity, commission and time.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("54479173-535e-4bb0-af3e-537709a5cd61")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENOrderFilledEvent
    {
        public TORLAFENOrderBaseData m_BaseData;
        public TORLAFENOrderFill m_OrderFill;
    }
}
