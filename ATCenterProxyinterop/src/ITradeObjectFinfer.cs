/*
 * Declares an IUnknown-based COM interface with four calls that locate the window showing a manual
 * or strategy order or position and bring it to the front. Each call passes a VARIANT by reference
 * to identify its order or position.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("4530ABEE-6276-42C6-AA6C-786C98513B67")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface ITradeObjectFinfer
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void FindManualOrderWindowAndBringToFront([In][MarshalAs(UnmanagedType.Struct)] ref object _vtOrder);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void FindStrategyOrderWindowAndBringToFront([In][MarshalAs(UnmanagedType.Struct)] ref object _vtOrder);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void FindManualPositionWindowAndBringToFront([In][MarshalAs(UnmanagedType.Struct)] ref object _vtPosition);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void FindStrategyPositionWindowAndBringToFront([In][MarshalAs(UnmanagedType.Struct)] ref object _vtPosition);
	}
}
