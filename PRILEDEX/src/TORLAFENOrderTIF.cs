/*
 * Time-in-force codes with explicit values: FOK is 2 and IOC is 3, even though IOC is declared
 * first.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("4316fd1c-ba42-44c8-8a7d-8433f3f09f34")]
    [ComVisible(true)]
    public enum TORLAFENOrderTIF
    {
        OrderDAY,
        OrderGTC,
        OrderIOC = 3,
        OrderFOK = 2,
        OrderAON = 4,
        OrderGTD = 5
    }
}
