using System;
using System.IO;
using System.Windows.Forms;
using PMAdapterInterface;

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

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_double_click = e.Clicks > 1;
            base.OnMouseDown(e);
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            e.Cancel = m_double_click && !ToggleIsExpandedOnDblClick;
            base.OnBeforeExpand(e);
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            e.Cancel = m_double_click && !ToggleIsExpandedOnDblClick;
            base.OnBeforeCollapse(e);
        }
    }

    /// <summary>Shows the portfolio's strategy symbols in the symbol grid.</summary>
    public class GridView : IDisposable
    {
        readonly DataGridView m_grid;

        public GridView(MainForm form, IPortfolioManager manager, DataGridView grid)
        {
            m_grid = grid;
        }

        /// <summary>Fits the columns to their contents.</summary>
        public void TuneSizes()
        {
            m_grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        /// <summary>The width of all the columns.</summary>
        public int GetGridWidth()
        {
            return m_grid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Shows the portfolio's strategies and their symbols in the strategy tree.</summary>
    public class TreeView : IDisposable
    {
        readonly PortfolioTree m_tree;

        public TreeView(MainForm form, IPortfolioManager manager, PortfolioTree tree)
        {
            m_tree = tree;
        }

        /// <summary>The tree's expanded nodes, by path, one a line.</summary>
        public byte[] Serialize()
        {
            using (var writer = new StringWriter())
            {
                Write(m_tree.Nodes, writer);
                return System.Text.Encoding.UTF8.GetBytes(writer.ToString());
            }
        }

        static void Write(TreeNodeCollection nodes, TextWriter writer)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.IsExpanded)
                    writer.WriteLine(node.FullPath);
                Write(node.Nodes, writer);
            }
        }

        public void Dispose()
        {
        }
    }
}
