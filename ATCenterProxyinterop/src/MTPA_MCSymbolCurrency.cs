/*
 * Symbol currencies by three-letter code, numbered from zero; NONE is 0, so a default value reads
 * as no currency.
 */
namespace ATCenterProxy.interop
{
	public enum MTPA_MCSymbolCurrency
	{
		eMTPA_MCSC_NONE,
		eMTPA_MCSC_USD,
		eMTPA_MCSC_EUR,
		eMTPA_MCSC_AUD,
		eMTPA_MCSC_GBP,
		eMTPA_MCSC_NZD,
		eMTPA_MCSC_CAD,
		eMTPA_MCSC_CHF,
		eMTPA_MCSC_HKD,
		eMTPA_MCSC_JPY,
		eMTPA_MCSC_NOK,
		eMTPA_MCSC_SEK,
		eMTPA_MCSC_SGD,
		eMTPA_MCSC_TRY,
		eMTPA_MCSC_ZAR
	}
}
