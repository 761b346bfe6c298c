/*
 * Order states numbered consecutively, from osNew = 1 through osLAST = 14.
 */
namespace ATCenterProxy.interop
{
	public enum OrderStatus
	{
		osNew = 1,
		osTransmitted,
		osAborted,
		osAccepted,
		osFilled,
		osPreCancelled,
		osCancelled,
		osRejected,
		osUnknown,
		osUserIgnore,
		osLeaveBehind,
		osPreChanged,
		osPartiallyFilled,
		osLAST
	}
}
