/*
 * Bit flags for symbol fields. ALL is -1, which sets every bit, and bit value 2 has no member.
 */
using System;

namespace ATCenterProxy.interop
{
	[Flags]
	public enum MTPA_SymbolFields
	{
		eMTPA_SF_ALL = -1,
		eMTPA_SF_Root = 1,
		eMTPA_SF_Exchange = 4,
		eMTPA_SF_Description = 8,
		eMTPA_SF_Category = 16,
		eMTPA_SF_Expiry = 32,
		eMTPA_SF_PutOrCall = 64,
		eMTPA_SF_StrikePrice = 128,
		eMTPA_SF_Multiplier = 256,
		eMTPA_SF_Currency = 512
	}
}
