/*
 * Declares an IUnknown-based COM interface that returns a trader's integer ID and ends a trading
 * test; calls dispatch through the COM vtable in declared order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATCenterProxy.interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("D64033FB-E030-4DD2-9152-96E62245B0DA")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation)]
	public interface ITestELTrader
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetTraderID();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void FinishTradingTest();
	}
}
