using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	/// <summary>
	/// Dual interface; late-bound callers reach ProcessEvents through DispId 21, so keep that id.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("CA6A637E-E6E7-4E66-A733-409440D8E0B8")]
	public interface ITradingCenter
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(21)]
		void ProcessEvents([In] uint max_time_ms);
	}
}
