/*
 * Order state change for OnOrderState, giving the base data, the new and previous
 * TORLAFENOrderState, and a text; for example, OrderAccepted may move to OrderWorking.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("5f7cfb16-922a-4d98-8380-e8c132e13700")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENOrderStateEvent
    {
        public TORLAFENOrderBaseData m_BaseData;
        public TORLAFENOrderState m_OrderState;
        public TORLAFENOrderState m_OldOrderState;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Text;
    }
}
