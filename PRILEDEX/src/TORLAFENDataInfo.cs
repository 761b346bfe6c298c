using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    /// <summary>
    /// Identifies one subscription; m_ID ties later history requests and callbacks back to it.
    /// </summary>
    [Guid("cc46edf0-cf13-4b39-8311-f513bb587d1a")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENDataInfo
    {
        public TORLAFENHistoryType m_Type;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Contract;
        /// <summary>
        /// start for bars, has no meaning for ticks history
        /// </summary>
        public DateTime m_StartRange;
        /// <summary>
        /// end of ticks and bars history
        /// </summary>
        public DateTime m_EndRange;
        public bool m_bUpdatable;
        [MarshalAs(UnmanagedType.I4)]
        public int m_ID;
        /// <summary>
        /// A bar interval, meaningful only for bar-type history.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int m_Interv;
        //subscription type
        public TORLAFENSubscrType m_SubscrType;
        [MarshalAs(UnmanagedType.I4)]
        public int m_Field; //serves to pack specific data when using COmniTrader indicators, Sierra DLL or EdgeSpace
    }
}
