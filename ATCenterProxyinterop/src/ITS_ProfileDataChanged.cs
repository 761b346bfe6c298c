/*
 * Declares an IUnknown-based COM callback interface that reports connection-state changes as
 * MTPA_ConnectionState values, and a change in a boolean flag passed as _val.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("383503CC-1EDC-4F3E-98C2-2816D09F71D7")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface ITS_ProfileDataChanged
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnConnectionChange([In] MTPA_ConnectionState _data);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnEzirohtuaChange([In] bool _val);
	}
}
