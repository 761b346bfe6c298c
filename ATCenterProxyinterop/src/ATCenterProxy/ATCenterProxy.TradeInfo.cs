/*
 * COM interop declarations for a trading-information object that is reached through ITC_TradeInfo.
 * The root hands out five lists: accounts, open positions, strategy orders, log entries and
 * trading profiles. Each list has a Count and an integer indexer that return item interfaces,
 * which are read property by property. A caller starts a list with ActivateExSync and then follows
 * its contents through ITC_ItemsChanged_Event, reading the change kind from ETM_ChangeTypeOfEvent.
 * The members have no managed body: every call goes through COM interop to the object behind the
 * interface. Their DispIds are the dispatch numbers that late-bound callers use, so they must
 * match the COM type.
 */
namespace ATCenterProxy.interop {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Both name sets stand for the same notifications: ETMLStatus_* as the data lists send them,
    /// CH_* as the filter value lists send them.
    /// </summary>
    public enum ETM_ChangeTypeOfEvent {
        /// <summary>
        /// Values run from 0 (Undefined) to 6 (ReloadFinished) in declaration order, and the COM
        /// side sends these numbers. Undefined has no CH_ alias.
        /// </summary>
        ETMLStatus_Undefined,
        ETMLStatus_New,
        ETMLStatus_Delete,
        ETMLStatus_All,
        ETMLStatus_NotActual,
        ETMLStatus_ReloadStarted,
        ETMLStatus_ReloadFinished,
        /// <summary>
        /// Each CH_ name has the same value as its ETMLStatus_ name, for example CH_INSERTED =
        /// ETMLStatus_New = 1. A switch therefore cannot list both names of one value, because the
        /// compiler rejects the duplicate case label.
        /// </summary>
        CH_INSERTED = ETMLStatus_New,
        CH_REMOVED = ETMLStatus_Delete,
        CH_DONE = ETMLStatus_All,
        CH_MODIFIED = ETMLStatus_NotActual,
        CH_RELOAD_STARTED = ETMLStatus_ReloadStarted,
        CH_RELOAD_FINISHED = ETMLStatus_ReloadFinished
    }

    /// <summary>
    /// These are the values that ActivateExSync sends, 0 for Account through 3 for Log. Reordering
    /// the members would change which list the COM side starts.
    /// </summary>
    public enum ETM_DataSourceTypes {
        ETMDT_Account,
        ETMDT_Position,
        ETMDT_Order,
        ETMDT_Log
    }

    /// <summary>
    /// OS_ALL is the filter's default: every state passes.
    /// </summary>
    public enum ETM_FilterOrdersStates {
        /// <summary>
        /// OS_ALL is 0, so a field that has never been set already means that every state passes.
        /// </summary>
        OS_ALL,
        OS_ACTIVE,
        OS_FILLED,
        OS_CANCELLED,
        OS_REJECTED
    }

    /// <summary>
    /// ALL is 0 and sits beside the real categories, so one type serves both as a log item's
    /// category and as a choice over all of them.
    /// </summary>
    public enum ETM_MessageCategory {
        ALL,
        INFO,
        WARNING,
        ERROR
    }

    /// <summary>
    /// The source interface of the lists and filter value lists: OnItemChanged reports their changes.
    /// </summary>
    [ComVisible(false)]
    public interface ITC_ItemsChanged_Event {
        /// <summary>
        /// The delegate type decides what a handler receives. Handlers attached here are how a
        /// started list reports its contents.
        /// </summary>
        event ITC_ItemsChanged_OnItemChangedEventHandler OnItemChanged;
    }

