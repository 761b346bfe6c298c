/*
 * Declares managed views of COM interfaces implemented outside .NET, so the runtime can call them
 * through runtime-callable wrappers. Each interface is ComImport with a fixed IID, and every
 * member is InternalCall, so it has no managed body and each call goes through COM interop. Most
 * interfaces are dual (FDual with FDispatchable) and can be reached through the vtable or through
 * IDispatch by DispId. The four IUnknown-only interfaces are vtable-only, and three of them, the
 * single-method ones, have a ComVisible(false) delegate with the same parameter list. Return
 * values and parameters use MarshalAs to choose interface pointers, BSTRs or VARIANTs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATCenterProxy
{
	namespace interop
	{
		/// <summary>
		/// FDual with FDispatchable marks a dual, dispatchable interface, so the DispIds here, not member
		/// order, are what late-bound callers bind to; keep each accessor's DispId equal to its
		/// property's.
		/// </summary>
		[ComImport, Guid("E85F0224-CD87-4725-BAAD-6A52BC5C52A1"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
		public interface ITC_ATMStrategyTrailingsLegs
		{
			[DispId(1)]
			bool IsActive
			{
				// Only a getter is declared, so managed code can read the flag but has no put
				// entry for DispId 1.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(1)]
				get;
			}
			[DispId(2)]
			bool IsExecuted
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(2)]
				get;
			}
			[DispId(3)]
			ITC_ATM_Level ProfitTargetLevel
			{
				// The native getter returns an interface pointer, and the runtime wraps it so
				// callers receive it typed as ITC_ATM_Level.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Interface)]
				[DispId(3)]
				get;
			}
			/// <summary>
			/// Typed as ITC_ATM_Level2, not ITC_ATM_Level like ProfitTargetLevel, so the two legs
			/// expose different member sets.
			/// </summary>
			[DispId(4)]
			ITC_ATM_Level2 StopLossLevel
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Interface)]
				[DispId(4)]
				get;
			}
		}
		[ComImport, Guid("25EAF09A-1522-4542-917A-F6CE3B631ADD"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
		public interface ITC_ATMTrading
		{
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void PlaceOrder([In] MTPA_SOrder3 _order);
			[DispId(2)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void PlaceATM([In][MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _atm);
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void AttachATM2Order([In][MarshalAs(UnmanagedType.Interface)] ITC_OrderItem _order, [In][MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _atm);
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void AttachATM2Position([In][MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _atm);
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void OnATMPlaced([In][MarshalAs(UnmanagedType.Interface)] ITC_ATMStrategyItem _atm);
		}
		/// <summary>
		/// A C# property setter cannot take a ref parameter, so TogglePause is declared as a pair
		/// of SpecialName accessor methods. Both share DispId 3, which lets a late-bound call to
		/// the property reach either the get or the put.
		/// </summary>
		[ComImport, Guid("703AA32B-B62D-452F-939F-D97D4437D82E"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
		public interface ITC_ATMTradingContext
		{
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[SpecialName]
			int get_TogglePause();
			/// <summary>
			/// _val is passed by reference, so the callee receives a pointer to the caller's int
			/// rather than a copy of the value.
			/// </summary>
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[SpecialName]
			void set_TogglePause([In] ref int _val);
		}
		/// <summary>
		/// InterfaceIsIUnknown makes this an IUnknown-only vtable interface, so method order here is
		/// the call layout: reordering, inserting or removing a method shifts every later slot.
		/// </summary>
		[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("83F28875-65F4-4291-8605-DC823F5ABBA7"), TypeLibType(TypeLibTypeFlags.FOleAutomation)]
		public interface ITC_ATMTradingDataChange
		{
			/// <summary>
			/// MarshalAs Struct on object sends _new_defaults as a VARIANT, so any value the
			/// runtime can convert to a VARIANT can be passed.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall)]
			void OnAutoAppliedAdd([In][MarshalAs(UnmanagedType.Struct)] object _new_defaults);
			[MethodImpl(MethodImplOptions.InternalCall)]
			void OnAutoAppliedRemoved([In][MarshalAs(UnmanagedType.Struct)] object _new_defaults);
			/// <summary>
			/// The int callbacks that follow take one plain 32-bit value each, with no marshaling
			/// attributes.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall)]
			void OnSymbolCategoryChanged([In] int _new_val);
			[MethodImpl(MethodImplOptions.InternalCall)]
			void OnAACountChanged([In] int _new_val);
			[MethodImpl(MethodImplOptions.InternalCall)]
			void OnAAStateChanged([In] int _new_val);
		}
		[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("42820585-E319-423E-A971-4125C08406BD")]
		public interface ITC_ATM_Level
		{
			[DispId(1)]
			ATM_Offset Offset
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(1)]
				get;
				// The setter's value is [In], so it travels only toward the native object, and a
				// later read of Offset goes back to the native side.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(1)]
				[param: In]
				set;
			}
			/// <summary>
			/// Val is an enum and crosses as its underlying integer, so the native side sees the
			/// numeric member value.
			/// </summary>
			[DispId(2)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void ConvertTo([In] EATM_OffsetType Val);
			[DispId(3)]
			double Price
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(3)]
				get;
				// Price, Offset and Enabled are the only read-write members here; IsActive,
				// IsExecuted and Action are getter-only.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(3)]
				[param: In]
				set;
			}
			[DispId(4)]
			bool Enabled
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(4)]
				get;
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(4)]
				[param: In]
				set;
			}
			[DispId(5)]
			bool IsActive
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(5)]
				get;
			}
			[DispId(6)]
			bool IsExecuted
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(6)]
				get;
			}
			[DispId(7)]
			MTPA_OrdrActn Action
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(7)]
				get;
			}
		}
		[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("CAAB8B55-59FD-4F1D-81D9-B7053E3203E5")]
		public interface ITC_ATM_Level2
		{
			[DispId(1)]
			bool IsReal
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(1)]
				get;
			}
			/// <summary>
			/// No MarshalAs is given, so the getter returns MTPA_SOrder3 by the default rules for
			/// its declared type.
			/// </summary>
			[DispId(2)]
			MTPA_SOrder3 PotentialOrder
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(2)]
				get;
			}
			[DispId(3)]
			ITC_OrderItemEx RealOrder
			{
				// RealOrder comes back as an interface pointer wrapped as ITC_OrderItemEx.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Interface)]
				[DispId(3)]
				get;
			}
			[DispId(4)]
			bool HaveContent
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(4)]
				get;
			}
		}
		[ComImport, Guid("8654EDEA-9AD4-42F2-9DC6-A5939EC21F68"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
		public interface ITC_AccountItem
		{
			[DispId(1)]
			string Profile
			{
				// The BSTR result is converted to a managed string by the runtime, which also
				// frees the native BSTR.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.BStr)]
				[DispId(1)]
				get;
			}
			[DispId(2)]
			string AccountName
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.BStr)]
				[DispId(2)]
				get;
			}
			[DispId(3)]
			object Balance
			{
				// Balance and the other object members return VARIANTs, so callers must check the
				// runtime type of the boxed value before casting it.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Struct)]
				[DispId(3)]
				get;
			}
			[DispId(4)]
			object Equity
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Struct)]
				[DispId(4)]
				get;
			}
			[DispId(5)]
			object OpenPL
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Struct)]
				[DispId(5)]
				get;
			}
			[DispId(6)]
			bool BalanceInPrcnt
			{
				// The *InPrcnt flags are plain bools read separately from the VARIANT values
				// beside them.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(6)]
				get;
			}
			[DispId(7)]
			bool EquityInPrcnt
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(7)]
				get;
			}
			[DispId(8)]
			object Margin
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Struct)]
				[DispId(8)]
				get;
			}
			[DispId(9)]
			object MarginAsPrcnt
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Struct)]
				[DispId(9)]
				get;
			}
			[DispId(10)]
			object AvailableToTrade
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Struct)]
				[DispId(10)]
				get;
			}
			[DispId(11)]
			object ExtAttributes
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Struct)]
				[DispId(11)]
				get;
			}
			[DispId(12)]
			string Currency
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.BStr)]
				[DispId(12)]
				get;
			}
		}
		[ComImport, Guid("2708CD94-0DBE-4979-8FD2-4994D1322720"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
		public interface ITC_AlertItem
		{
			[DispId(1)]
			object Time
			{
				// Time is a VARIANT rather than a DateTime, so its managed type depends on what
				// the native side places in it.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Struct)]
				[DispId(1)]
				get;
			}
			[DispId(2)]
			string Message
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.BStr)]
				[DispId(2)]
				get;
			}
			[DispId(3)]
			double Price
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(3)]
				get;
			}
			[DispId(4)]
			string Source
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.BStr)]
				[DispId(4)]
				get;
			}
		}
		[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("94F0006B-1B12-48FD-B0BC-4E45DA8F5CFA")]
		public interface ITC_AlertItem2
		{
			[DispId(1)]
			string Symbol
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.BStr)]
				[DispId(1)]
				get;
			}
			[DispId(2)]
			string Resolution
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.BStr)]
				[DispId(2)]
				get;
			}
			[DispId(3)]
			int PriceScaleCode
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(3)]
				get;
			}
		}
		[ComImport, Guid("D1031374-D2DB-414A-973B-3160E8213E64"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
		public interface ITC_AlertListFilter
		{
			/// <summary>
			/// Apply and ApplySync keep their own DispIds 10 and 12, which late-bound callers use
			/// directly.
			/// </summary>
			[DispId(10)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void Apply();
			[DispId(12)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void ApplySync();
		}
		[ComImport, Guid("69DEADE7-0CD2-4AFB-BBBF-8A98FDF4A565"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
		public interface ITC_AttachATMStrategyCommand
		{
			/// <summary>
			/// object[] with no MarshalAs is passed by default as a SAFEARRAY of VARIANTs, and each
			/// element arrives as a boxed value or wrapped COM object.
			/// </summary>
			[DispId(1)]
			object[] ATMs
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(1)]
				get;
			}
			[DispId(2)]
			object AttachedATM
			{
				// AttachedATM crosses as an IDispatch pointer in both directions, so any object
				// assigned to it must be exposable to COM through IDispatch.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.IDispatch)]
				[DispId(2)]
				get;
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(2)]
				[param: In]
				[param: MarshalAs(UnmanagedType.IDispatch)]
				set;
			}
			[DispId(3)]
			object ATMStorage
			{
				// ATMStorage and TargetObject return bare IUnknown pointers, so a caller reaches a
				// usable interface only by casting, which triggers a QueryInterface.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.IUnknown)]
				[DispId(3)]
				get;
			}
			[DispId(4)]
			object TargetObject
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.IUnknown)]
				[DispId(4)]
				get;
			}
		}
		[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("437F8726-5922-458F-B92F-AAECA5A0F858")]
		public interface ITC_Clearable
		{
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void Clear();
		}
		[ComImport, Guid("E4675059-9F4C-49C1-A54C-F79319DCF56F"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
		public interface ITC_Command
		{
			/// <summary>
			/// Execute is the only member declared here and is bound at DispId 3.
			/// </summary>
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void Execute();
		}
		[ComImport, Guid("7185F9A8-2F39-45DE-85BC-9B93F7060FC9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FOleAutomation)]
		public interface ITC_CommandChanged
		{
			/// <summary>
			/// Being vtable-only, OnChange is reached through its slot in an IUnknown-derived
			/// vtable, not through a DispId.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall)]
			void OnChange();
		}
		/// <summary>
		/// ComVisible(false) keeps this delegate out of COM, and its parameter list matches
		/// OnChange exactly.
		/// </summary>
		[ComVisible(false)]
		public delegate void ITC_CommandChanged_OnChangeEventHandler();
		[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("436C1B9B-1D90-47F4-99DC-83A55E095C5B")]
		public interface ITC_CommandsFactory
		{
			/// <summary>
			/// CreateCommand takes its enum id as an integer and its context as a VARIANT, and it
			/// returns the result as an interface pointer typed CmdBase.
			/// </summary>
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			CmdBase CreateCommand([In] ETM_Commands _id, [In][MarshalAs(UnmanagedType.Struct)] object _context);
		}
		[ComImport, Guid("49E894D7-32CD-462C-8E91-1D3BC561FBAD"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
		public interface ITC_DateIntervalFilter
		{
			[DispId(1)]
			int from
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(1)]
				get;
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(1)]
				[param: In]
				set;
			}
			[DispId(2)]
			int to
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(2)]
				get;
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(2)]
				[param: In]
				set;
			}
			[IndexerName("Interval")]
			[DispId(3)]
			DateTime this[[In] DateTime _from]
			{
				// This indexer is set-only: `f[start] = value` becomes a put of the parameterized
				// property Interval at DispId 3 with start as its argument, and it cannot be read
				// back.
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(3)]
				[param: In]
				set;
			}
			/// <summary>
			/// Both out values are DateTime, which COM interop carries as OLE DATE values and
			/// converts back to DateTime.
			/// </summary>
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void IntervalGMT(out DateTime _from, out DateTime _to);
		}
		[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FOleAutomation), Guid("12F79556-CE3D-4F17-99C5-A063D1C6D23A")]
		public interface ITC_ItemsChanged
		{
			/// <summary>
			/// _items arrives as a SAFEARRAY of VARIANTs converted to object[], so its elements
			/// must be type-checked before use.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall)]
			void OnItemChanged([In] ETM_ChangeTypeOfEvent kind_of_changes, [In] object[] _items);
		}
		/// <summary>
		/// The parameter list matches OnItemChanged, so a handler of this delegate can be forwarded
		/// the callback's arguments unchanged.
		/// </summary>
		[ComVisible(false)]
		public delegate void ITC_ItemsChanged_OnItemChangedEventHandler([In] ETM_ChangeTypeOfEvent kind_of_changes, [In] object[] _items);
		[ComImport, Guid("095E784D-0BDE-4277-99D3-AC726DA3EC8B"), TypeLibType(TypeLibTypeFlags.FOleAutomation), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface ITC_ListItemsChanged
		{
			/// <summary>
			/// from and to are plain ints passed by value alongside the change kind.
			/// </summary>
			[MethodImpl(MethodImplOptions.InternalCall)]
			void OnDataChanged([In] ETM_ChangeTypeOfEvent kind_of_changes, [In] int from, [In] int to);
		}
		[ComVisible(false)]
		public delegate void ITC_ListItemsChanged_OnDataChangedEventHandler([In] ETM_ChangeTypeOfEvent kind_of_changes, [In] int from, [In] int to);
		[ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("1DC6084C-1697-4CE9-AC55-372B82C9B669")]
		public interface ITC_ListLikeFilter
		{
			/// <summary>
			/// The chosen value as a VARIANT; read it only while CurrentIsDefault is false.
			/// </summary>
			[DispId(1)]
			object Current
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[return: MarshalAs(UnmanagedType.Struct)]
				[DispId(1)]
				get;
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(1)]
				[param: In, MarshalAs(UnmanagedType.Struct)]
				set;
			}
			/// <summary>
			/// Val is passed as a VARIANT, so any value convertible to one can be tested.
			/// </summary>
			[DispId(2)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			bool IsDefault([In][MarshalAs(UnmanagedType.Struct)] object Val);
			[DispId(3)]
			bool CurrentIsDefault
			{
				[MethodImpl(MethodImplOptions.InternalCall)]
				[DispId(3)]
				get;
			}
			[DispId(4)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void SetCurrentAsDefault();
			/// <summary>
			/// _val is a bool parameter, which COM interop carries as VARIANT_BOOL by default for
			/// COM interface methods.
			/// </summary>
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			void ResetEmptyFilter2Default([In] bool _val);
		}
	}
}
