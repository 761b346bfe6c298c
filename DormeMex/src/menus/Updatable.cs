/*
 * Binds toolbar and menu items to entries in the shared command table by id. Each binding hooks
 * the item's Click to run its command and copies the command's Enabled state onto the item. That
 * copy is redone on every Refreshed event of the table and, for menus, whenever a top-level menu
 * drops down. The toolbar variant adds per-mode visibility and passes split buttons' drop-downs to
 * the menu holder for the recent portfolios. Dispose removes the handlers these classes added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using DormeMex.commands;
using PMAdapterInterface;
using PMAdapterInterface.environment;

namespace DormeMex.menus
{
    /// <summary>
    /// Menu items bound to commands: a click does the command, and each item is enabled as its
    /// command is, updated when the commands refresh and when its menu opens.
    /// </summary>
    public class MenuUpdatable : IDisposable
    {
        protected readonly IEnvironment m_environment;
        protected readonly Commands m_commands;
        /// <summary>
        /// Item and command pairs in registration order; it is a list, so the same item can appear
        /// more than once.
        /// </summary>
        protected readonly List<KeyValuePair<ToolStripItem, UICommandID>> m_items = new List<KeyValuePair<ToolStripItem, UICommandID>>();
        readonly MenuStrip m_menu;

        public MenuUpdatable(IEnvironment environment, Commands commands, MenuStrip menu)
        {
            m_environment = environment;
            m_commands = commands;
            m_menu = menu;
            m_commands.Refreshed += _refreshed;
            // Only top-level items are hooked, and opening any one of them re-evaluates every
            // registered item, not just its own.
            if (menu != null)
                foreach (ToolStripItem top in menu.Items)
                    if (top is ToolStripMenuItem)
                        ((ToolStripMenuItem)top).DropDownOpening += _refreshed;
        }

        public void RegisterItem(ToolStripItem item, UICommandID id)
        {
            m_items.Add(new KeyValuePair<ToolStripItem, UICommandID>(item, id));
            item.Click += _item_click;
            // The command must already be in the table, since its Enabled state is read at once.
            item.Enabled = m_commands.GetCommand(id).Enabled;
        }

        /// <summary>An item whose enabled state is worked out only when its menu opens.</summary>
        public void RegisterItemUpdateOnShow(ToolStripItem item, UICommandID id)
        {
            RegisterItem(item, id);
        }

        /// <summary>An item whose command acts only where it applies (the symbol grid).</summary>
        public void RegisterConditionalCommandItem(ToolStripItem item, UICommandID id)
        {
            RegisterItem(item, id);
        }

        void _item_click(object sender, EventArgs e)
        {
            // Every pair whose item is the sender runs its command, so an item registered under
            // two ids runs both.
            foreach (var pair in m_items)
                if (pair.Key == sender)
                    m_commands.GetCommand(pair.Value).Do();
        }

        void _refreshed(object sender, EventArgs e)
        {
            Update();
        }

        public virtual void Update()
        {
            foreach (var pair in m_items)
                pair.Key.Enabled = m_commands.GetCommand(pair.Value).Enabled;
        }

        public virtual void Dispose()
        {
            m_commands.Refreshed -= _refreshed;
            if (m_menu != null)
                foreach (ToolStripItem top in m_menu.Items)
                    if (top is ToolStripMenuItem)
                        ((ToolStripMenuItem)top).DropDownOpening -= _refreshed;
            foreach (var pair in m_items)
                pair.Key.Click -= _item_click;
        }
    }

    /// <summary>
    /// Toolbar buttons bound to commands; a button registered for a mode shows only in that mode.
    /// The load button's drop-down lists the recent portfolios.
    /// </summary>
    public class ToolBarUpdatable : MenuUpdatable
    {
        /// <summary>
        /// Holds only the items registered with a mode; only these items change visibility.
        /// </summary>
        readonly Dictionary<ToolStripItem, Mode> m_modes = new Dictionary<ToolStripItem, Mode>();
        readonly IMenuHolder m_holder;

        /// <summary>
        /// Passes no menu strip, so the base hooks no drop-downs; refreshes still come from the
        /// command table.
        /// </summary>
        public ToolBarUpdatable(IEnvironment environment, Commands commands, IMenuHolder holder)
            : base(environment, commands, null)
        {
            m_holder = holder;
        }

        /// <summary>
        /// Hides the base method rather than overriding it, so a call through a MenuUpdatable
        /// reference skips the split-button hook.
        /// </summary>
        public new void RegisterItem(ToolStripItem item, UICommandID id)
        {
            base.RegisterItem(item, id);
            var split = item as ToolStripSplitButton;
            if (split != null)
                split.DropDownOpening += _recent_opening;
        }

        public void RegisterItem(ToolStripItem item, UICommandID id, Mode mode)
        {
            RegisterItem(item, id);
            m_modes[item] = mode;
        }

        public void SetMode(Mode mode)
        {
            // An item is visible only in the mode it was registered for; two buttons for one
            // command can each show in their own mode.
            foreach (var pair in m_modes)
                pair.Key.Visible = pair.Value == mode;
        }

        public override void Update()
        {
            base.Update();
            // Visibility is reapplied on every refresh, so a mode switch shows as soon as the
            // commands refresh.
            SetMode(m_environment.CurrentMode);
        }

        void _recent_opening(object sender, EventArgs e)
        {
            // The holder is given the split button's drop-down items to fill each time the
            // drop-down opens.
            m_holder.processRecentMenu(((ToolStripSplitButton)sender).DropDownItems);
        }

        public override void Dispose()
        {
            base.Dispose();
            // The split-button handlers are removed after the base removes the click handlers;
            // m_items still holds every pair at this point.
            foreach (var pair in m_items)
            {
                var split = pair.Key as ToolStripSplitButton;
                if (split != null)
                    split.DropDownOpening -= _recent_opening;
            }
        }
    }
}