    /// <summary>
    /// The properties take DispIds 1 to 5 and ActivateExSync takes 10, so a new member needs a
    /// number that the COM type gives it.
    /// </summary>
    [ComImport, Guid("37F57E35-641F-4A43-BE8A-66A729976DF1"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_TradeInfo {
        /// <summary>
        /// The account items must be cast to ITC_AccountItem to read account data, because this
        /// list types them only as ITC_ATId2.
        /// </summary>
        [DispId(1)]
        ITC_AccountList2 Accounts { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        ITC_OpenPositionList OpenPositions { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Only orders of strategies are listed here. Manual orders are not part of this interface.
        /// </summary>
        [DispId(3)]
        ITC_OrderList StrategyOrders { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(4)]
        ITC_LogList Log { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// The S at the end of the type name marks the profile collection; ITC_TradingProfile is
        /// the single profile.
        /// </summary>
        [DispId(5)]
        ITC_TradingProfileS Profiles { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Starts the list of that kind; its contents then come as changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void ActivateExSync([In] ETM_DataSourceTypes _type);
    }

    /// <summary>
    /// Count and the indexer follow the same pattern as the other lists. This declaration does not
    /// fix the range of valid indexes.
    /// </summary>
    [ComImport, Guid("8BD9C42D-3B6C-4A24-952A-A141A10F71C6"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_TradingProfileS {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        ITC_TradingProfile this[[In] int index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("0A37219C-6AD8-4D41-98AA-3BF14D94ECF1"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_TradingProfile {
        [DispId(1)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// The same Count/indexer pair as the other lists, at DispIds 1 and 2.
    /// </summary>
    [ComImport, Guid("E2EF75A2-BFD3-493C-A898-65BDB0ABCE6C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_AccountList2 {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        /// <summary>
        /// Each item is an ITC_ATId2 that is also an ITC_AccountItem.
        /// </summary>
        [DispId(2)]
        ITC_ATId2 this[[In] int index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("3165163E-D3C9-4AE4-830E-FE6893291E91"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_ATId2 {
        /// <summary>
        /// ID is at DispId 20, not 1, and a dispatch caller must use that number.
        /// </summary>
        [DispId(20)]
        string ID { [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// This object is also an ITC_PositionListFilter, so the same reference can be cast to set the
    /// filters on this list.
    /// </summary>
    [ComImport, Guid("A805B0FC-4FBC-4CEB-A183-17365270D254"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_OpenPositionList {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        ITC_PositionItem this[[In] int index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// The filters of the open position list, which implements this interface too. Apply shows
    /// the filtered list through the change notifications; ApplySync before it returns.
    /// </summary>
    [ComImport, Guid("FBDF9568-C7B3-4CF6-9696-1B2E42AFFB17"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_PositionListFilter {
        /// <summary>
        /// Each of the three filters selects by one field: broker, account or symbol.
        /// </summary>
        [DispId(1)]
        ITC_ListLikeFilter BrokerFilter { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        ITC_ListLikeFilter AccountFilter { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(3)]
        ITC_ListLikeFilter SymbolFilter { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// True: positions are identified by their mapped ID, false: by the broker's.
        /// </summary>
        [DispId(4)]
        bool UseMapping { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [param: In] set; }
        /// <summary>
        /// Apply returns at once, and the filtered list comes later as change notifications.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void Apply();
        /// <summary>
        /// ApplySync has DispId 12, and DispId 11 is not declared here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void ApplySync();
    }

    [ComImport, Guid("65A8F45A-6AB9-466F-A29C-97E19ECD9491"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_PositionItem {
        /// <summary>
        /// Positions carry two identities: ID and BrokerID.
        /// </summary>
        [DispId(1)]
        string ID { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        string BrokerID { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string Profile { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string Account { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string Symbol { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        int Quantity { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
        [DispId(7)]
        double AvgPrice { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
    }

    [ComImport, Guid("CA948CDF-03C9-47AB-AD0C-16AF7DE34705"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_OrderList {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        ITC_OrderItem this[[In] int index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// ITC_OrderItemEx derives from this interface, so its own members come after DispIds 1 to 11.
    /// </summary>
    [ComImport, Guid("CCF70743-328C-42F1-989E-5C3EF8263817"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_OrderItem {
        /// <summary>
        /// An order carries two identities: MCBasedID and BrokerBasedID.
        /// </summary>
        [DispId(1)]
        string MCBasedID { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        string BrokerBasedID { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string Profile { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string Account { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string Symbol { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        int StrategyID { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
        /// <summary>
        /// State and Action use enum types that are declared elsewhere, and their values come
        /// straight from the COM side.
        /// </summary>
        [DispId(7)]
        OrderStatus State { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
        [DispId(8)]
        MTPA_OrdrActn Action { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] get; }
        [DispId(9)]
        int Quantity { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; }
        [DispId(10)]
        double Price { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get; }
        /// <summary>
        /// A DateTime crosses COM as an OLE Automation date, which carries no time zone.
        /// </summary>
        [DispId(11)]
        DateTime Time { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] get; }
    }

    /// <summary>
    /// The log list has the same shape as the other lists. Each entry's Category uses
    /// ETM_MessageCategory.
    /// </summary>
    [ComImport, Guid("B9738D7C-4996-4E56-A455-317E8AC63538"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_LogList {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        ITC_LogItem this[[In] int index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("1A9E4C52-2AC8-423C-BD94-987DEE8DFB71"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_LogItem {
        [DispId(1)]
        string ID { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        DateTime Time { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        [DispId(3)]
        string Symbol { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string Source { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string Profile { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// For an entry this is one of INFO, WARNING or ERROR. ALL appears only as a choice over
        /// all of them.
        /// </summary>
        [DispId(6)]
        ETM_MessageCategory Category { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
        [DispId(7)]
        string Message { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
