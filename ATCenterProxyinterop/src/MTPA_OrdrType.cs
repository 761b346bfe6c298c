/*
 * Numbering starts at 1, so Entry is 1, Exit is 2 and zero matches neither.
 */
namespace ATCenterProxy.interop
{
	public enum MTPA_OrdrType
	{
		eMTPA_OT_Entry = 1,
		eMTPA_OT_Exit
	}
}
