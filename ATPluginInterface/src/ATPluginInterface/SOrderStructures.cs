/*
 * Defines two order records with sequential, 8-byte-packed, all-blittable fields, so field order
 * fixes every byte offset.
 */
using System;
using System.Runtime.InteropServices;
namespace ATPluginInterface
{
	#region MTPA_SOrder

	/// <summary>
	/// Enums are 4 bytes here: Price lands at 16, FromEntryID at 24 and tag at 32, with 4 padding
	/// bytes before tag, for 40 bytes in all.
	/// </summary>
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_SOrder")]
	[Guid("A3A6E91D-347F-4455-9587-0DB58D4D58E8")]
	[StructLayout(LayoutKind.Sequential,Pack=0x0008 )]
	public struct MTPA_SOrder
	{
		public MTPA_OrdrActn     Action;
		public MTPA_OrdrType     Type;
		public MTPA_OrdrCtgry    Category;
		public int Quantity; 
		public double Price;
		public int FromEntryID; 
		public long tag;
	}
	#endregion //MTPA_SOrder

	#region MTPA_SOrder2

	/// <summary>
	/// StopPrice sits at 16, LimitPrice at 24, FromEntryID at 32, ReplacedOrderID at 36 and tag at
	/// 40, for 48 bytes with no padding.
	/// </summary>
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_SOrder2")]
	[Guid("C64689F6-F961-4B64-A133-26E1E4EA0B87")]
	[StructLayout(LayoutKind.Sequential,Pack=0x0008 )]
	public struct MTPA_SOrder2
	{
		public MTPA_OrdrActn     Action;
		public MTPA_OrdrType     Type;
		public MTPA_OrdrCtgry    Category;
		public int Quantity; 
		public double StopPrice;
		public double LimitPrice;
		public int FromEntryID; 
		public int ReplacedOrderID;
		public long tag;
	}
	#endregion //MTPA_SOrder2
}
