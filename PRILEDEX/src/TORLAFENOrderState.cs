using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    /// <summary>
    /// Completed, Cancelled and Rejected are final states, and the numeric order is part of the COM
    /// contract.
    /// </summary>
    [Guid("5a09adb5-6537-4faf-ba37-b68a55429474")]
    [ComVisible(true)]
    public enum TORLAFENOrderState
    {
        OrderNone,			// No order.
        OrderSent,			// Order sent, but not yet accepted by system.
        OrderAccepted,		// Accepted by the system, but not yet working.
        OrderHeld,			// Held for evaluation by the system, for example it may be a conditional order waiting to be elected
        OrderWorking,		// Order is in the market and working.
        OrderCompleted,		// Order is complete.
        OrderCancelled,		// Order was working, but is now canceled.
        OrderRejected,		// Order rejected, due to incorrect order or other errors.
        OrderUnknown		// Unknown state, due to an error of some sort.
    }
}
