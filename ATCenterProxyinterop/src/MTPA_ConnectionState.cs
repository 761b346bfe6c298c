/*
 * Connection states, spaced at multiples of 256 rather than numbered consecutively.
 */
namespace ATCenterProxy.interop
{
	public enum MTPA_ConnectionState
	{
		eMTPA_CS_Disconnected = 256,
		eMTPA_CS_Connecting = 512,
		eMTPA_CS_Connected = 768
	}
}
