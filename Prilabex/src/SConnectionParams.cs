/*
 * Holds the connection settings that IPrilabexPluginParams.ConnParams returns and that
 * Utils.ReadSettings and SaveSettings move to and from the registry. Sequential layout keeps the
 * field order and sizes fixed for COM.
 */
using System;
using System.Runtime.InteropServices;
using IxteTo.GuidsDefinitions;

[Guid(GUIDS.CLSID_DEFINE_ConnectionParams)]
[StructLayout(LayoutKind.Sequential), ComVisible(true)]
[Serializable]
public struct SConnectionParams
{
    [MarshalAs(UnmanagedType.BStr)]
    public string m_IP;
    [MarshalAs(UnmanagedType.BStr)]
    public string m_clientID;
    [MarshalAs(UnmanagedType.BStr)]
    public string m_password;
    [MarshalAs(UnmanagedType.BStr)]
    public string m_certificale;  
    [MarshalAs(UnmanagedType.U2)]
    public UInt16 m_port;        
    [MarshalAs(UnmanagedType.Bool)]
    public bool m_debug;        
}
