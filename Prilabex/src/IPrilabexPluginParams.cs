using System;
using System.Runtime.InteropServices;
using IxteTo.GuidsDefinitions;

/// <summary>
/// The interface GUID must match CLSID_DEFINE_IPrilabexPluginParams; the host resolves the interface
/// by it.
/// </summary>
[ComImport, ComVisible(true), Guid("8006A521-493B-4ee3-9C22-568DA9CE536A")]
internal interface IPrilabexPluginParams
{
    /// <summary>
    /// DispIds fix the late-bound member identity; changing them breaks hosts calling through
    /// IDispatch.
    /// </summary>
    [DispId(1)]
    [return: MarshalAs(UnmanagedType.Struct)]
    SConnectionParams ConnParams();

    [DispId(2)]
    [return: MarshalAs(UnmanagedType.Struct)]
    SAdditionalParams AddiParams();
};
