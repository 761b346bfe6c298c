/*
 * Declares managed bindings for a set of COM dual interfaces, so .NET code can call strategy
 * objects implemented outside the runtime. Every interface is ComImport: the runtime wraps each
 * COM pointer in a runtime callable wrapper and routes every bodiless InternalCall member through
 * the object's vtable. The storage and list interfaces hand out ITC_ATMStrategyItem pointers. The
 * per-type interfaces such as ITC_ATMStrategyBrackets are not returned by any member here, so a
 * caller reaches them by casting a COM object, which makes the runtime call QueryInterface with
 * that interface's Guid. Vtable calls depend on declaration order and late-bound calls depend on
 * DispIds, so both must stay in step with the COM type library.
 */
namespace ATCenterProxy.interop {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid is the interface ID passed to QueryInterface on a cast. If it differs from the COM
    /// side, the cast throws InvalidCastException; InterfaceIsDual lets the same object be called
    /// both through the vtable and through IDispatch::Invoke.
    /// </summary>
    [ComImport, Guid("E99A4827-1F6D-4206-B162-02A70F71534F"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITC_ATMActiveStrategy {
        /// <summary>
        /// ID here is a 64-bit integer, unlike ITC_ATMStrategyItem.ID, which is marshaled as a BSTR
        /// string.
        /// </summary>
        [DispId(1)]
        long ID { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        ETM_ATMStrategyType Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        [DispId(3)]
        int ParentOrderID { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; }
        /// <summary>
        /// The getter returns a raw IDispatch pointer wrapped as object, so callers must cast it or
        /// call it late-bound before using it.
        /// </summary>
        [DispId(4)]
        object ATMStrategyType { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>
        /// DispIds need not be contiguous: 10 follows 4 for late binding. In the vtable, however,
        /// ApplyChanges sits directly after the four getters, so inserting a member above it would
        /// make calls land on the wrong slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void ApplyChanges();
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("01788B7F-7C33-4A8F-9CEF-E846A316BDF6"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_ATMStrategiesList {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        /// <summary>
        /// The default indexer is exposed as get_Item with DispId 2. Nothing on the managed side
        /// checks the index against Count, so a failing HRESULT from the COM object surfaces as an
        /// exception.
        /// </summary>
        [DispId(2)]
        ITC_ATMStrategyItem this[[In] int index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// C# allows one indexer per interface, so this second indexed getter is declared as a
        /// plain method carrying the accessor name. SpecialName marks it as such, and it keeps the
        /// vtable slot right after the indexer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITC_ATMStrategyItem get_ItemByID([In, MarshalAs(UnmanagedType.BStr)] string ID);
        [DispId(4)]
        string ClipboardFormat { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        
        /// <summary>
        /// Sets the auto-apply flag by string item ID, whereas
        /// ITC_ATMStrategiesStorage.SetAutoApply takes the item interface itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void SetAutoApply([In, MarshalAs(UnmanagedType.BStr)] string _ItemID, [In] bool _val);
    }
    
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("50B8CF7E-A657-4EBC-BD65-05EA2CF2F3FC")]
    public interface ITC_ATMStrategiesStorage {
        /// <summary>
        /// The returned object[] uses default array marshaling (a SAFEARRAY of VARIANTs), so each
        /// element arrives as object and needs a cast to ITC_ATMStrategyItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        object[] GetItems([In] int _slot, [In] ETM_ATMStrategyType _type);
        /// <summary>
        /// Returns a new item built from _pattern. Add, Change and Delete below take an item and
        /// return nothing, so the caller holds the only reference it passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITC_ATMStrategyItem CreateFrom([In, MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _pattern);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _val);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void Change([In, MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _val);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void Delete([In, MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _val);
        /// <summary>
        /// Unlike CreateFrom, nothing is returned here, so finding the newly added item means
        /// querying again, for example through GetItems with the same slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void CreateFromAndAdd([In, MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _pattern, [In] int _slot, [In, MarshalAs(UnmanagedType.BStr)] string _desc);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        void SetAutoApply([In, MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _Item, [In] bool _val);
        /// <summary>
        /// Same input as Add, but the result is an ITC_ATMStrategyItem pointer handed back to the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITC_ATMStrategyItem AddSync([In, MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _val);
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("C4C758EB-73F2-418D-AA22-7134320E8880"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITC_ATMStrategyBrackets {
        [DispId(1)]
        int LegsCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        /// <summary>
        /// IndexerName makes the compiler emit the accessor as get_Leg instead of get_Item,
        /// matching the COM property name. C# callers still use bracket syntax; the valid range
        /// follows LegsCount.
        /// </summary>
        [DispId(2), IndexerName("Leg")]
        ITC_ATMStrategyBracketsLegs this[[In] int idx] { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// The [param: In] setter marshals the value only into the COM object, so changes made to
        /// it afterwards in managed code are not seen there.
        /// </summary>
        [DispId(3)]
        ATM_SLOrderParams StopOrderParams { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("410BC2FB-31A6-4FE3-959D-C7FC6D3A054B")]
    public interface ITC_ATMStrategyBracketsLegs {
        [DispId(1)]
        bool IsActive { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        bool IsExecuted { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        /// <summary>
        /// Both levels are read-only references, so a leg's levels are changed through the returned
        /// objects, while Quantity is replaced through its own setter.
        /// </summary>
        [DispId(3)]
        ITC_ATM_Level2 ProfitTargetLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(4)]
        ITC_ATM_Level2 StopLossLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(5)]
        ATM_Quantity Quantity { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [param: In] set; }
    }

    [ComImport, Guid("5763AC83-8AEF-4224-AE32-DA762B2D4E9F"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITC_ATMStrategyBreakEven {
        [DispId(1)]
        ITC_ATM_Level ProfitTargetLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        ITC_ATM_Level2 BreakEvenLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(3)]
        ATM_SLOrderParams StopOrderParams { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("87635D83-C520-4390-BDC0-AEFDDFA92259")]
    public interface ITC_ATMStrategyBreakOut {
        [DispId(1)]
        ITC_ATM_Level2 BuyLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        ITC_ATM_Level2 SellLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Quantity is an unsigned 32-bit value, so a negative amount cannot be expressed and a
        /// cast from a negative int wraps to a large number.
        /// </summary>
        [DispId(3)]
        uint Quantity { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("792D5F18-21E0-45FA-A4A4-ED672BCACAF7")]
    public interface ITC_ATMStrategyBreakOutFade {
        [DispId(1)]
        ITC_ATM_Level2 StopLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        ITC_ATM_Level2 LimitLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(3)]
        uint Quantity { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
    }

    /// <summary>
    /// Every property has both getter and setter, so this interface can be filled field by field
    /// before it is handed on.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("15344A13-DC03-4CF1-9280-A3D8FACF1FCC")]
    public interface ITC_ATMStrategyContext {
        [DispId(1)]
        double AskPrice { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [param: In] set; }
        [DispId(2)]
        double BidPrice { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: In] set; }
        [DispId(3)]
        ETM_OrderAction Action { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
        [DispId(4)]
        double Price { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [param: In] set; }
        /// <summary>
        /// MTPA_MCSymbolInfo2 carries no MarshalAs, so it uses that type's default marshaling in
        /// both directions.
        /// </summary>
        [DispId(5)]
        MTPA_MCSymbolInfo2 Symbol { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [param: In] set; }
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("58B68453-9591-4F2B-B279-AD898E4DBDD6")]
    public interface ITC_ATMStrategyFade {
        [DispId(1)]
        ITC_ATM_Level2 BuyLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        ITC_ATM_Level2 SellLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(3)]
        uint Quantity { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("6596D562-AE8D-4E59-AE1C-17D032D07357")]
    public interface ITC_ATMStrategyItem {
        /// <summary>
        /// The BStr getter gives back a managed string copy; the marshaler frees the COM-allocated
        /// BSTR.
        /// </summary>
        [DispId(1)]
        string ID { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        ETM_ATMStrategyType Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        [DispId(3)]
        bool IsTemplate { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; }
        [DispId(4)]
        int Slot { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [param: In] set; }
        [DispId(5)]
        int OrdinalNumber { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; }
        [DispId(6)]
        bool IsExit { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
        [DispId(7)]
        bool IsAutoApplied { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
        /// <summary>
        /// UnmanagedType.Struct marshals object as a VARIANT. The getter yields whatever boxed
        /// value or COM object the VARIANT holds, and the setter converts the managed value to a
        /// VARIANT.
        /// </summary>
        [DispId(8)]
        object AsVariant { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(9)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// The bool result comes back through default COM marshaling as a VARIANT_BOOL. The out
        /// parameter is filled by the COM object and copied back after the call, and a failing
        /// HRESULT throws before any result is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        bool CanBePlacedAsOrder(out MTPA_SOrder3 _order);
        [DispId(11)]
        string FriendlyDescription { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// DispId 20 leaves a gap after 11, but the vtable position is still the next slot after
        /// FriendlyDescription.
        /// </summary>
        [DispId(20)]
        object ATMStrategyType { [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("55E11988-CB3D-464D-B48B-98991259B0FC"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_ATMStrategyProfitTarget {
        [DispId(1)]
        ITC_ATM_Level2 ProfitTargetLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("073930CE-5F40-4A9C-B353-5B79C291BFD8")]
    public interface ITC_ATMStrategyStopLoss {
        [DispId(1)]
        ITC_ATM_Level2 StopLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(2)]
        ATM_SLOrderParams StopOrderParams { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: In] set; }
    }

    [ComImport, Guid("822BE15D-5848-4984-B4BA-980CEDD4511B"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ITC_ATMStrategyTrailingStop {
        [DispId(1)]
        int LegsCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        /// <summary>
        /// Uses the same Leg indexer name and DispId 2 as ITC_ATMStrategyBrackets, but it returns
        /// ITC_ATMStrategyTrailingsLegs, so a leg from one cannot stand in for the other.
        /// </summary>
        [DispId(2), IndexerName("Leg")]
        ITC_ATMStrategyTrailingsLegs this[[In] int idx] { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(3)]
        ATM_SLOrderParams StopOrderParams { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
    }
}
