/*
 * Defines the numeric value sets and two symbol records that cross the COM boundary: symbol
 * categories and currencies, order fields and status, tick kinds, and position and account
 * attributes. Every type carries a TypeIdentifier with the same scope GUID, so the runtime treats
 * it as equivalent to another type with that scope and identifier. The integer values themselves
 * are the contract, so renumbering a member changes what the other side reads.
 */
using System;
using System.Runtime.InteropServices;
namespace ATPluginInterface
{
	#region MCSymbolCategories
	/// <summary>
	/// Implicit numbering gives FUTURE 0 through FOREX 12; COMPOSITE is pinned at 14 and
	/// CUSTOM_FUTURES at 18, so CMDTY becomes 19, and 13, 15, 16 and 17 name no member.
	/// </summary>
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_MCSymbolCategories")]
	public enum MTPA_MCSymbolCategories
	{
		eMTPA_MCSC_FUTURE	 =0,
		eMTPA_MCSC_FUTUREOPTION ,
		eMTPA_MCSC_STOCK  ,
		eMTPA_MCSC_STOCKOPTION,
		eMTPA_MCSC_INDEX  ,
		eMTPA_MCSC_CURROPTION,
		eMTPA_MCSC_MUTUALFUND,
		eMTPA_MCSC_MONEYMKTFUND ,
		eMTPA_MCSC_INDEXOPTION  ,
		eMTPA_MCSC_CASH  ,
		eMTPA_MCSC_BOND  ,
		eMTPA_MCSC_SPREAD     ,
		eMTPA_MCSC_FOREX  ,
		eMTPA_MCSC_COMPOSITE=14	  ,  
		eMTPA_MCSC_CUSTOM_FUTURES =18 ,
		eMTPA_MCSC_CMDTY,
	}
	#endregion //MCSymbolCategories

	#region MCSymbolCurrency
	/// <summary>
	/// All values are explicit, so reordering lines keeps the numbers; NONE is 0, which is the
	/// value a zero-filled symbol record holds.
	/// </summary>
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_MCSymbolCurrency")]
	public enum MTPA_MCSymbolCurrency
	{
		eMTPA_MCSC_NONE  =0,
		eMTPA_MCSC_USD   =1,
		eMTPA_MCSC_EUR   =2,
		eMTPA_MCSC_AUD   =3,
		eMTPA_MCSC_GBP   =4,
		eMTPA_MCSC_NZD   =5,
		eMTPA_MCSC_CAD   =6,
		eMTPA_MCSC_CHF   =7,
		eMTPA_MCSC_HKD   =8,
		eMTPA_MCSC_JPY   =9,
		eMTPA_MCSC_NOK   =10,
		eMTPA_MCSC_SEK   =11,
		eMTPA_MCSC_SGD   =12,
		eMTPA_MCSC_TRY   =13,
		eMTPA_MCSC_ZAR   =14
	}
	#endregion //MCSymbolCurrency
	
