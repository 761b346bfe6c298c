using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    /// <summary>
    /// Fills the subscription named by m_ID, so Subscribe must have been called first with the same
    /// ID.
    /// </summary>
    [Guid("c1ad2335-281e-47bf-9c1e-f7be61653c8f")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENHistoryRequestParams
    {
        /// <summary>
        /// id of subscription to apply history to - use the same ID as in Subscribe
        /// history and ticks will be merged into that subscription
        /// </summary>
        public int m_ID;
        public TORLAFENHistoryType m_Type;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Contract;
        /// <summary>
        /// starts from this time
        /// </summary>
        public DateTime m_StartTime;
        /// <summary>
        /// ends with this time - time is adjusted down to seconds for ticks
        /// adjusted down to minutes for minute bars and days for day bars
        /// </summary>
        public DateTime m_FinishTime;
    }
}
