using System;
using System.Runtime.InteropServices;

namespace ATPluginInterface
{
    /// <summary>
    /// Values are single bits so fields can be combined with bitwise OR; eMTPA_SF_ALL is -1 so
    /// every bit is set, including bits not listed.
    /// </summary>
    public enum MTPA_SymbolFields
    {
        eMTPA_SF_ALL         = -1,      // All below 
        eMTPA_SF_Root        = 0x0001,  // Symbol for example (Usually all caps) 
        eMTPA_SF_Exchange    = 0x0004,  // Exchange for example 
        eMTPA_SF_Description = 0x0008,  // Description of a symbol. For futures this might be a string such as 'Sept COT2' 
        eMTPA_SF_Category    = 0x0010,  // MTPadapter decides to interpret this field or not 
        eMTPA_SF_Expiry      = 0x0020,  // Options and futures use this to store the string representation of the expiry. For non option or futures types may be blank. 
        eMTPA_SF_PutOrCall   = 0x0040,  // If option then value would be 'P' or 'C' 
        eMTPA_SF_StrikePrice = 0x0080,  // If option this... 
        eMTPA_SF_Multiplier  = 0x0100,  // This is for futures and options. For stocks it should be 1. 
        eMTPA_SF_Currency    = 0x0200,  // Currency for example in FX pairs EURUSD would have EUR here 
    }

    public enum MTPA_TraderProperties
    {
        eMTPA_TP_Account = 0
    }

    /// <summary>
    /// Bit flags that can be combined, so Positions and Orders together is 0x0005.
    /// </summary>
    public enum MTPA_UpdatableItems
    {
        eMTPA_UI_Positions = 0x0001,
        eMTPA_UI_Accounts  = 0x0002,
        eMTPA_UI_Orders    = 0x0004,
    }

    /// <summary>
    /// Field order, sizes and 8-byte packing define the layout shared across the interop boundary,
    /// so fields must not be reordered, added or resized here alone.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("772C51D2-1382-47C1-81A1-7BE371B1D4E0")]
    public struct MTPA_SOrder3                  // SYNCHRONIZED ON 16/01/2009
    {
        public MTPA_OrdrActn Action;            // action identifier
        public MTPA_OrdrType Type;              // order type
        public MTPA_OrdrCtgry Category;         // order category
        public int Quantity;                    // quantity
        public Double StopPrice;                // stop price if stop order
        public Double LimitPrice;               // limit price if limit order
        /// <summary>
        /// Shared by modify, cancel and cancel-all requests, so its meaning depends on Action.
        /// </summary>
        public int FromEntryID;                 // id of order to modify/cancel or cancel all on the same contract
        public int ReplacedOrderID;             // system supplied, when sending a replacement order we need to reference the original order here
        public Int64 tag;                       // user supplied, any 64 bit number useful for the user for identification purpose and examining reports
        public MTPA_OrdrTimeInForce TIFType;    // tif type
        /// <summary>
        /// A .NET DateTime field, so its marshalled form follows DateTime interop rules rather than
        /// a plain integer.
        /// </summary>
        public DateTime TIFGTDDate;             // gtc or gtd date
    };
};
