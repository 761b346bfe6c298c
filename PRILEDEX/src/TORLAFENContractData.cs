using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    /// <summary>
    /// Used both as a request filter for RequestContractList and as the payload of OnContractData.
    /// </summary>
    [Guid("1a1acf4f-6c2f-4022-894f-8f5d022a8f5e")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENContractData
    {
        public TORLAFENContractType m_Type;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Symbol;
        /// <summary>
        /// not to be set for futures
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string m_BaseSymbol;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Description;
        public DateTime m_ExpDate; // date
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Exchange;
        /// <summary>
        /// Kept beside TickSize, so both must be set consistently for a contract.
        /// </summary>
        public int m_PriceScale;
        public double m_TickSize;
        public double m_ContrSize;
        /// <summary>
        /// used for option only
        /// </summary>
        public float m_Strike;
        /// <summary>
        /// true if PUT and false if CALL - used for options
        /// </summary>
        public bool m_bPut;
        /// <summary>
        /// equal to the id field of the subscription, if subscribed, zero otherwise
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int m_ID;
    }
}
