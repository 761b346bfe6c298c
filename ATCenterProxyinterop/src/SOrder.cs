/*
 * Order record laid out sequentially with 8-byte packing, mixing unsigned 64-bit IDs and tag,
 * unsigned counts, double prices and plain int fields.
 */
using System;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	[Guid("575E39AA-B61E-4AC2-882F-6DADF7DCB1F4")]
	public struct SOrder
	{
		/// <summary>
		/// An unsigned 64-bit ID, unlike the int order IDs in MTPA_SOrder3.
		/// </summary>
		public ulong orderID;
		public int orderType;
		public uint Quantity;
		public double StopPrice;
		public double LimitPrice;
		public double amount;
		public double percent;
		public int iogEntry;
		public int iogExit;
		public uint iogTimesPerBar;
		public ulong correspondingEntryID;
		public int calcContractsMode;
		public ulong lltag;
		public int kill_exit_after_fill;
		public int src_contracts;
	}
}
