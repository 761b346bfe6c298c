/*
 * Declares the dual, dispatchable COM interface of a trading center, plus an empty coclass
 * interface that shares its GUID. Callers toggle ExplicitProcessEvents and Master, read TradeInfo,
 * and call ProcessEvents with a time limit.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("CA6A637E-E6E7-4E66-A733-409440D8E0B8")]
	public interface ITradingCenter
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(21)]
		void ProcessEvents([In] uint max_time_ms);
		[DispId(1)]
		bool ExplicitProcessEvents { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [param: In] set; }
		[DispId(2)]
		bool Master { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: In] set; }
		/// <summary>
		/// Get-only, and the result is marshaled as a COM interface pointer.
		/// </summary>
		[DispId(3)]
		ITC_TradeInfo TradeInfo { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	/// <summary>
	/// The coclass interface of the trading center proxy; its class is the platform's COM server.
	/// </summary>
	[ComImport]
	[Guid("CA6A637E-E6E7-4E66-A733-409440D8E0B8")]
	public interface CATCenterProxyObj : ITradingCenter
	{
	}
}
