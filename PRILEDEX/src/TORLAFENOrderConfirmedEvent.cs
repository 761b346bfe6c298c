/*
 * Order confirmation for OnOrderConfirmed, carrying the order's base data plus a second 32-bit id,
 * m_OldOrderID.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("9c2fd9a7-2522-4d77-b72f-4d5bb8a53eba")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENOrderConfirmedEvent
    {
        public TORLAFENOrderBaseData m_BaseData;
        [MarshalAs(UnmanagedType.I4)]
        public int m_OldOrderID;
    }
}
