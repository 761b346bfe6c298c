/*
 * Symbol description laid out for COM marshaling: sequential fields with 8-byte packing and
 * strings as BSTRs.
 */
using System;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	[Guid("F43C8969-F06C-471C-A43E-0C6276372BC3")]
	public struct MTPA_MCSymbolInfo2
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string SymbolName;
		[MarshalAs(UnmanagedType.BStr)]
		public string SymbolRoot;
		[MarshalAs(UnmanagedType.BStr)]
		public string SymbolDescription;
		[MarshalAs(UnmanagedType.BStr)]
		public string SymbolExchange;
		public MTPA_MCSymbolCategories SymbolCategory;
		public MTPA_MCSymbolCurrency SymbolCurrency;
		/// <summary>
		/// A DateTime field without MarshalAs is marshaled as an OLE Automation DATE.
		/// </summary>
		public DateTime SymbolExpiry;
		public int MinMove;
		public double PriceScale;
		public double BigPointValue;
		public short PutOrCall;
		public double StrikePrice;
		/// <summary>
		/// Flags naming the fields the source does not fill in; eMTPA_SF_ALL (-1) sets every bit.
		/// </summary>
		public MTPA_SymbolFields UnsupportedFields;
	}
}
