/*
 * Declares COM interop contracts for a supplier: a listener whose callbacks each receive an int
 * Id, and an interface that subscribes a sink object with a request struct and cancels by an int
 * TransactionId. These declarations must match their native definitions exactly.
 */
using System;
using System.Runtime.InteropServices;

namespace DorroNia
{
    #region ITsSupplierListener
    /// <summary>
    /// With ComImport and TypeIdentifier, this interface is bound to its native counterpart through
    /// this GUID, so changing the GUID breaks that binding.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("31EB2032-4B3C-41B7-B43A-EB756B3DE2C0")]
    public interface ItsSupplierListener
    {
        /// <summary>
        /// Callers invoke these methods by dispatch id, so renumbering them breaks the calls.
        /// </summary>
        [DispId(1)]
        void DataChanged([In] int Id, [In, MarshalAs(UnmanagedType.Struct)] object Data);
        [DispId(2)]
        void Update([In] int Id);
        [DispId(3)]
        void Complete([In] int Id);
        [DispId(4)]
        void Status([In] int Id, [In] int Mode, [In] int Date, [In] int Time, [In] int Status);
        [DispId(5)]
        void StatusLine([In] int Id, [In, MarshalAs(UnmanagedType.Struct)] object Data, [In] int Mask);
    }
    #endregion //ITsSupplierListener

    #region ItsSupplierDOM
    /// <summary>
    /// Sequential layout with Pack 4 fixes the field order and alignment used in marshalling, so
    /// reordering these fields corrupts what the native side reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4), Guid("46475857-F95E-460E-ABAE-4D6B43B31CB8"), TypeIdentifier("caf35d60-92f0-423f-a622-84c8f3e73748", "DorroNia.SDOMRequest")]
    public struct SDOMRequest
    {
        public int TransactionId;
        [MarshalAs(UnmanagedType.BStr)] public string SymbolName;
        [MarshalAs(UnmanagedType.BStr)] public string Description;
        public int Category;
        [MarshalAs(UnmanagedType.BStr)] public string ExchangeName;
        [MarshalAs(UnmanagedType.BStr)] public string ExchangeTimeZoneInformation;
        public int NumRows;
    };

    [ComImport, TypeIdentifier, Guid("E7124979-9850-4EF2-A72B-402179919F56")]
    public interface ItsSupplierDOM
    {
        [DispId(1)]
        void SubscribeDOM([In, MarshalAs(UnmanagedType.IUnknown)] object pSink, [In] SDOMRequest DOMRequest);
        [DispId(2)]
        void UnsubscribeDOM([In] int TransactionId);
    }
    #endregion //ItsSupplierDOM

}
