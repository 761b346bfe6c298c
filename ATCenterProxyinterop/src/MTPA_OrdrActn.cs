/*
 * Actions start at 1, so Sell is 2 and zero matches no member.
 */
namespace ATCenterProxy.interop
{
	public enum MTPA_OrdrActn
	{
		eMTPA_OA_Buy = 1,
		eMTPA_OA_Sell
	}
}
