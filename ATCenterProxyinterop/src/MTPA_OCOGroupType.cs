/*
 * Two group behaviors, numbered 0 for CancellOthers and 1 for ReduceSize.
 */
namespace ATCenterProxy.interop
{
	public enum MTPA_OCOGroupType
	{
		eMTPA_OCOGT_CancellOthers,
		eMTPA_OCOGT_ReduceSize
	}
}
