// Stand-in for the platform's trading plug-in interop assembly (namespace ATPluginInterfaceInterop),
// which belongs to the host and can't be had: declarations only, with the members and enum values
// that DORSANIXTradingPlugin, Prilabex and PrireVio implement or call. Guids and DispIds follow ATPluginInterface where it
// holds the same interface; the others are this stand-in's own.
using System;
using System.Runtime.InteropServices;

namespace ATPluginInterfaceInterop
{
    #region enums
    public enum MTPA_ConnectionState
    {
        CS_DISCONNECTED = 0x100,
        CS_CONNECTED = 0x300,
        CS_SIGNON = 0x400,
    }

    public enum MTPA_MessageType
    {
        MT_INFORMATION = 0,
        MT_WARNING,
        MT_ERROR,
    }

    public enum MTPA_ErrorCodes
    {
        EC_UNDEFINED = 0,
        EC_GENERALERROR,
    }

    public enum MTPA_MCSymbolCategories
    {
        SC_FUTURE = 0,
        SC_STOCK = 2,
        SC_OPTION = 3,
        SC_WARRANT = 20,
    }

    public enum MTPA_MCSymbolCurrency
    {
    }

    [Flags]
    public enum MTPA_SymbolFields
    {
    }

    public enum MTPA_OrdrActn
    {
        OA_BUY = 1,
        OA_SELL,
    }

    public enum MTPA_OrdrType
    {
    }

    public enum MTPA_OrdrCtgry
    {
        OC_MARKET = 1,
        OC_STOP,
        OC_LIMIT,
    }

    public enum MTPA_OrdrTimeInForce
    {
    }

    public enum MTPA_OrdrsStatus
    {
        OT_PENDINGNEW,
        OT_NEW,
        OT_PARTIALFILL,
        OT_FILLED,
        OT_CANCELLED,
    }

    [Flags]
    public enum MTPA_ModifiableOrderFields
    {
    }

    public enum MTPA_OrdrsProcessingBasis
    {
        OPB_NETTING = 0,
    }

    public enum MTPA_TraderProperties
    {
        TP_DEFAULT_ACCOUNT = 0,
    }

    [Flags]
    public enum MTPA_UpdatableItems
    {
        UI_POSITIONS = 0x0001,
        UI_ACCOUNTS = 0x0002,
        UI_ORDERS = 0x0004,
        UI_ORD_NPOS = UI_ORDERS | UI_POSITIONS,
    }

    public enum MTPA_AccountAttribites
    {
        AA_BALANCE,
        AA_EQUITY,
        AA_OPEN_PL,
    }

    public enum MTPA_PositionAttribites
    {
        AP_OPEN_PL,
    }

    public enum MTPA_RTPriceType
    {
        RTP_ASK,
        RTP_BID,
    }
    #endregion

