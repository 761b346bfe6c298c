using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    /// <summary>
    /// One quote row; OECRTDataArr carries the same fields as parallel arrays over several
    /// contracts.
    /// </summary>
    public struct OECRTData
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string m_ContractID;
        /// <summary>
        /// latest prices
        /// price fields are NAN if unavailable
        /// </summary>
        public double m_Last;
        public int m_LastVol;
        public double m_Ask;
        public int m_AskVol;
        public double m_Bid;
        public int m_BidVol;
        /// <summary>
        /// only non zero if bars are requested
        /// for the current bar
        /// </summary>
        public double m_Open;
        public double m_High;
        public double m_Low;
        public double m_Prev;
        public int m_TotalVol;		// accumullative volume for the bar
        public DateTime m_LastTime;
        public int m_OpenInt;
        public DateTime m_LastTimeLocal; // local time
        public double m_Change;
        public double m_ChangePercent;
        public bool m_RTTick;
        public int m_Interval;
        public TORLAFENSubscrType m_SubscrType;
        public int m_UpVol;		// up volume for the bar
        public int m_DownVol;	// down volume for the bar
        public int m_UpTicks;
        public int m_DownTicks;
    }
}
