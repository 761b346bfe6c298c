using System;
using System.Runtime.InteropServices;

//Используется при выпонении TORLAFENOrderCollParams, содержащего 2-3 ордера.
namespace PRILEDEX
{
    [Guid("b08ecc5d-feb3-484c-baeb-80981a19cad1")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENOrderParams
    {
        /// <summary>
        /// Internal id; with m_bModify set it names the existing order to change.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int m_IntOrderID;
        public TORLAFENOrderType m_Type;
        public bool m_bBuy;
        public double m_Price1;
        public double m_Price2;
        [MarshalAs(UnmanagedType.I4)]
        public int m_Quantity;
        public TORLAFENOrderAddParams m_AddParams;
        public bool m_bEntry;	//New for S1 OCO API
        public bool m_bModify;	//New for S1 OCO API
    }
}