	#region MCSymbolInfo
	/// <summary>
	/// Sequential layout with 8-byte packing makes field order the marshaled shape; the four
	/// strings travel as BSTRs, and inserting or moving a field shifts every later one for the
	/// receiving side.
	/// </summary>
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_MCSymbolInfo")]
	[StructLayout(LayoutKind.Sequential,Pack=0x0008 )]
	[Guid("F619522F-B4C0-4FC0-A8C2-955B47F82C0C")]
	public struct MTPA_MCSymbolInfo 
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
		public DateTime SymbolExpiry;
	}
	#endregion //MCSymbolInfo

	#region MCSymbolInfoExt1
	/// <summary>
	/// Its first seven fields match MTPA_MCSymbolInfo in name, type and order, so they sit at the
	/// same offsets in both records; the option and pricing fields follow them.
	/// </summary>
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_MCSymbolInfo2")]
	[StructLayout(LayoutKind.Sequential,Pack=0x0008 )]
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
		public MTPA_MCSymbolCurrency   SymbolCurrency;
		public DateTime SymbolExpiry;
		public Int32 MinMove;
		public Double PriceScale;
		public Double BigPointValue;
		public Int16 PutOrCall;
		public Double StrikePrice;
		public MTPA_SymbolFields UnsupportedFields;
	}
	#endregion //MCSymbolInfo

	#region ErrorCodes
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_ErrorCodes")]
	public enum MTPA_ErrorCodes
	{
		eMTPA_EC_Success		=0,
		eMTPA_EC_ConnectionError,
		eMTPA_EC_ConnectionLost,
	}
	#endregion ErrorCodes

	#region MessageType
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_MessageType")]
	public enum MTPA_MessageType
	{
		 eMTPA_MT_Information =0,
		eMTPA_MT_Warning      ,
		eMTPA_MT_Error        ,
	}
	#endregion //MessageType

	#region OrdrsProcessingBasist 
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_OrdrsProcessingBasis")]
	public enum MTPA_OrdrsProcessingBasis
	{
		eMTPA_OPB_PerPositionBasis =0,
		eMTPA_OPB_PerTradeBasis,
	}
	#endregion //OrdrsProcessingBasis 

	#region OrdrActn
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_OrdrActn")]
	public enum MTPA_OrdrActn
	{
		/// <summary>
		/// Numbering starts at 1 (Buy 1, Sell 2), so the 0 in a default MTPA_SOrder.Action names
		/// neither; MTPA_OrdrType below does the same with Entry 1 and Exit 2.
		/// </summary>
		eMTPA_OA_Buy =1,
		eMTPA_OA_Sell,
	}
	#endregion //OrdrActn

	#region OrdrType
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_OrdrType")]
	public enum MTPA_OrdrType
	{
		eMTPA_OT_Entry =1,
		eMTPA_OT_Exit,
	}
	#endregion //OrdrType
	
	#region OrdrCtgry
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_OrdrCtgry")]
	public enum MTPA_OrdrCtgry
	{
		/// <summary>
		/// Unsupported holds 0, so a zeroed order category reads as Unsupported.
		/// </summary>
		eMTPA_OC_Unsupported =0,
		eMTPA_OC_Market      ,
		eMTPA_OC_Stop        ,
		eMTPA_OC_Limit       ,
		eMTPA_OC_StopLimit   ,
		eMTPA_OC_MarketRange ,
	}
	#endregion //OrdrCtgry

	#region OrdrTimeInForce
	/// <summary>
	/// Time In Force for an order.
	/// </summary>
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_OrdrTimeInForce")]
	public enum MTPA_OrdrTimeInForce
	{
		/// <summary>
		/// Unsupported is -1, which keeps UNSPECIFIED at 0 and DAY through AON at 1 to 6.
		/// </summary>
		eMTPA_TIF_Unsupported =-1,
		eMTPA_TIF_UNSPECIFIED =  0,
		eMTPA_TIF_DAY ,
		eMTPA_TIF_GTC ,
		eMTPA_TIF_GTD ,
		eMTPA_TIF_IOC ,
		eMTPA_TIF_FOK ,
		eMTPA_TIF_AON ,
	}
	#endregion //OrdrTimeInForce

	#region ModifiableOrderFields
	/// <summary>
	/// 2^0 = Price
	/// 2^1 = Quantity
	/// 2^2 = Category
	/// 2^3 = Time In Force
	/// </summary>
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_ModifiableOrderFields")]
	public enum MTPA_ModifiableOrderFields
	{
		/// <summary>
		/// Each value is its own bit, so fields combine with OR and are tested with AND: Price with
		/// TimeInForce is 1 | 8 = 9, and 9 &amp; Quantity is 0. Sums such as 9 match no named
		/// member.
		/// </summary>
		eMTPA_MOF_Price    =1,
		eMTPA_MOF_Quantity =2,
		eMTPA_MOF_Category =4,
		eMTPA_MOF_TimeInForce =8,
	}
	#endregion //ModifiableOrderFields

	#region OrdrsStatus
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_OrdrsStatus")]
	public enum MTPA_OrdrsStatus
	{
		 /// <summary>
		 /// Values run by position from 0 to 9 (Sent 5, Ignored 9), so adding a member anywhere but
		 /// the end renumbers the ones after it.
		 /// </summary>
		 eMTPA_OS_PreSubmitted = 0,
		 eMTPA_OS_Submitted ,
		 eMTPA_OS_Cancelled ,
		 eMTPA_OS_Filled ,
		 eMTPA_OS_Rejected ,
		 eMTPA_OS_Sent ,
		 eMTPA_OS_PreCancelled ,
		 eMTPA_OS_PartiallyFilled ,
		 eMTPA_OS_PreModified ,
		 eMTPA_OS_Ignored ,

	}
	#endregion //OrdrsStatus

	#region RTPriceType
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_RTPriceType")]
	public enum MTPA_RTPriceType
	{
		eMTPA_RTPT_Ask =0, 
		eMTPA_RTPT_Bid, 
		eMTPA_RTPT_Trade, 
	}
	#endregion //RTPriceType

	#region PositionAttribites
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_PositionAttribites")]
	public enum MTPA_PositionAttribites
	{
		eMTPA_PA_MarketPositionValue =1, 
		eMTPA_PA_AvgEntryPrice, 
		eMTPA_PA_OpenPL, 
	}
	#endregion //PositionAttribites

	#region MTPA_AccountAttribites
	[TypeIdentifier("89b47394-d030-496d-96e0-e81b9e07be8a", "ATPluginInterface.MTPA_AccountAttribites")]
	public enum MTPA_AccountAttribites
	{
		eMTPA_AA_None =0, 
		eMTPA_AA_Balance ,
		eMTPA_AA_Equity,
		eMTPA_AA_OpenPL,
		eMTPA_AA_BalancePrcnt,
		eMTPA_AA_EquityPrcnt,
		eMTPA_AA_Margin,
		eMTPA_AA_MarginPrcnt,
		eMTPA_AA_AvailableForTrade,
	}
	#endregion //MTPA_AccountAttribites
}
