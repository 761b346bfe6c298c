/*
 * Declares an IUnknown-based COM interface for handing native code an owner window handle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	[Guid("BC591ADE-9E07-43E7-B4F6-71AB40270EE9")]
	public interface IUISettings
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetOwnerWnd([In][ComAliasName("ATCenterProxy.interop.LONG_PTR")] long lWndOwner);
	}
}
