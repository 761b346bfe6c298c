/*
 * Holds the server address, port, login credentials and remoting flag that are passed to
 * Initialize before Connect. Strings cross COM as BSTRs under byte packing.
 */
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("87c51e93-89df-41ab-b774-e97953899851")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENConnectParams
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Server;
        /// <summary>
        /// port
        /// </summary>
        public int m_numPort;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Login;
        [MarshalAs(UnmanagedType.BStr)]
        public string m_Password;
        /// <summary>
        /// trading room flags
        /// </summary>
        public bool m_bAllowRemoting;
    }
}
