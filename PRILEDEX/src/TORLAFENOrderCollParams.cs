/*
 * Groups several TORLAFENOrderParams for PlaceOrderColl, with m_CollType choosing either a plain
 * batch or an OCO batch.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("8b170e14-ec0e-49d2-a06b-006ac5693ebc")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENOrderCollParams
    {
        public TORLAFENOrderCollType m_CollType;
        public TORLAFENOrderParams[] m_Params;
    }
}
