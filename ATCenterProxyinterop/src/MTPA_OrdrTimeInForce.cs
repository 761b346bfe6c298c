/*
 * Numbering starts at -1 for Unsupported, so UNSPECIFIED is 0 and AON is 6.
 */
namespace ATCenterProxy.interop
{
	public enum MTPA_OrdrTimeInForce
	{
		eMTPA_TIF_Unsupported = -1,
		eMTPA_TIF_UNSPECIFIED,
		eMTPA_TIF_DAY,
		eMTPA_TIF_GTC,
		eMTPA_TIF_GTD,
		eMTPA_TIF_IOC,
		eMTPA_TIF_FOK,
		eMTPA_TIF_AON
	}
}
