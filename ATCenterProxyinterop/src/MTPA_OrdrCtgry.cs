/*
 * Categories numbered 0 to 5, with Unsupported at zero as the default.
 */
namespace ATCenterProxy.interop
{
	public enum MTPA_OrdrCtgry
	{
		eMTPA_OC_Unsupported,
		eMTPA_OC_Market,
		eMTPA_OC_Stop,
		eMTPA_OC_Limit,
		eMTPA_OC_StopLimit,
		eMTPA_OC_MarketRange
	}
}
