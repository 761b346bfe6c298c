/*
 * Shows the portfolio in two controls and binds the symbol grid's commands. GridView and TreeView
 * each rebuild their control from the portfolio manager's strategies whenever the
 * workspace-changed event fires, and both stop listening on Dispose. The grid view adds its copy,
 * paste, selection and navigation commands to the main controller's table, acting on the rows of
 * the current row's strategy. The tree view keeps which strategy nodes are expanded across
 * rebuilds and saves them as lines of UTF-8 text for the workspace file. PortfolioTree can keep a
 * double-click from expanding or collapsing a node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DormeMex.commands;
using PMAdapterInterface;
using PMAdapterInterface.environment;

namespace DormeMex.views
{
    /// <summary>A tree view where a double-click may leave a node's expansion as it is.</summary>
    public class PortfolioTree : System.Windows.Forms.TreeView
    {
        bool m_double_click;

        public PortfolioTree()
        {
            ToggleIsExpandedOnDblClick = true;
        }

        public bool ToggleIsExpandedOnDblClick { get; set; }

        /// <summary>
        /// The mark lasts while the double-click message is handled: Mono's tree toggles the node
        /// before it reports the mouse press, and expansions done later by code are not held back.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Only the left-button double-click message is marked; every other message passes
            // straight through.
            const int WM_LBUTTONDBLCLK = 0x203;
            if (m.Msg != WM_LBUTTONDBLCLK)
            {
                base.WndProc(ref m);
                return;
            }
            m_double_click = true;
            // The finally clears the mark even if handling the message throws, so a stale flag
            // never cancels later expansions.
            try
            {
                base.WndProc(ref m);
            }
            finally
            {
                m_double_click = false;
            }
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            // Cancelled only inside a double-click and only when toggling is switched off; the
            // default of true lets every expansion through.
            e.Cancel = m_double_click && !ToggleIsExpandedOnDblClick;
            base.OnBeforeExpand(e);
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            e.Cancel = m_double_click && !ToggleIsExpandedOnDblClick;
            base.OnBeforeCollapse(e);
        }
    }

    /// <summary>
    /// Shows the portfolio's strategy symbols in the symbol grid, one row per symbol, and does the
    /// grid's commands: copy, paste, select a strategy's symbols, go to its first or last row.
    /// </summary>
    public class GridView : IDisposable
    {
        readonly MainForm m_form;
        readonly IPortfolioManager m_manager;
        readonly DataGridView m_grid;
        readonly EventGenerator m_changes;

        public GridView(MainForm form, IPortfolioManager manager, DataGridView grid)
        {
            m_form = form;
            m_manager = manager;
            m_grid = grid;
            m_grid.Columns.Add("Strategy", "Strategy");
            m_grid.Columns.Add("Symbol", "Symbol");
            // These commands go into the main controller's table alongside its own, so menus bound
            // to that table can run them.
            var commands = form.MainController.Commands;
            Func<bool> backTesting = () => form.Environment.CurrentMode == Mode.DEFAULT;
            commands.Add(UICommandID.CopyGridSymbolsToClipboard, backTesting, Copy);
            commands.Add(UICommandID.PasteGridSymbolsFromClipboard, backTesting, Paste);
            // The hotkey versions act only while the grid has focus; their Enabled test depends on
            // the mode alone.
            commands.Add(UICommandID.CopyByHotkey, backTesting, () => { if (m_grid.Focused) Copy(); });
            commands.Add(UICommandID.PasteByHotkey, backTesting, () => { if (m_grid.Focused) Paste(); });
            // With a current row, StrategyRows contains at least that row, so First and Last below
            // always have an element.
            commands.Add(UICommandID.GridSelectAllStrategySymbols, () => m_grid.CurrentRow != null, SelectStrategySymbols);
            commands.Add(UICommandID.GoToFirstStrategyRow, () => m_grid.CurrentRow != null, () => GoTo(StrategyRows().First()));
            commands.Add(UICommandID.GoToEndStrategyRow, () => m_grid.CurrentRow != null, () => GoTo(StrategyRows().Last()));
            m_changes = form.Environment.EventsGenerators.GetGenerator(EventsID.WspChangedEvID);
            m_changes.Generated += Fill;
            // Fills once now, then again on every workspace change.
            Fill(null);
        }

        void Fill(object data)
        {
            // Clearing drops the selection and the current row. Rows are then added grouped by
            // strategy, in the manager's order.
            m_grid.Rows.Clear();
            foreach (var strategy in m_manager.Strategies)
                foreach (string symbol in strategy.Symbols)
                    m_grid.Rows.Add(strategy.Name, symbol);
            TuneSizes();
        }

        string CurrentStrategy
        {
            get { return m_grid.CurrentRow == null ? null : (string)m_grid.CurrentRow.Cells[0].Value; }
        }

        IEnumerable<DataGridViewRow> StrategyRows()
        {
            string strategy = CurrentStrategy;
            // Matches by strategy name in the first column across the whole grid, so two
            // strategies with the same name share rows.
            return m_grid.Rows.Cast<DataGridViewRow>().Where(r => (string)r.Cells[0].Value == strategy);
        }

        void GoTo(DataGridViewRow row)
        {
            m_grid.CurrentCell = row.Cells[1];
        }

        void SelectStrategySymbols()
        {
            // The query is lazy; ToArray fixes the set of rows before the selection is cleared and
            // rebuilt.
            var rows = StrategyRows().ToArray();
            m_grid.ClearSelection();
            foreach (var row in rows)
                row.Selected = true;
        }

        /// <summary>The selected symbols, one a line.</summary>
        void Copy()
        {
            // Takes whole selected rows plus the rows of any selected cells, drops duplicates and
            // orders by row index. For example, a cell in row 3 and all of row 1 copy the symbols
            // of rows 1 and 3, in that order.
            var symbols = m_grid.SelectedRows.Cast<DataGridViewRow>().Concat(m_grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow))
                .Distinct().OrderBy(r => r.Index).Select(r => (string)r.Cells[1].Value).ToArray();
            // An empty selection leaves the clipboard as it was.
            if (symbols.Length > 0)
                Clipboard.SetText(string.Join(System.Environment.NewLine, symbols));
        }

        /// <summary>Adds the clipboard's symbols to the current row's strategy, or the last strategy.</summary>
        void Paste()
        {
            // With no current row the name is null, so no strategy matches and the last strategy
            // is used; with no strategies at all, Paste does nothing.
            var strategy = m_manager.Strategies.FirstOrDefault(s => s.Name == CurrentStrategy) ?? m_manager.Strategies.LastOrDefault();
            string text = Clipboard.GetText();
            if (strategy == null || string.IsNullOrEmpty(text))
                return;
            // Splits on blanks, tabs, commas, semicolons and line breaks, and skips symbols
            // already in the strategy or repeated. For example, "AAA, BBB\nAAA" pasted into a
            // strategy that has BBB adds one AAA.
            var symbols = text.Split(new[] { ' ', '\t', ',', ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(symbol => !strategy.Symbols.Contains(symbol)).Distinct().ToArray();
            if (symbols.Length == 0)
                return;
            strategy.Symbols.AddRange(symbols);
            // Reached only when at least one symbol was added.
            m_form.WspChanged();
        }

        /// <summary>Fits the columns to their contents.</summary>
        public void TuneSizes()
        {
            m_grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        /// <summary>The width of all the columns.</summary>
        public int GetGridWidth()
        {
            // Sums the widths of the visible columns only.
            return m_grid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
        }

        public void Dispose()
        {
            m_changes.Generated -= Fill;
        }
    }

    /// <summary>
    /// Shows the portfolio's strategies and their symbols in the strategy tree; the workspace keeps
    /// which nodes are expanded.
    /// </summary>
    public class TreeView : IDisposable
    {
        readonly PortfolioTree m_tree;
        readonly IPortfolioManager m_manager;
        readonly EventGenerator m_changes;

        public TreeView(MainForm form, IPortfolioManager manager, PortfolioTree tree)
        {
            m_tree = tree;
            m_manager = manager;
            m_changes = form.Environment.EventsGenerators.GetGenerator(EventsID.WspChangedEvID);
            m_changes.Generated += Fill;
            Fill(null);
            // Restores the expansion saved in the workspace after the first fill, so form.Wsp must
            // be set before this view is built.
            if (form.Wsp.TreeData != null)
                Expand(System.Text.Encoding.UTF8.GetString(form.Wsp.TreeData).Split(new[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        void Fill(object data)
        {
            // Captured before clearing, so the rebuilt nodes can be expanded the same way.
            var expanded = Expanded();
            m_tree.Nodes.Clear();
            foreach (var strategy in m_manager.Strategies)
            {
                var node = m_tree.Nodes.Add(strategy.Name);
                foreach (string symbol in strategy.Symbols)
                    node.Nodes.Add(symbol);
            }
            Expand(expanded);
        }

        string[] Expanded()
        {
            // Only top-level nodes are checked, so the saved state covers strategies; a top-level
            // FullPath is just the strategy name.
            return m_tree.Nodes.Cast<TreeNode>().Where(n => n.IsExpanded).Select(n => n.FullPath).ToArray();
        }

        void Expand(string[] paths)
        {
            // A saved path that no longer names a strategy is ignored.
            foreach (TreeNode node in m_tree.Nodes)
                if (paths.Contains(node.FullPath))
                    node.Expand();
        }

        /// <summary>The paths of the expanded nodes, one a line.</summary>
        public byte[] Serialize()
        {
            return System.Text.Encoding.UTF8.GetBytes(string.Join(System.Environment.NewLine, Expanded()));
        }

        public void Dispose()
        {
            m_changes.Generated -= Fill;
        }
    }
}
