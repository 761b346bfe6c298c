/*
 * Real-time price data for several contracts in column form: entry i of every array belongs to the
 * contract at m_ContractID[i], so reading across fields by index relies on all arrays having equal
 * length. Its fields match OECRTData one for one and in the same order; the only difference is
 * m_SubscrType, which is an int array.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("e8291e27-d337-4df1-bbba-09566df2a11d")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct OECRTDataArr
    {
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] m_ContractID;
        public double[] m_Last;
        public int[] m_LastVol;
        public double[] m_Ask;
        public int[] m_AskVol;
        public double[] m_Bid;
        public int[] m_BidVol;
        public double[] m_Open;
        public double[] m_High;
        public double[] m_Low;
        public double[] m_Prev;
        public int[] m_TotalVol;
        public DateTime[] m_LastTime;
        public int[] m_OpenInt;
        /// <summary>
        /// Local-clock time for the same index as m_LastTime.
        /// </summary>
        public DateTime[] m_LastTimeLocal;
        public double[] m_Change;
        public double[] m_ChangePercent;
        public bool[] m_RTTick;
        public int[] m_Interval;
        /// <summary>
        /// Plain int holding TORLAFENSubscrType values; cast back to the enum before comparing.
        /// </summary>
        public int[] m_SubscrType;
        public int[] m_UpVol;
        public int[] m_DownVol;
        public int[] m_UpTicks;
        public int[] m_DownTicks;
    }
}
