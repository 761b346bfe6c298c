/*
 * Position and account figures for one contract on one account, delivered through
 * OnAvgPositionChanged. Strings cross COM as BSTRs, and m_Size crosses as a 32-bit integer, under
 * byte packing.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("b5674bbe-17d0-4f23-b7ce-ff7af4e8d350")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENAvgPositionChangedEvent
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Contract;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Account;
        [MarshalAs(UnmanagedType.I4)]
        public int m_Size;
        public double m_OpenPL;
        public double m_AvgOpenFillPrice;
        public double m_AccountNetLiq;
        public double m_AccountCash;
        public double m_AccountOpenPL;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Currency;
    }
}
