/*
 * Defines the main form's dockable windows, the report form, the add-strategy dialog and the data
 * range and portfolio settings windows. Each window derived from PortfolioWindow keeps the main
 * form and hides instead of closing. The run windows (progress, graph and the ATOPT trade list)
 * attach to the adapter manager's RealTime run and update on each Advanced event, reading the
 * run's result up to its current bar count. They detach on StopRT or, for ATOPT, when the change
 * notifier reports the run finished. The settings windows write edits straight into the portfolio
 * manager's objects and call the form's WspChanged.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using PortfolioCommon;
using PortfolioManagerAdapter;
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
            // Closing hides the window, so the form can show the same instance again from its View
            // commands.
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
            // Read-only with no new-row line; the grid's rows come only from GridView's fill.
            Grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, ReadOnly = true };
            Controls.Add(Grid);
        }

        public DataGridView Grid { get; private set; }
    }

    /// <summary>The progress of a real-time back-test or auto-trading run.</summary>
    public class RTProgressWindow : PortfolioWindow
    {
        readonly Label m_state = new Label { Name = "m_state", Dock = DockStyle.Fill };
        RealTimeRun m_run;
        string m_sign;

        public RTProgressWindow(MainForm form) : base(form, "RT progress")
        {
            Controls.Add(m_state);
        }

        public void StartRT(Mode mode, IPortfolioManager manager)
        {
            // The title follows the mode; everything else is read from the run on each step.
            Text = mode == Mode.AT ? "AT progress" : "RT progress";
            m_sign = manager.PortfolioProperties.Currency.ValueSign;
            // The run comes from the adapter's concrete manager; without one, the window stays
            // idle until StopRT.
            m_run = ((PortfolioManager)manager).RealTime;
            if (m_run != null)
                m_run.Advanced += _advanced;
        }

        void _advanced(object sender, EventArgs e)
        {
            var result = m_run.Result;
            // Bars counts the bars done, so the latest index is Bars - 1. For example, after 5 of
            // 250 bars the text shows "bar 5 of 250" with the date and equity at index 4 and the
            // trades closed by that date.
            int bar = m_run.Bars - 1;
            m_state.Text = string.Format("{0}: bar {1} of {2}, {3:d}, equity {4} {5:N2}, trades {6}",
                m_run.Mode == Mode.AT ? "Auto-trading" : "Real-time back-test", m_run.Bars, result.Equity.Length,
                result.Dates[bar], m_sign, result.Equity[bar], result.Trades.Count(t => t.ExitDate <= result.Dates[bar]));
        }

        public void StopRT()
        {
            if (m_run != null)
                m_run.Advanced -= _advanced;
            // Clears the run and the text, so a later StartRT begins from nothing.
            m_run = null;
            m_state.Text = string.Empty;
        }
    }

    /// <summary>Hosts the portfolio graph beside the symbol list.</summary>
    public class GraphWnd : PortfolioWindow
    {
        public GraphWnd(MainForm form) : base(form, "Portfolio graph") { }
    }

    /// <summary>The portfolio graph of a run: equity so far and initial capital, in their line styles.</summary>
    public class RTGraphForm : PortfolioWindow
    {
        RealTimeRun m_run;
        PerformanceLines m_lines = PerformanceLines.Default;
        string m_sign = string.Empty;

        public RTGraphForm(MainForm form) : base(form, "Graph")
        {
            // Double buffering and a redraw on resize keep the graph from flickering as each run
            // step invalidates it.
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public void StartRT(IPortfolioManager manager, PerformanceLines lines, string valueSign)
        {
            m_lines = lines;
            m_sign = valueSign;
            // Same attachment as the progress window. A null RealTime leaves the graph blank,
            // since OnPaint and Plot stop when there is no run.
            m_run = ((PortfolioManager)manager).RealTime;
            if (m_run != null)
                m_run.Advanced += _advanced;
            Invalidate();
        }

        void _advanced(object sender, EventArgs e)
        {
            // Only invalidates; the drawing happens in OnPaint from the run's current state.
            Invalidate();
        }

        public void StopRT()
        {
            if (m_run != null)
                m_run.Advanced -= _advanced;
            m_run = null;
        }

        public void OnLinesChanged(PerformanceLines lines)
        {
            m_lines = lines;
            Invalidate();
        }

        /// <summary>The points of each visible line, in client coordinates.</summary>
        public System.Collections.Generic.Dictionary<string, PointF[]> Plot()
        {
            var plot = new System.Collections.Generic.Dictionary<string, PointF[]>();
            // No run, or no bars yet, gives an empty plot.
            if (m_run == null || m_run.Bars == 0)
                return plot;
            var result = m_run.Result;
            double[] equity = result.Equity.Take(m_run.Bars).ToArray();
            // The vertical range spans both the equity so far and the initial capital, so the
            // capital line always lies inside the plot.
            double low = Math.Min(equity.Min(), result.Capital), high = Math.Max(equity.Max(), result.Capital);
            // Leaves 10-pixel side margins, 30 pixels at the top for the equity caption and 10 at
            // the bottom.
            float width = ClientSize.Width - 20, height = ClientSize.Height - 40;
            // X scales by the full run length, not the bars done, so the equity curve grows left
            // to right. For example, with a 220 by 140 client and 5 bars in all, bar 2 sits at x =
            // 10 + 200*2/4 = 110. Y puts high at 30 and low at 130, and a flat range puts every
            // point halfway.
            Func<int, double, PointF> point = (i, v) => new PointF(10 + width * i / Math.Max(1, result.Equity.Length - 1),
                30 + (float)(height * (high == low ? 0.5 : (high - v) / (high - low))));
            foreach (var line in m_lines.Lines.Where(l => l.Visible))
                plot[line.Name] = line.Name == "Equity"
                    ? equity.Select((v, i) => point(i, v)).ToArray()
                    : new[] { point(0, result.Capital), point(result.Equity.Length - 1, result.Capital) };
            return plot;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_run == null || m_run.Bars == 0)
                return;
            // The caption shows the equity at the latest bar, with the currency sign.
            e.Graphics.DrawString(string.Format("Equity {0} {1:N2}", m_sign, m_run.Result.Equity[m_run.Bars - 1]), Font, Brushes.Black, 10, 8);
            foreach (var line in Plot())
            {
                // Each plotted name came from m_lines, so First finds its style. A line needs two
                // points to draw, so a single bar draws no equity curve.
                var style = m_lines.Lines.First(l => l.Name == line.Key);
                if (line.Value.Length > 1)
                    using (var pen = new Pen(Color.FromArgb(style.Argb), style.Width))
                        e.Graphics.DrawLines(pen, line.Value);
            }
        }
    }

    /// <summary>The line styles of the portfolio graph: a line shows while its box is checked.</summary>
    public class RTGraphPropertiesWindow : PortfolioWindow
    {
        readonly System.Windows.Forms.TreeView m_tree = new System.Windows.Forms.TreeView { Dock = DockStyle.Fill, CheckBoxes = true };

        public RTGraphPropertiesWindow(MainForm form) : base(form, "Graph settings")
        {
            Controls.Add(m_tree);
            // Fills the tree with the default styles before the check handler is hooked.
            SetLineStyles(null);
            m_tree.AfterCheck += (s, e) =>
            {
                var line = e.Node.Tag as PerformanceLine;
                // The root node carries no line, so checking it changes nothing.
                if (line == null)
                    return;
                line.Visible = e.Node.Checked;
                // The same Lines object, now edited in place, goes to the form.
                m_form.OnLinesChanged(Lines);
            };
        }

        public PerformanceLines Lines { get; private set; }

        public void SetLineStyles(PerformanceLines lines)
        {
            // Null or empty styles fall back to PerformanceLines.Default.
            Lines = lines != null && lines.Lines.Count > 0 ? lines : PerformanceLines.Default;
            m_tree.Nodes.Clear();
            var root = m_tree.Nodes.Add("Lines");
            foreach (var line in Lines.Lines)
                root.Nodes.Add(new TreeNode(line.Name) { Tag = line, Checked = line.Visible });
        }

        public void ExpandAllItems()
        {
            m_tree.ExpandAll();
        }
    }

    /// <summary>The trades of an auto-trading run as they are made.</summary>
    public class ATOPT : PortfolioWindow
    {
        readonly DataGridView m_trades = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        RealTimeRun m_run;

        public ATOPT(MainForm form) : base(form, "ATOPT")
        {
            // Takes the workspace's saved bytes, so form.Wsp must exist when the window is built.
            WspPersistData = form.Wsp.ATOPTData;
            foreach (string column in new[] { "Strategy", "Symbol", "Entry", "Entry price", "Exit", "Exit price", "Quantity", "Profit" })
                m_trades.Columns.Add(column, column);
            Controls.Add(m_trades);
            var notifier = form.Environment.ChangesNotifier;
            // An RT progress notification carries the mode: in AT mode the window follows the
            // manager's run, and in any other mode it stops following. BT progress, sent when a
            // run finishes, always stops it.
            ChangesHandler started = mode => Follow((Mode)mode == Mode.AT ? ((PortfolioManager)form.PortfolioManager).RealTime : null);
            ChangesHandler finished = data => Follow(null);
            notifier.Subscribe(ChangesCategory.RTProgressChangesCategory, started);
            notifier.Subscribe(ChangesCategory.BTProgressChangesCategory, finished);
            // Unsubscribing on dispose keeps the notifier from calling into a disposed window.
            Disposed += (s, e) =>
            {
                notifier.UnSubscribe(ChangesCategory.RTProgressChangesCategory, started);
                notifier.UnSubscribe(ChangesCategory.BTProgressChangesCategory, finished);
            };
        }

        void Follow(RealTimeRun run)
        {
            // Detaches from the old run before attaching to the new one, so at most one run drives
            // the list.
            if (m_run != null)
                m_run.Advanced -= _advanced;
            m_run = run;
            if (m_run != null)
                m_run.Advanced += _advanced;
        }

        void _advanced(object sender, EventArgs e)
        {
            // Rebuilds the whole list on each step, with the trades closed by the date of the
            // latest bar.
            DateTime now = m_run.Result.Dates[m_run.Bars - 1];
            m_trades.Rows.Clear();
            foreach (var t in m_run.Result.Trades.Where(t => t.ExitDate <= now))
                m_trades.Rows.Add(t.Strategy, t.Symbol, t.EntryDate.ToShortDateString(), t.EntryPrice, t.ExitDate.ToShortDateString(), t.ExitPrice, t.Quantity, t.Profit);
        }

        /// <summary>The widths of the trade list's columns.</summary>
        public byte[] LayoutPersistData
        {
            // One byte per column, half the width and capped at 255. For example, 300 pixels saves
            // as 150 and restores as 300, while 600 saves as 255 and restores as 510.
            get { return m_trades.Columns.Cast<DataGridViewColumn>().Select(c => (byte)Math.Min(255, c.Width / 2)).ToArray(); }
            set
            {
                // Extra bytes or extra columns are ignored, and a null value changes nothing.
                if (value != null)
                    for (int i = 0; i < value.Length && i < m_trades.Columns.Count; i++)
                        m_trades.Columns[i].Width = value[i] * 2;
            }
        }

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

    /// <summary>A report: the figures of a back-test or an optimization.</summary>
    public class ReportForm : Form
    {
        public ReportForm(string title, string text)
        {
            Text = title;
            // The text box fills the form, scrolls both ways and is read-only.
            Size = new Size(520, 420);
            Controls.Add(new TextBox { Name = "m_report", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Text = text, Font = new Font(FontFamily.GenericMonospace, 9) });
        }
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
            // Lists the engine's strategies and preselects the first, so OK normally returns a
            // name.
            m_strategies.Items.AddRange(PortfolioEngine.Engine.Strategies);
            m_strategies.SelectedIndex = 0;
            var ok = new Button { Name = "m_ok", Text = "OK", DialogResult = DialogResult.OK, Left = 132, Top = 152 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 213, Top = 152 };
            Controls.Add(new Label { Text = "Symbols (separated by spaces or commas):", Left = 12, Top = 98, Width = 276 });
            Controls.AddRange(new Control[] { m_strategies, m_symbols, ok, cancel });
            // Enter and Escape press OK and Cancel, and each button's DialogResult closes the
            // dialog.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Strategy { get { return (string)m_strategies.SelectedItem; } }

        public string[] Symbols
        {
            // Splits on spaces, commas and semicolons and drops repeats; for example, "AAA,
            // BBB;AAA" gives AAA and BBB.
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
            // The range object is captured and edited in place, and each edit keeps only the date
            // part.
            var range = form.PortfolioManager.DataRange;
            // Initial values are set before the handlers are attached, so opening the window does
            // not mark the workspace changed.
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
            // A fixed list of currency codes; the combo is editable, so other text is accepted
            // too.
            m_currency.Items.AddRange(new object[] { "USD", "EUR", "GBP", "JPY", "CHF", "CAD", "AUD" });
            m_currency.Text = properties.Currency.Value;
            m_sign.Text = properties.Currency.ValueSign;
            m_capital.Value = (decimal)properties.InitialCapital;
            m_feed.Items.AddRange(PortfolioEngine.Engine.DataFeeds);
            m_feed.SelectedItem = manager.DefaultSymbolInfo.Defaults.DataFeed;
            // Only a real edit marks the workspace changed; the sign label follows the currency's
            // ValueSign after every change.
            m_currency.TextChanged += (s, e) =>
            {
                bool edited = properties.Currency.Value != m_currency.Text;
                properties.Currency.Value = m_currency.Text;
                m_sign.Text = properties.Currency.ValueSign;
                if (edited)
                    form.WspChanged();
            };
            // When the properties change elsewhere, the combo is reset from them. The TextChanged
            // handler then sees no difference and does not mark the workspace changed.
            form.Environment.ChangesNotifier.Subscribe(PMAdapterInterface.environment.ChangesCategory.PortfolioProperties, data => m_currency.Text = properties.Currency.Value);
            // Every capital change marks the workspace changed; the box allows values up to
            // 1,000,000,000.
            m_capital.ValueChanged += (s, e) => { properties.InitialCapital = (double)m_capital.Value; form.WspChanged(); };
            m_feed.SelectedIndexChanged += (s, e) =>
            {
                manager.DefaultSymbolInfo.Defaults.DataFeed = (string)m_feed.SelectedItem;
                // Sends the changed defaults through the notifier before marking the workspace
                // changed.
                form.Environment.ChangesNotifier.Notify(PMAdapterInterface.environment.ChangesCategory.DefaultSymbolInfo, manager.DefaultSymbolInfo);
                form.WspChanged();
            };
            string[] labels = { "Currency", "Initial capital", "Data feed" };
            for (int i = 0; i < labels.Length; i++)
                Controls.Add(new Label { Text = labels[i], Left = 12, Top = 15 + 28 * i, Width = 95 });
            Controls.AddRange(new Control[] { m_currency, m_sign, m_capital, m_feed });
        }
    }
}
