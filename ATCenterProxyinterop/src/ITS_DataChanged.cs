/*
 * Declares a COM callback interface, bound by its GUID and an IUnknown-based vtable. Through it,
 * an implementer receives added, removed and changed notifications, each carrying a
 * VARIANT-marshaled object, plus a paused flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("D4CA965E-A957-4ACA-9099-47B4121565D1")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface ITS_DataChanged
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnAdded([In][MarshalAs(UnmanagedType.Struct)] object _data);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnRemoved([In][MarshalAs(UnmanagedType.Struct)] object _data);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnChanged([In][MarshalAs(UnmanagedType.Struct)] object _data);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnPaused([In] int _bPaused);
	}
}
