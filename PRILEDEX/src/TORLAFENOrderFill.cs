using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    /// <summary>
    /// Nested inside TORLAFENOrderFilledEvent next to the base data of the order it fills.
    /// </summary>
    [Guid("a0c8e54d-ce72-40cc-91eb-caa9d0de7612")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENOrderFill
    {
        public bool m_Active;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Comments;
        public double m_Commission;
        public double m_Price;
        public int m_Quantity;
        public DateTime m_Timestamp;
    }
}
