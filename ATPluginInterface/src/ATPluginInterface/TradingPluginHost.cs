/*
 * Declares the plugin-side COM interfaces, used to connect, manage traders by int id, place and
 * cancel orders, map symbols and show properties, and the HOST ones through which ticks, messages
 * and VARIANT parameters pass. Each is imported by GUID for type equivalence and is dual by
 * default. Late-bound callers use the DispIds and early-bound callers the declaration order, so
 * changing either breaks the other side.
 */
using System;
using System.Runtime.InteropServices;

namespace ATPluginInterface
{
	#region ITraderPropertiesInfo
	[ComImport]
	[TypeIdentifier()]
	[Guid("A31180DC-AAEA-4E29-8758-116F73779FCC")]
	public interface MTPA_ITraderPropertiesInfo
	{
		/// <summary>
		/// IndexerName exposes this three-argument indexer as a read-only property named Property
		/// that returns a VARIANT.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Property")]
		object this[ [In] int TraderId, [In,MarshalAs(UnmanagedType.Struct)]object _additional_params, 
			[In] MTPA_TraderProperties _property]
		{
			[DispId( 1 )]
			[return:MarshalAs( UnmanagedType.Struct)]
			get;
		}
	}
	#endregion

	#region ITradingPluginInfo
	[ComImport]
	[TypeIdentifier()]
	[Guid("9C8F8559-C6D0-48D9-8DC4-A5A98F0FDEA0")]
	public interface MTPA_ITradingPluginInfo
	{
		[DispId(1)]
		MTPA_OrdrsProcessingBasis OrdresProcessingBasis{get;}

		string PropertyWindowCLSID
		{
			[DispId(2)]
			[return:MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
	#endregion ITradingPluginInfo
	
	#region ITradingPluginInfo2
	[ComImport]
	[TypeIdentifier()]
	[Guid("8B869D90-96B7-4A19-9449-975AC44D2E9C")]
	public interface MTPA_ITradingPluginInfo2
	{
		[DispId(1)]
		string[] Accounts {get;}
		[DispId(2)]
		string[] AccountNames {get;}
	}
	#endregion ITradingPluginInfo2

    #region ITradingPluginSymbology3
    [ComImport]
    [TypeIdentifier()]
    [Guid("27CF70A8-4EC3-4058-94BC-AE1C8D726E75")]
    public interface MTPA_ITradingPluginSymbology3
    {
        /// <summary>
        /// C# cannot declare a named property with parameters, so this getter is a SpecialName
        /// method with the get_ prefix, called directly with a whole MTPA_MCSymbolInfo2 by value.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_BrokerSymbolName([In] MTPA_MCSymbolInfo2 MCSymbolName);
    }
    #endregion  // ITradingPluginSymbology3

    #region ITradingPluginPropertiesWindow
    [ComImport]
    [TypeIdentifier()]
	[Guid("AF3F1F47-9D1B-45A3-AE3D-E2C2D3A50DB4")]
	public interface MTPA_ITradingPluginPropertiesWindow
	{
		/// <summary>
		/// ParentHWND carries a window handle as a 64-bit integer, wide enough for both 32-bit and
		/// 64-bit processes.
		/// </summary>
		[DispId(1)]
		bool ShowProperties([In] UInt64 ParentHWND, 
			[In,MarshalAs(UnmanagedType.Interface)] MTPA_HOST_ITradingPlugin 
			Host, [In] MTPA_MCSymbolInfo MCSymbolInfo);

		[DispId(2)]
		bool SetDefaultProperties( [In,MarshalAs(UnmanagedType.Interface)] 
			MTPA_HOST_ITradingPlugin Host, [In] MTPA_MCSymbolInfo MCSymbolInfo);
	}
	#endregion //ITradingPluginPropertiesWindow

	#region ITradingPlugin
	[ComImport]
	[TypeIdentifier()]
	[Guid("0DE8038E-23F2-4258-9E28-18809CD9916B")]
	public interface MTPA_ITradingPlugin
	{
		[DispId(1)]
		void Initialize( [In,MarshalAs(UnmanagedType.Interface)]
			MTPA_HOST_ITradingPluginEvents Host );
		
		[DispId(2)]
		void Uninitialize();
		
		[DispId(3)]
		void Connect( [In,MarshalAs(UnmanagedType.Struct)]object ConnectionParams ); 
		
		[DispId(4)]
		void Disconnect(); 
		
		[DispId(5)]
		bool IsConnected{ get; } 
		
		/// <summary>
		/// The int trader id given here is the same type that DeleteTrader, PlaceOrder and
		/// CancelOrder take.
		/// </summary>
		[DispId(6)]
		void CreateTrader([In,MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName, 
			[In] int _TraderID); 
		
		[DispId(7)]
		void DeleteTrader( [In]  int _TraderID); 
		
		/// <summary>
		/// Takes the single-price MTPA_SOrder, not MTPA_SOrder2, with a VARIANT of additional
		/// parameters, and returns an int.
		/// </summary>
		[DispId(8)]
		int PlaceOrder( [In]  int TraderId, 
			[In,MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName, 
			[In,MarshalAs(UnmanagedType.Struct)]	object AdditionalParams, 
			[In] MTPA_SOrder Order ); 
		
		[DispId(9)]
		void CancelOrder( [In] int TraderId, [In] int OrderID ); 
	}
	#endregion //ITradingPlugin

	#region ITradingPluginEvents
	[ComImport]
	[TypeIdentifier()]
	[Guid("EF36C138-1102-4783-A02E-9447001A3806")]
	public interface MTPA_HOST_ITradingPluginEvents
	{
		/// <summary>
		/// DispIds in this interface start at 4, so late-bound calls use 4 and 5.
		/// </summary>
		[DispId(4)]
		void OnRealTime(
			[In,MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName, 
			[In] MTPA_RTPriceType TickType,
			[In] Double TickValue);
		
		[DispId(5)]
		void OnMessage( [In] MTPA_MessageType MessageType, 
			[In] MTPA_ErrorCodes ErrorCode, [In,MarshalAs(UnmanagedType.BStr)] 
			string MessageText ); 
	}
	#endregion //ITradingPluginEvents

	#region ITradingPluginHost
	[ComImport]
	[TypeIdentifier()]
	[Guid("05D3485E-6F3A-4D58-8D67-D938784D68E1")]
	public interface MTPA_HOST_ITradingPlugin
	{
		/// <summary>
		/// Get and set share DispId 1 as a property get/put pair; TraderAdditionalParams does the
		/// same with 2.
		/// </summary>
		object ConnectionParams
		{
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(1)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}

		object TraderAdditionalParams
		{
			[DispId(2)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(2)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}
	#endregion
}
