/*
 * Bar series in column form, where index i of each array describes one bar, passed with a
 * TORLAFENDataInfo to OnBarsReceived. Volumes are doubles, while tick counts are ints.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("c28f087e-6cb9-41a9-9766-57deb9d998ab")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TORLAFENBarData
    {
        public DateTime[] m_Time;
        public double[] m_Open;
        public double[] m_High;
        public double[] m_Low;
        public double[] m_Close;
        public double[] m_Volume;
        public double[] m_UpVolume;
        public double[] m_DownVolume;
        public int[] m_Ticks;
        public int[] m_UpTicks;
        public int[] m_DownTicks;
    }
}
