/*
 * Carries a batch of depth-of-market rows as parallel arrays, where index i in every field
 * describes one row, laid out sequentially with byte packing for COM. The E_DOMFlag members are
 * distinct single bits from 0x1 to 0x400, so they can be combined with |; for example, DOMBid |
 * DOMBidSize is 0x18.
 */
using System;
using System.Runtime.InteropServices;

namespace PRILEDEX
{
    [Guid("dc923f56-f952-4fd7-8177-b8795fa0e27c")]
    [ComVisible(true)]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct OECDOMRowArr
    {
        public int[] Id;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] MarketMaker;		//null pointer for deleted records only

        public double[] Ask;
        public float[] AskSize;
        public double[] BestAsk;
        public DateTime[] AskTime;
        public double[] Bid;
        public float[] BidSize;
        public double[] BestBid;
        public DateTime[] BidTime;
        public double[] Last;
        public float[] LastSize;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public E_DOMOperation[] Operation;
        public int[] Flags;
        public short[] bDepthL2;
    }

    public enum E_DOMFlag
    {
        DOMAsk = 0x00001,
        DOMAskSize = 0x00002,
        DOMAskTime = 0x00004,
        DOMBid = 0x00008,
        DOMBidSize = 0x00010,
        DOMBidTime = 0x00020,
        DOMRowID = 0x00040,
        DOMBestAsk = 0x00080,
        DOMBestBid = 0x00100,
        DOMLast = 0x00200,
        DOMLastSize = 0x00400,
    };
}