    #region structs
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("F619522F-B4C0-4FC0-A8C2-955B47F82C0C")]
    public struct MTPA_MCSymbolInfo
    {
        [MarshalAs(UnmanagedType.BStr)] public string SymbolName;
        [MarshalAs(UnmanagedType.BStr)] public string SymbolRoot;
        [MarshalAs(UnmanagedType.BStr)] public string SymbolDescription;
        [MarshalAs(UnmanagedType.BStr)] public string SymbolExchange;
        public MTPA_MCSymbolCategories SymbolCategory;
        public MTPA_MCSymbolCurrency SymbolCurrency;
        public DateTime SymbolExpiry;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("F43C8969-F06C-471C-A43E-0C6276372BC3")]
    public struct MTPA_MCSymbolInfo2
    {
        [MarshalAs(UnmanagedType.BStr)] public string SymbolName;
        [MarshalAs(UnmanagedType.BStr)] public string SymbolRoot;
        [MarshalAs(UnmanagedType.BStr)] public string SymbolDescription;
        [MarshalAs(UnmanagedType.BStr)] public string SymbolExchange;
        public MTPA_MCSymbolCategories SymbolCategory;
        public MTPA_MCSymbolCurrency SymbolCurrency;
        public DateTime SymbolExpiry;
        public Int32 MinMove;
        public Double PriceScale;
        public Double BigPointValue;
        public Int16 PutOrCall;
        public Double StrikePrice;
        public MTPA_SymbolFields UnsupportedFields;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("A3A6E91D-347F-4455-9587-0DB58D4D58E8")]
    public struct MTPA_SOrder
    {
        public MTPA_OrdrActn Action;
        public MTPA_OrdrType Type;
        public MTPA_OrdrCtgry Category;
        public int Quantity;
        public double Price;
        public int FromEntryID;
        public long tag;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [Guid("772C51D2-1382-47C1-81A1-7BE371B1D4E0")]
    public struct MTPA_SOrder3
    {
        public MTPA_OrdrActn Action;
        public MTPA_OrdrType Type;
        public MTPA_OrdrCtgry Category;
        public int Quantity;
        public Double StopPrice;
        public Double LimitPrice;
        public int FromEntryID;
        public int ReplacedOrderID;
        public Int64 tag;
        public MTPA_OrdrTimeInForce TIFType;
        public DateTime TIFGTDDate;
    }
    #endregion

    #region host
    [ComImport, Guid("05D3485E-6F3A-4D58-8D67-D938784D68E1")]
    public interface MTPA_HOST_ITradingPlugin
    {
        object ConnectionParams
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(1)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }

    [ComImport, Guid("EF36C138-1102-4783-A02E-9447001A3806")]
    public interface MTPA_HOST_ITradingPluginEvents
    {
        [DispId(4)]
        void OnRealTime([In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName,
            [In] MTPA_RTPriceType TickType, [In] Double TickValue);
    }

    [ComImport, Guid("3182D9D8-508A-4FFC-BFD0-B3D904693129")]
    public interface MTPA_HOST_ITradingPluginEvents3
    {
        [DispId(1)]
        void OnMessage([In] int TraderID, [In] MTPA_MessageType MessageType, [In] MTPA_ErrorCodes ErrorCode,
            [In, MarshalAs(UnmanagedType.BStr)] string MessageText);
        [DispId(2)]
        void OnConnectionState([In] MTPA_ConnectionState State, [In, MarshalAs(UnmanagedType.BStr)] string Message);
        [DispId(3)]
        void OnAccountListChanged([In] string[] Accounts);
        [DispId(4)]
        void OnAccountUpdates([In, MarshalAs(UnmanagedType.BStr)] string Account, [In] MTPA_AccountAttribites Attribute, [In] double Value);
        [DispId(5)]
        void OnAccountUpdatesEx([In, MarshalAs(UnmanagedType.BStr)] string Account,
            [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Value);
        [DispId(6)]
        void OnMarketPosition([In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName,
            [In, MarshalAs(UnmanagedType.BStr)] string Account, [In] int Position, [In] double AvgEntryPrice);
        [DispId(7)]
        void OnPositionUpdates2([In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName,
            [In, MarshalAs(UnmanagedType.BStr)] string Account, [In] MTPA_PositionAttribites Attribute,
            [In] double Value, [In, MarshalAs(UnmanagedType.BStr)] string Currency);
        [DispId(8)]
        void OnOrderState([In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName,
            [In, MarshalAs(UnmanagedType.BStr)] string Account, [In] int OrderID, [In] MTPA_SOrder3 Order,
            [In] MTPA_OrdrsStatus State, [In] int Filled, [In] double AvgFillPrice, [In] double LastFillPrice,
            [In, MarshalAs(UnmanagedType.BStr)] string BrokerID, [In, MarshalAs(UnmanagedType.BStr)] string Message);
    }
    #endregion

    #region plug-in
    [ComImport, Guid("0DE8038E-23F2-4258-9E28-18809CD9916B")]
    public interface MTPA_ITradingPlugin
    {
        [DispId(1)]
        void Initialize([In, MarshalAs(UnmanagedType.Interface)] MTPA_HOST_ITradingPluginEvents Host);
        [DispId(2)]
        void Uninitialize();
        [DispId(3)]
        void Connect([In, MarshalAs(UnmanagedType.Struct)] object ConnectionParams);
        [DispId(4)]
        void Disconnect();
        [DispId(5)]
        bool IsConnected { get; }
        [DispId(6)]
        void CreateTrader([In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName, [In] int _TraderID);
        [DispId(7)]
        void DeleteTrader([In] int _TraderID);
        [DispId(8)]
        int PlaceOrder([In] int TraderId, [In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName,
            [In, MarshalAs(UnmanagedType.Struct)] object AdditionalParams, [In] MTPA_SOrder Order);
        [DispId(9)]
        void CancelOrder([In] int TraderId, [In] int OrderID);
    }

    [ComImport, Guid("E77F0243-833C-489F-849B-81DF2861F255")]
    public interface MTPA_ITradingPlugin3
    {
        [DispId(1)]
        void RequestMarketPosition([In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName);
        [DispId(2)]
        void SubscribeToRT([In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName);
        [DispId(3)]
        void UnsubscribeFromRT([In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName);
        [DispId(4)]
        void RequestUpdates([In] MTPA_UpdatableItems UpdateCategory);
        [DispId(5)]
        int PlaceOrder([In] int TraderId, [In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName,
            [In, MarshalAs(UnmanagedType.BStr)] string Account,
            [In, MarshalAs(UnmanagedType.Struct)] object AdditionalParams, [In] MTPA_SOrder3 Order);
    }

    [ComImport, Guid("2A179CFA-87D1-4591-AFAB-176CC39146AE")]
    public interface MTPA_ITradingPluginOrdersModify
    {
        [DispId(1)]
        void ModifyOrder([In] int TraderId, [In] int OrderID, [In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName,
            [In, MarshalAs(UnmanagedType.BStr)] string Account, [In, MarshalAs(UnmanagedType.Struct)] object AdditionalParams,
            [In] MTPA_SOrder Order, [In] MTPA_ModifiableOrderFields fFields);
        [DispId(2)]
        MTPA_ModifiableOrderFields ModifiableFields { get; }
    }

    [ComImport, Guid("CDAE5249-3C28-4F08-97B8-A8E051E8842C")]
    public interface MTPA_ITradingPluginOrders3Modify
    {
        [DispId(1)]
        void ModifyOrder([In] int TraderId, [In] int OrderID, [In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName,
            [In, MarshalAs(UnmanagedType.BStr)] string Account, [In, MarshalAs(UnmanagedType.Struct)] object AdditionalParams,
            [In] MTPA_SOrder3 Order, [In] MTPA_ModifiableOrderFields fFields);
    }

    [ComImport, Guid("963E6FBC-6ECB-4ACD-A0D2-3F6370090A55")]
    public interface MTPA_ITPSerializable
    {
        [DispId(1)]
        byte[] SerializeConnectionParams([In, MarshalAs(UnmanagedType.Struct)] object Val);
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object DeSerializeConnectionParams([In] byte[] Stream);
        [DispId(3)]
        byte[] SerializeTraderAdditionalParams([In, MarshalAs(UnmanagedType.Struct)] object Val);
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object DeSerializeTraderAdditionalParams([In] byte[] Stream);
    }

    [ComImport, Guid("73C2EF56-6484-422A-9226-9F17741B5BF0")]
    public interface MTPA_ITradingPluginSymbology
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_BrokerSymbolName([In] MTPA_MCSymbolInfo MCSymbolInfo);
    }

    [ComImport, Guid("27CF70A8-4EC3-4058-94BC-AE1C8D726E75")]
    public interface MTPA_ITradingPluginSymbology3
    {
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_BrokerSymbolName([In] MTPA_MCSymbolInfo2 MCSymbolName);
        [DispId(3)]
        MTPA_MCSymbolInfo2 get_MCSymbolInfo([In, MarshalAs(UnmanagedType.BStr)] string BrokerSymbolName);
    }

    [ComImport, Guid("9C8F8559-C6D0-48D9-8DC4-A5A98F0FDEA0")]
    public interface MTPA_ITradingPluginInfo
    {
        [DispId(1)]
        MTPA_OrdrsProcessingBasis OrdresProcessingBasis { get; }
        string PropertyWindowCLSID
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [ComImport, Guid("8B869D90-96B7-4A19-9449-975AC44D2E9C")]
    public interface MTPA_ITradingPluginInfo2
    {
        [DispId(1)]
        string[] Accounts { get; }
        [DispId(2)]
        string[] AccountNames { get; }
    }

    [ComImport, Guid("AE0E40B2-5F65-4F9D-9EA9-33DF605D5286")]
    public interface MTPA_ITradingPluginInfo3
    {
        [DispId(1)]
        int[] get_SupportedTIFs([In] MTPA_OrdrCtgry OrderCategory);
    }

    [ComImport, Guid("A31180DC-AAEA-4E29-8758-116F73779FCC")]
    public interface MTPA_ITraderPropertiesInfo
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_Property([In] int TraderId, [In, MarshalAs(UnmanagedType.Struct)] object _additional_params,
            [In] MTPA_TraderProperties _property);
    }
    #endregion

    #region properties windows
    [ComImport, Guid("AF3F1F47-9D1B-45A3-AE3D-E2C2D3A50DB4")]
    public interface MTPA_ITradingPluginPropertiesWindow
    {
        [DispId(1)]
        bool ShowProperties([In] UInt64 ParentHWND,
            [In, MarshalAs(UnmanagedType.Interface)] MTPA_HOST_ITradingPlugin Host, [In] MTPA_MCSymbolInfo MCSymbolInfo);
        [DispId(2)]
        bool SetDefaultProperties([In, MarshalAs(UnmanagedType.Interface)] MTPA_HOST_ITradingPlugin Host,
            [In] MTPA_MCSymbolInfo MCSymbolInfo);
    }

    [ComImport, Guid("0C3EFC06-8779-483C-B3F6-91C769E1B821")]
    public interface MTPA_ITradingPluginPropertiesWindow2
    {
        [DispId(1)]
        bool ShowProperties([In] UInt64 ParentHWND,
            [In, MarshalAs(UnmanagedType.Interface)] MTPA_HOST_ITradingPlugin Host, [In] MTPA_MCSymbolInfo2 MCSymbolInfo);
        [DispId(2)]
        bool SetDefaultProperties([In, MarshalAs(UnmanagedType.Interface)] MTPA_HOST_ITradingPlugin Host,
            [In] MTPA_MCSymbolInfo2 MCSymbolInfo);
    }
    #endregion
}
