/*
 * Carries additional plugin settings to COM callers in a sequential struct whose fields marshal as
 * BSTR, unsigned 16-bit, 8-byte double and 4-byte Win32 BOOL.
 */
using System;
using System.Runtime.InteropServices;
using IxteTo.GuidsDefinitions;

[Guid(GUIDS.CLSID_DEFINE_AdditionalParams)]
[StructLayout(LayoutKind.Sequential), ComVisible(true)]
[Serializable]
public struct SAdditionalParams
{
    [MarshalAs(UnmanagedType.BStr)]
    public string m_defaultAccount;
    [MarshalAs(UnmanagedType.U2)]
    public UInt16 m_TimeInForce;
    [MarshalAs(UnmanagedType.R8)]
    public double m_OLEDate;
    [MarshalAs(UnmanagedType.Bool)]
    public bool m_monitorBidAsk;
    [MarshalAs(UnmanagedType.Bool)]
    public bool m_useSSEClassic;
    [MarshalAs(UnmanagedType.Bool)]
    public bool m_useOMClassic;
}
