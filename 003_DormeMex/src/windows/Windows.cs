using System;
using System.Windows.Forms;
using PMAdapterInterface;
using PortfolioCommon;
using WeifenLuo.WinFormsUI.Docking;

namespace DormeMex.windows
{
    /// <summary>A window of the main form's docking panel; closing it only hides it.</summary>
    public class PortfolioWindow : DockContent
    {
        protected readonly MainForm m_form;

        public PortfolioWindow(MainForm form, string text)
        {
            m_form = form;
            Text = text;
            HideOnClose = true;
        }
    }

    /// <summary>The portfolio's strategies and their symbols.</summary>
    public class TreeWindow : PortfolioWindow
    {
        public TreeWindow(MainForm form) : base(form, "Strategy tree")
        {
            Tree = new views.PortfolioTree { Dock = DockStyle.Fill };
            Controls.Add(Tree);
        }

        public views.PortfolioTree Tree { get; private set; }
    }

    /// <summary>The symbol list: one row per strategy symbol.</summary>
    public class GridWindow : PortfolioWindow
    {
        public GridWindow(MainForm form) : base(form, "Symbol list")
        {
            Grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, ReadOnly = true };
            Controls.Add(Grid);
        }

        public DataGridView Grid { get; private set; }
    }

    /// <summary>The progress of a real-time back-test or auto-trading run.</summary>
    public class RTProgressWindow : PortfolioWindow
    {
        readonly Label m_state = new Label { Dock = DockStyle.Fill };

        public RTProgressWindow(MainForm form) : base(form, "RT progress")
        {
            Controls.Add(m_state);
        }

        public void StartRT(Mode mode, IPortfolioManager manager)
        {
            Text = mode == Mode.AT ? "AT progress" : "RT progress";
            m_state.Text = (mode == Mode.AT ? "Auto-trading" : "Real-time back-testing") + " runs.";
        }

        public void StopRT()
        {
            m_state.Text = string.Empty;
        }
    }

    /// <summary>Hosts the portfolio graph beside the symbol list.</summary>
    public class GraphWnd : PortfolioWindow
    {
        public GraphWnd(MainForm form) : base(form, "Portfolio graph") { }
    }

    /// <summary>The portfolio graph of a run.</summary>
    public class RTGraphForm : PortfolioWindow
    {
        public RTGraphForm(MainForm form) : base(form, "Graph") { }

        public void StartRT(IPortfolioManager manager, PerformanceLines lines, string valueSign) { }
        public void StopRT() { }
        public void OnLinesChanged(PerformanceLines lines) { }
    }

    /// <summary>The line styles of the portfolio graph.</summary>
    public class RTGraphPropertiesWindow : PortfolioWindow
    {
        public RTGraphPropertiesWindow(MainForm form) : base(form, "Graph settings")
        {
            Lines = new PerformanceLines();
        }

        public PerformanceLines Lines { get; private set; }

        public void SetLineStyles(PerformanceLines lines)
        {
            Lines = lines ?? new PerformanceLines();
        }

        public void ExpandAllItems() { }
    }

    /// <summary>The orders, positions and trades of an auto-trading run.</summary>
    public class ATOPT : PortfolioWindow
    {
        public ATOPT(MainForm form) : base(form, "ATOPT") { }

        public byte[] LayoutPersistData { get; set; }
        public byte[] WspPersistData { get; set; }
    }

    /// <summary>The details of a strategy during a run.</summary>
    public class StrategyDetails : PortfolioWindow
    {
        public StrategyDetails(MainForm form) : base(form, "Strategy details") { }

        public byte[] LayoutPersistData { get; set; }
        public byte[] WspPersistData { get; set; }
    }
}

namespace DormeMex.windows.DataSourceSettings
{
    /// <summary>The portfolio's data range.</summary>
    public class DataRangeWindow : PortfolioWindow
    {
        public DataRangeWindow(MainForm form) : base(form, "Data range") { }
    }
}

namespace DormeMex.windows.PortfolioSettings
{
    /// <summary>The portfolio's properties.</summary>
    public class PortfolioSettingsWindow : PortfolioWindow
    {
        public PortfolioSettingsWindow(MainForm form) : base(form, "Portfolio settings") { }
    }
}
