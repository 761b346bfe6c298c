/*
 * Tick series as parallel arrays, where index i gives one tick's time, price and size, delivered
 * to OnTicksReceived.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("407635fa-0b64-4cde-bfed-f21367900186")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENTickData
    {
        public DateTime[] m_Time;
        public double[] m_Price;
        public int[] m_Size;
    }
}
