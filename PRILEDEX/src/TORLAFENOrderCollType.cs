/*
 * Collection modes for PlaceOrderColl: 0 is a plain batch and 1 is an OCO batch.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("e7052ba9-a6a7-479b-b845-b224e2e6732e")]
    [ComVisible(true)]
    public enum TORLAFENOrderCollType
    {
        OrderBatch,
        OCOBatch
    }
}
