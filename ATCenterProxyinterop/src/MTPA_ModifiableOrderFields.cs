/*
 * Bit flags combined with OR; for example, Price | Quantity gives 3.
 */
using System;

namespace ATCenterProxy.interop
{
	[Flags]
	public enum MTPA_ModifiableOrderFields
	{
		eMTPA_MOF_Price = 1,
		eMTPA_MOF_Quantity = 2,
		eMTPA_MOF_Category = 4,
		eMTPA_MOF_TimeInForce = 8
	}
}
