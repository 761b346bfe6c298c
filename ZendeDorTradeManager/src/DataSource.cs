/*
 * Mirrors a collection of items as entities of type T keyed by an ID, turning raw objects into
 * entities through m_creator and raising events as the contents change. Change notifications enter
 * at _source_OnItemChanged, which wraps each batch in a StartChanging/FinishChanging pair and
 * dispatches by change kind: clear, add-or-update, remove, or pass a reload marker through. Load
 * seeds the dictionary from the convertor's full list through the same add-or-update path. get_id
 * is virtual, so a subclass chooses which identifier keys the dictionary.
 */
using System;
using System.Collections.Generic;
using ATCenterProxy.interop;
using ZendeDor.TradeManager;
using System.Linq;
using System.Diagnostics;

namespace ZendeDor.TradeManager {

    partial class DataSource<T> : IDataSource<T> where T : IDentifiable {
        /// <summary>
        /// Keyed by get_id of each entity, so an item arriving with an existing ID replaces the
        /// stored one.
        /// </summary>
        readonly Dictionary<string, T> m_items = new Dictionary<string, T>();
        readonly ITC_ItemsChanged_Event m_source;
        readonly IEntityConvertor<T> m_creator;

        /// <summary>
        /// Derived Dispose overrides check this flag and return early when it is set.
        /// </summary>
        protected volatile bool disposed = false;

        public event EventHandler StartChanging;
        public event EventHandler FinishChanging;
        public event EventHandler ReloadStarted;
        public event EventHandler ReloadFinished;
        public event EventHandler DeletedAll;

        public event TItemsChanged<T> Added;
        public event TItemsChanged<T> Changed;
        public event TItemsChanged<T> Deleted;

        public T[] Items {
            // Returns a fresh array copy, so later changes to the dictionary do not alter an array
            // already handed out.
            get { return m_items.Values.ToArray(); }
        }

        void _source_OnItemChanged(ETM_ChangeTypeOfEvent kind_of_changes, object[] _items) {
            
            // The outer finally raises FinishChanging even if a StartChanging handler throws; the
            // inner catch traces failures from conversion or event handlers instead of letting
            // them reach the caller.
            try {
                _fire_start_change();
                try {
                    switch (kind_of_changes) {
                        // Clears everything at once and raises only DeletedAll, not Deleted for
                        // each item.
                        case ETM_ChangeTypeOfEvent.ETMLStatus_All:
                            m_items.Clear();
                            if (!ReferenceEquals(null, DeletedAll)) {
                                DeletedAll(this, EventArgs.Empty);
                            }
                            break;
                        case ETM_ChangeTypeOfEvent.ETMLStatus_New:
                        // NotActual items take the same upsert path as New ones.
                        case ETM_ChangeTypeOfEvent.ETMLStatus_NotActual:
                            _add_change_impl(_items);
                            break;
                        case ETM_ChangeTypeOfEvent.ETMLStatus_Delete:
                            _remove_impl(_items);
                            break;
                        case ETM_ChangeTypeOfEvent.ETMLStatus_ReloadFinished:
                            if (!ReferenceEquals(null, ReloadFinished)) {
                                ReloadFinished(this, EventArgs.Empty);
                            }
                            break;
                        case ETM_ChangeTypeOfEvent.ETMLStatus_ReloadStarted:
                            if (!ReferenceEquals(null, ReloadStarted)) {
                                ReloadStarted(this, EventArgs.Empty);
                            }
                            break;
                        // Undefined and unknown kinds change nothing but still produce the
                        // Start/Finish pair.
                        case ETM_ChangeTypeOfEvent.ETMLStatus_Undefined:
                            break;
                        default:
                            break;
                    }
                } catch (Exception e) {
                    Trace.TraceError(e.ToString());
                }
            }
            finally {
                _fire_finish_change();
            }
        }

        void _fire_finish_change() {
            if (!ReferenceEquals(null, FinishChanging)) {
                FinishChanging(this, EventArgs.Empty);
            }
        }

        void _fire_start_change() {
            if (!ReferenceEquals(null, StartChanging)) {
                StartChanging(this, EventArgs.Empty);
            }
        }
        void _fire_event(TItemsChanged<T> _event, T[] _items) {
            if (!ReferenceEquals(null, _event)) {
                _event(_items);
            }
        }
        /// <summary>
        /// Each raw item is converted only to obtain its ID; IDs not in the dictionary are skipped
        /// silently, yet Deleted still receives every converted entity, even for an empty batch.
        /// </summary>
        void _remove_impl(object[] _items) {
            T[] result = new T[_items.Length];
            for (int i = 0; i < _items.Length; i++) {
                T v;
                result[i] = v = _create_obj(_items[i]);
                m_items.Remove(get_id(v));
            }
            _fire_event(Deleted, result);
        }
        protected virtual string get_id(T _obj) {
            return _obj.ID;
        }
        /// <summary>
        /// Compares with InvariantCulture rather than ordinal rules, using whatever ID get_id
        /// selects.
        /// </summary>
        public int CompareToByID(T _left, T _right) {
            return String.Compare(get_id(_left), get_id(_right), StringComparison.InvariantCulture);
        }
        /// <summary>
        /// An item counts as new or changed by whether its ID was present before it was stored; a
        /// batch [A, A] with A absent yields Added [A] and Changed [A], and the second A is kept.
        /// Added fires before Changed, each only when non-empty.
        /// </summary>
        void _add_change_impl(object[] _items) {
            var new_items = new List<T>(_items.Length);
            var changed_items = new List<T>(_items.Length);

            foreach (var _item in from item in _items select _create_obj(item)) {
                if (m_items.ContainsKey(get_id(_item))) {
                    changed_items.Add(_item);
                } else {
                    new_items.Add(_item);
                }
                m_items[get_id(_item)] = _item;
            }
            if (0 < new_items.Count) {
                _fire_event(Added, new_items.ToArray());
            }
            if (0 < changed_items.Count) {
                _fire_event(Changed, changed_items.ToArray());
            }
        }
        T _create_obj(object _item) {
            return m_creator.ToEntity(_item);
        }

        /// <summary>
        /// Runs outside _source_OnItemChanged, so no StartChanging/FinishChanging is raised and
        /// exceptions reach the caller.
        /// </summary>
        public void Load() {
            _add_change_impl(m_creator.All);
        }
    }
}
