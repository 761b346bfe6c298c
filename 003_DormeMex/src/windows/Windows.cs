using System;
using System.Linq;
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
        public ATOPT(MainForm form) : base(form, "ATOPT")
        {
            WspPersistData = form.Wsp.ATOPTData;
        }

        public byte[] LayoutPersistData { get; set; }
        public byte[] WspPersistData { get; set; }
    }

    /// <summary>The details of a strategy during a run.</summary>
    public class StrategyDetails : PortfolioWindow
    {
        public StrategyDetails(MainForm form) : base(form, "Strategy details")
        {
            WspPersistData = form.Wsp.StrategyDetailsData;
        }

        public byte[] LayoutPersistData { get; set; }
        public byte[] WspPersistData { get; set; }
    }
}

namespace DormeMex.windows
{
    /// <summary>Picks one of the strategies the engine offers, and the symbols it trades.</summary>
    public class AddStrategyDlg : Form
    {
        readonly ListBox m_strategies = new ListBox { Name = "m_strategies", Left = 12, Top = 12, Width = 276, Height = 80 };
        readonly TextBox m_symbols = new TextBox { Name = "m_symbols", Left = 12, Top = 120, Width = 276 };

        public AddStrategyDlg()
        {
            Text = "Add strategy";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(300, 185);
            m_strategies.Items.AddRange(PortfolioEngine.Engine.Strategies);
            m_strategies.SelectedIndex = 0;
            var ok = new Button { Name = "m_ok", Text = "OK", DialogResult = DialogResult.OK, Left = 132, Top = 152 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 213, Top = 152 };
            Controls.Add(new Label { Text = "Symbols (separated by spaces or commas):", Left = 12, Top = 98, Width = 276 });
            Controls.AddRange(new Control[] { m_strategies, m_symbols, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Strategy { get { return (string)m_strategies.SelectedItem; } }

        public string[] Symbols
        {
            get { return m_symbols.Text.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToArray(); }
        }
    }
}

namespace DormeMex.windows.DataSourceSettings
{
    /// <summary>The portfolio's data range: changing it changes the workspace.</summary>
    public class DataRangeWindow : PortfolioWindow
    {
        readonly DateTimePicker m_from = new DateTimePicker { Name = "m_from", Left = 60, Top = 12 };
        readonly DateTimePicker m_to = new DateTimePicker { Name = "m_to", Left = 60, Top = 40 };

        public DataRangeWindow(MainForm form) : base(form, "Data range")
        {
            var range = form.PortfolioManager.DataRange;
            m_from.Value = range.From;
            m_to.Value = range.To;
            m_from.ValueChanged += (s, e) => { range.From = m_from.Value.Date; form.WspChanged(); };
            m_to.ValueChanged += (s, e) => { range.To = m_to.Value.Date; form.WspChanged(); };
            Controls.Add(new Label { Text = "From", Left = 12, Top = 15, Width = 45 });
            Controls.Add(new Label { Text = "To", Left = 12, Top = 43, Width = 45 });
            Controls.AddRange(new Control[] { m_from, m_to });
        }
    }
}

namespace DormeMex.windows.PortfolioSettings
{
    /// <summary>
    /// The portfolio's properties: currency (with its sign), initial capital and the default data
    /// feed, which the status line shows.
    /// </summary>
    public class PortfolioSettingsWindow : PortfolioWindow
    {
        readonly ComboBox m_currency = new ComboBox { Name = "m_currency", Left = 110, Top = 12, Width = 100 };
        readonly Label m_sign = new Label { Name = "m_sign", Left = 215, Top = 15, Width = 40 };
        readonly NumericUpDown m_capital = new NumericUpDown { Name = "m_capital", Left = 110, Top = 40, Width = 100, Maximum = 1000000000 };
        readonly ComboBox m_feed = new ComboBox { Name = "m_feed", Left = 110, Top = 68, Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };

        public PortfolioSettingsWindow(MainForm form) : base(form, "Portfolio settings")
        {
            var manager = form.PortfolioManager;
            var properties = manager.PortfolioProperties;
            m_currency.Items.AddRange(new object[] { "USD", "EUR", "GBP", "JPY", "CHF", "CAD", "AUD" });
            m_currency.Text = properties.Currency.Value;
            m_sign.Text = properties.Currency.ValueSign;
            m_capital.Value = (decimal)properties.InitialCapital;
            m_feed.Items.AddRange(PortfolioEngine.Engine.DataFeeds);
            m_feed.SelectedItem = manager.DefaultSymbolInfo.Defaults.DataFeed;
            m_currency.TextChanged += (s, e) =>
            {
                properties.Currency.Value = m_currency.Text;
                m_sign.Text = properties.Currency.ValueSign;
                form.WspChanged();
            };
            m_capital.ValueChanged += (s, e) => { properties.InitialCapital = (double)m_capital.Value; form.WspChanged(); };
            m_feed.SelectedIndexChanged += (s, e) =>
            {
                manager.DefaultSymbolInfo.Defaults.DataFeed = (string)m_feed.SelectedItem;
                ((PortfolioCommon.Environment)form.Environment).ChangesNotifier.Notify(PMAdapterInterface.environment.ChangesCategory.DefaultSymbolInfo, manager.DefaultSymbolInfo);
                form.WspChanged();
            };
            string[] labels = { "Currency", "Initial capital", "Data feed" };
            for (int i = 0; i < labels.Length; i++)
                Controls.Add(new Label { Text = labels[i], Left = 12, Top = 15 + 28 * i, Width = 95 });
            Controls.AddRange(new Control[] { m_currency, m_sign, m_capital, m_feed });
        }
    }
}
