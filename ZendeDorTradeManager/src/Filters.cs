/*
 * Wraps a trade-center list-like filter as a BindingList, so a UI can bind both to its choices and
 * to its current selection. ListFilterATCPWrap<T> converts raw COM items into entities through an
 * IEntityConvertor<T> and keeps them in the order set by an optional Comparison<T>. It replays the
 * source's clear, insert, modify and remove notifications onto the list, between StartChanging and
 * FinishChanging. The selection itself lives in the wrapped source, and each subclass picks a
 * default value that stands for "all".
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using ATCenterProxy.interop;

namespace ZendeDor.TradeManager
{
    internal partial class ListFilterATCPWrap<T> : BindingList<T>, IListFilter<T>
    {
        #region construction & destruction
        /// <summary>
        /// Passes null in the slot where the subclasses below pass a Comparison&lt;T&gt;.
        /// </summary>
        public ListFilterATCPWrap(ITC_ListLikeFilter _cur_src, IEntityConvertor<T> _converter, T _default_val)
            : this(_cur_src, _converter, null, _default_val)
        {
        }
        #endregion

        #region property CurrentValue, IListFilter Members

        /// <summary>
        /// Nothing is cached. When the source reports its default, this returns m_default_val;
        /// otherwise it converts the source's Current through the converter.
        /// </summary>
        private T CurrentValueInner
        {
            get
            {
                if (m_cur_src.CurrentIsDefault)
                {
                    return m_default_val;
                }
                return _create_obj(m_cur_src.Current);
            }
        }

        public virtual T CurrentValue
        {
            get { return CurrentValueInner; }
            // A null or default value always resets the source to its default and raises
            // CurrentChanged, even if it was already the default. Any other value is written, and
            // the event raised, only when it differs by Equals from the current value. For
            // example, on the int filter, setting 5 twice raises the event once.
            set
            {
                var new_val = value;
                var cur_val = CurrentValueInner;
                if (ReferenceEquals( new_val, null) || new_val.Equals(m_default_val))
                {
                    m_cur_src.SetCurrentAsDefault();
                    fire_change();
                }
                else
                {
                    if (new_val.Equals(cur_val)) return;
                    m_cur_src.Current = new_val;
                    fire_change();
                }
            }
        }

        private void fire_change()
        {
            if (!ReferenceEquals(CurrentChanged,null)) CurrentChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// True exactly when the source reports its default, which the subclasses use as their
        /// "all" value.
        /// </summary>
        public bool CurrentIsAll
        {
            get { return m_cur_src.CurrentIsDefault; }
        }

        /// <summary>
        /// A new array is built on each call, so later changes to the list do not alter it.
        /// </summary>
        public T[] Values
        {
            get { return Items.ToArray(); }
        }

        public event EventHandler CurrentChanged;
        #endregion

        #region load && sync. methods
        /// <summary>
        /// IndexOf matches by Equals, so a freshly converted entity finds its stored twin only if
        /// the type compares by value.
        /// </summary>
        private int index_of_entity(T _entity)
        {
            return Items.IndexOf(_entity);
        }

        private void _remove_impl(T _obj)
        {
            int cur_pos = index_of_entity(_obj);
            if (cur_pos >= 0) RemoveItem(cur_pos);
        }

        /// <summary>
        /// A modified entity is moved only when the sort comparison says its old and new versions
        /// differ. Without a sort order, it is never moved.
        /// </summary>
        private bool need_change_position(T _old, T _new)
        {
            //If not interested in lists order, return
            if (ReferenceEquals(null, m_sort_order)) return false;
            return 0 != m_sort_order(_old, _new);
        }

        /// <summary>
        /// Without a sort order, new items go at Count. Otherwise Algorithms.BinarySearch picks the
        /// index, using the same comparison.
        /// </summary>
        private int place_for_insert(T _entity)
        {
            if (ReferenceEquals(null, m_sort_order)) return Count;
            return Algorithms.BinarySearch(Items, _entity, m_sort_order);
        }

        /// <summary>
        /// The item is found by Equals; one that is not in the list yet is added.
        /// </summary>
        private void _change_impl(T _obj)
        {
            int cur_pos = index_of_entity(_obj);
            if (cur_pos < 0)
            {
                _add_impl(_obj);
                return;
            }
            //If changes cause position change perform complex action
            if (need_change_position(Items[cur_pos], _obj))
            {
                // The stale entry is removed first, so it cannot affect the insertion point
                // computed for the new version.
                RemoveItem(cur_pos);
                InsertItem(place_for_insert(_obj), _obj);
            }
                //otherwise perform simple update.
            else
            {
                // SetItem replaces the entry in place and raises a single item-changed
                // notification.
                SetItem(cur_pos, _obj);
            }
        }

        private void _add_impl(T _obj)
        {
            InsertItem(place_for_insert(_obj), _obj);
        }

        private T _create_obj(object _item)
        {
            return m_converter.ToEntity(_item);
        }

        /// <summary>
        /// Adds items without clearing the list first. A null All loads nothing, and every
        /// converter in this file returns null.
        /// </summary>
        public void Load()
        {
            var values = m_converter.All;
            if (ReferenceEquals(null, values)) return;
            foreach (var value in values)
            {
                _add_impl(_create_obj(value));
            }
        }

        /// <summary>
        /// FinishChanging sits in the finally block, so it fires even when a StartChanging handler
        /// throws. Errors inside the switch, including those from the reload event handlers, are
        /// traced and swallowed. Unlisted kinds change nothing but are still bracketed.
        /// </summary>
        private void _source_OnItemChanged(ETM_ChangeTypeOfEvent kind_of_changes, object[] _items)
        {
            try
            {
                if (!ReferenceEquals(null, StartChanging)) StartChanging(this, EventArgs.Empty);
                try
                {
                    switch (kind_of_changes)
                    {
                        case ETM_ChangeTypeOfEvent.CH_DONE:
                            // Clears everything, including any sentinel that a subclass inserted
                            // at index 0.
                            ClearItems();
                            break;
                        case ETM_ChangeTypeOfEvent.CH_INSERTED:
                            foreach (object item in _items)
                            {
                                _add_impl(_create_obj(item));
                            }
                            break;
                        case ETM_ChangeTypeOfEvent.CH_MODIFIED:
                            foreach (object item in _items)
                            {
                                // Each item is converted before matching, so converted entities
                                // must be equal by Equals to the stored ones.
                                _change_impl(_create_obj(item));
                            }
                            break;
                        case ETM_ChangeTypeOfEvent.CH_REMOVED:
                            foreach (object item in _items)
                            {
                                _remove_impl(_create_obj(item));
                            }
                            break;
                        case ETM_ChangeTypeOfEvent.CH_RELOAD_FINISHED:
                            if (!ReferenceEquals(null, ReloadFinished)) ReloadFinished(this, EventArgs.Empty);
                            break;
                        case ETM_ChangeTypeOfEvent.CH_RELOAD_STARTED:
                            if (!ReferenceEquals(null, ReloadStarted)) ReloadStarted(this, EventArgs.Empty);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                }
            }
            finally
            {
                if (!ReferenceEquals(null, FinishChanging)) FinishChanging(this, EventArgs.Empty);
            }
        }
        #endregion

        #region IBaseFilterNotify Members
        public event EventHandler StartChanging;
        public event EventHandler FinishChanging;
        public event EventHandler ReloadStarted;
        public event EventHandler ReloadFinished;

        #endregion

        #region IBaseFilter Members
        public bool ResetEmptyFilter2Default
        {
            set { m_cur_src.ResetEmptyFilter2Default(value); }
        }
        #endregion

        #region members
        private readonly ITC_ListLikeFilter m_cur_src;
        private readonly IEntityConvertor<T> m_converter;
        private readonly Comparison<T> m_sort_order;
        private readonly T m_default_val;
        private volatile bool disposed;
        #endregion
    }

    #region trade center enums <-> int converters
    static class enum_utils
    {
        #region Member Functions

        /// <summary>
        /// An IntPtr is narrowed with ToInt32, which throws OverflowException if a 64-bit value
        /// does not fit. Anything else is unboxed, which throws unless it is a boxed int.
        /// </summary>
        public static int object2enum(this object _item)
        {
            // underlying values of enums may come as native ints, so convert them correctly
            int result;
            if (_item is IntPtr)
            {
                result = ((IntPtr)_item).ToInt32();
            }
            else
            {
                result = (int)_item;
            }
            return result;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Order-state filter with OS_ALL as default and no ordering; its converter reports no initial
    /// items.
    /// </summary>
    internal sealed class ListFilterATCPWrapOrderStates :
        ListFilterATCPWrap<ETM_FilterOrdersStates>
    {
        #region construction & destruction
        public ListFilterATCPWrapOrderStates(ITC_ListLikeFilter _cur_src)
            : base(_cur_src, new Converter(), ETM_FilterOrdersStates.OS_ALL)
        {
        }

        #region converter class
        sealed class Converter : IEntityConvertor<ETM_FilterOrdersStates>
        {
            ETM_FilterOrdersStates IEntityConvertor<ETM_FilterOrdersStates>.ToEntity(object _item)
            {
                return (ETM_FilterOrdersStates)_item.object2enum();
            }

            object[] IEntityConvertor<ETM_FilterOrdersStates>.All
            {
                get { return null; }
            }
        }
        #endregion
        #endregion
    }

    internal sealed class ListFilterATCPWrapMessageCat :
        ListFilterATCPWrap<ETM_MessageCategory>
    {
        #region construction & destruction
        public ListFilterATCPWrapMessageCat(ITC_ListLikeFilter _cur_src)
            : base(_cur_src, new Converter(), ETM_MessageCategory.ALL)
        {
        }

        #region converter class
        sealed class Converter : IEntityConvertor<ETM_MessageCategory>
        {
            ETM_MessageCategory IEntityConvertor<ETM_MessageCategory>.ToEntity(object _item)
            {
                return (ETM_MessageCategory)_item.object2enum();
            }

            object[] IEntityConvertor<ETM_MessageCategory>.All
            {
                get { return null; }
            }
        }
        #endregion
        #endregion
    }

    internal sealed class ListFilterATCPWrapString : ListFilterATCPWrap<string>
    {
        #region construction & destruction
        public ListFilterATCPWrapString(ITC_ListLikeFilter _cur_src)
            : base(_cur_src, new Converter(),
            (x, y) =>
                {
                    // Entries recognized as the all value sort ahead of every other entry. With x
                    // all and y not, false.CompareTo(true) gives -1, so x comes first. Other
                    // strings compare by current culture.
                    var xAll = Binding.StringResources.IsAllValue(x);
                    var yAll = Binding.StringResources.IsAllValue(y);
                    if (xAll != yAll) return yAll.CompareTo(xAll);

                    return String.Compare(x, y, StringComparison.CurrentCulture);
                },
            String.Empty
            )
        {
            // Inserting through Items, the inner list, raises no ListChanged event and skips the
            // comparison. The entry stays first anyway, because the comparison ranks it lowest.
            Items.Insert(0, Binding.StringResources.AllValue);
        }
        #endregion

        #region property CurrentValue 'hides' base's one
        /// <summary>
        /// The base stores String.Empty as its default. So the getter maps empty or null to
        /// AllValue, and the setter maps AllValue to null, which the base treats as a reset.
        /// </summary>
        public override string CurrentValue
        {
            get
            {
                var result = base.CurrentValue;
                if (!String.IsNullOrEmpty(result)) return result;

                return Binding.StringResources.AllValue;
            }
            set
            {
                base.CurrentValue = (Binding.StringResources.IsAllValue(value))
                    ? null : value;
            }
        }
        #endregion

        #region converter class
        sealed class Converter : IEntityConvertor<string>
        {
            #region IEntityConvertor<string> Members
            string IEntityConvertor<string>.ToEntity(object _item)
            {
                // Throws NullReferenceException on a null item.
                return _item.ToString();
            }

            object[] IEntityConvertor<string>.All
            {
                get { return null; }
            }
            #endregion
        }
        #endregion
    }

    internal sealed class ListFilterATCPWrapInt : ListFilterATCPWrap<int>
    {
        #region construction & destruction
        /// <summary>
        /// -1 serves as the default and as the sentinel inserted at index 0. Other values sort in
        /// ascending numeric order.
        /// </summary>
        public ListFilterATCPWrapInt(ITC_ListLikeFilter _cur_src)
            : base(_cur_src, new Converter(), (x, y) => x.CompareTo(y), -1)
        {
            Items.Insert(0, -1);
        }
        #endregion

        #region converter class
        sealed class Converter : IEntityConvertor<int>
        {
            int IEntityConvertor<int>.ToEntity(object _item)
            {
                return _item.object2enum();
            }

            object[] IEntityConvertor<int>.All
            {
                get { return null; }
            }
        } // class
        #endregion
    }

    /// <summary>
    /// ToEntity converts one raw source item. All supplies the raw items for Load, or null for
    /// none.
    /// </summary>
    internal interface IEntityConvertor<T>
    {
        T ToEntity(object _item);

        object[] All { get; }
    }

    internal interface IFilterApplier
    {
        void Apply(bool sync);
    }
} // namespace
