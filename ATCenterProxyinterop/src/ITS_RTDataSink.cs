/*
 * Declares a one-method IUnknown-based COM sink; OnRT hands the implementer a VARIANT-marshaled
 * object whose concrete type is set by the native caller.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("7C414C2B-CBCB-4EE5-9054-A9DE54FADD6A")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface ITS_RTDataSink
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnRT([In][MarshalAs(UnmanagedType.Struct)] object _data);
	}
}
