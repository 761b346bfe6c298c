/*
 * Order request laid out sequentially with 8-byte packing for COM marshaling, using the MTPA order
 * enums for action, type, category and time in force.
 */
using System;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	[Guid("772C51D2-1382-47C1-81A1-7BE371B1D4E0")]
	public struct MTPA_SOrder3
	{
		public MTPA_OrdrActn Action;
		public MTPA_OrdrType Type;
		public MTPA_OrdrCtgry Category;
		public int Quantity;
		public double StopPrice;
		public double LimitPrice;
		public int FromEntryID;
		public int ReplacedOrderID;
		public long tag;
		public MTPA_OrdrTimeInForce TIFType;
		/// <summary>
		/// Without MarshalAs, this DateTime is marshaled as an OLE Automation DATE.
		/// </summary>
		public DateTime TIFGTDDate;
	}
}
