/*
 * Contract kinds numbered from 0 for BaseContract to 5 for IndexContract, stored in
 * TORLAFENContractData.m_Type.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("5b4eda09-f175-41eb-9176-a2df8013a8d2")]
    [ComVisible(true)]
    public enum TORLAFENContractType
    {
        BaseContract,
        FutureContract,
        OptionContract,
        ForexContract,
        EquityContract,
        IndexContract
    }
}
