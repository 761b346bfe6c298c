/*
 * Drives the DormeMex main form's portfolio content through its UI commands and docked windows. It
 * covers adding strategies, the tree and grid views, clipboard copy and paste, the data-range and
 * settings windows, and View and Help menu items. The constructor builds a new workspace and adds
 * two strategies through AddStrategyDlg: "MSFT AAPL" for list index 1 and "ESH7" for index 0.
 * Private menu items and labels are read by reflection, and each modal dialog is answered by
 * Dialogs.Answer, armed before the command that opens it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DormeMex;
using DormeMex.commands;
using DormeMex.windows;
using PMAdapterInterface;
using Xunit;

/// <summary>The View and Portfolio menus' jobs, behind the licence check (see WorkspaceTests).</summary>
public class ContentTests : IDisposable
{
    readonly MainForm m_form = new MainForm();

    public ContentTests()
    {
        m_form.CreateWorkspaceImpl(WspCreateType.New, null);
        AddStrategy(1, "MSFT AAPL");
        AddStrategy(0, "ESH7");
    }

    public void Dispose()
    {
        m_form.CloseWorkspace();
        m_form.Dispose();
    }

    UICommand Command(UICommandID id) { return m_form.MainController.Commands.GetCommand(id); }

    T Field<T>(string name)
    {
        // Reads a non-public instance field of MainForm by name. A misspelled name makes GetField
        // return null, and the cast call then throws.
        return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_form);
    }

    void AddStrategy(int index, string symbols)
    {
        // The answer is armed before Do because the command shows AddStrategyDlg modally. The
        // callback returns false for any other modal form, so the timer keeps waiting for this
        // dialog.
        Dialogs.Answer(form =>
        {
            var dlg = form as AddStrategyDlg;
            if (dlg == null)
                return false;
            Dialogs.All(dlg).OfType<ListBox>().Single().SelectedIndex = index;
            Dialogs.All(dlg).OfType<TextBox>().Single().Text = symbols;
            return Dialogs.Press(dlg, "OK");
        });
        Command(UICommandID.AddStrategy).Do();
    }

    string[] GridRows()
    {
        // Each row is read as its first two cells joined by a space, for example "Channel breakout
        // MSFT".
        return m_form.GridWindow.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value).ToArray();
    }

    [Fact]
    public void AddedStrategiesShowInTreeAndGridAndChangeTheWorkspace()
    {
        var tree = m_form.TreeWindow.Tree;
        // Both the tree and the grid list Channel breakout first, although it was added second,
        // and adding strategies is expected to enable SavePortfolio.
        Assert.Equal(new[] { "Channel breakout", "Moving average crossover" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal(new[] { "MSFT", "AAPL" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal(new[] { "Channel breakout MSFT", "Channel breakout AAPL", "Moving average crossover ESH7" }, GridRows());
        Assert.True(Command(UICommandID.SavePortfolio).Enabled);

        // A double-click on a node leaves its expansion; a later Expand by code still expands.
        var node = tree.Nodes[0];
        var handle = tree.Handle;
        var point = node.Bounds.Location + new System.Drawing.Size(5, 2);
        // The point is packed into lParam with Y in the high 16 bits and X in the low 16 bits. For
        // a node at (0, 0), point (5, 2) gives 2 << 16 | 5 = 131077. Calling the non-public
        // WndProc by reflection delivers the message at once, without real mouse input.
        var doubleClick = Message.Create(handle, 0x203, (IntPtr)1, (IntPtr)(point.Y << 16 | point.X));
        typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { doubleClick });
        Assert.False(node.IsExpanded);
        node.Expand();
        Assert.True(node.IsExpanded);
    }

    [Fact]
    public void GridCopiesPastesAndMovesWithinAStrategy()
    {
        var grid = m_form.GridWindow.Grid;
        // Starting on the second row, select-all and copy take every symbol of that row's
        // strategy, one per line. The go-to commands then move only between rows 0 and 1 of that
        // strategy.
        grid.CurrentCell = grid.Rows[1].Cells[1];
        Command(UICommandID.GridSelectAllStrategySymbols).Do();
        Command(UICommandID.CopyGridSymbolsToClipboard).Do();
        Assert.Equal("MSFT" + Environment.NewLine + "AAPL", Clipboard.GetText());
        Command(UICommandID.GoToFirstStrategyRow).Do();
        Assert.Equal(0, grid.CurrentRow.Index);
        Command(UICommandID.GoToEndStrategyRow).Do();
        Assert.Equal(1, grid.CurrentRow.Index);

        grid.CurrentCell = grid.Rows[2].Cells[1];
        // Pasting an empty clipboard leaves the three rows unchanged. Both a newline and ", "
        // separate pasted symbols, the existing ESH7 appears only once, and the grid grows from 3
        // to 5 rows.
        Clipboard.Clear();
        Command(UICommandID.PasteGridSymbolsFromClipboard).Do();
        Assert.Equal(3, grid.Rows.Count);
        Clipboard.SetText("NQH7\nESH7, YMH7");
        Command(UICommandID.PasteGridSymbolsFromClipboard).Do();
        Assert.Equal(new[] { "ESH7", "NQH7", "YMH7" }, m_form.PortfolioManager.Strategies[1].Symbols);
        Assert.Equal(5, grid.Rows.Count);
    }

    [Fact]
    public void DataRangeAndSettingsWindowsChangeThePortfolio()
    {
        // Changing the first date picker writes straight through to DataRange.From, with no OK
        // step.
        var from = Dialogs.All(m_form.DataRangeWindow).OfType<DateTimePicker>().First();
        from.Value = new DateTime(2020, 3, 2);
        Assert.Equal(new DateTime(2020, 3, 2), m_form.PortfolioManager.DataRange.From);

        var settings = Dialogs.All(m_form.PortfolioSettingsWindow).ToArray();
        settings.OfType<ComboBox>().First().Text = "EUR";
        // Setting the currency text updates the m_sign label with that currency's sign. The last
        // combo box picks the data feed, and the status bar shows the choice.
        Assert.Equal("€", settings.OfType<Label>().Single(l => l.Name == "m_sign").Text);
        settings.OfType<NumericUpDown>().Single().Value = 2500;
        Assert.Equal(2500, m_form.PortfolioManager.PortfolioProperties.InitialCapital);
        settings.OfType<ComboBox>().Last().SelectedIndex = 1;
        Assert.Equal("Data feed: Engine daily bars", Field<ToolStripStatusLabel>("toolStripStatusLabel1").Text);
    }

    [Fact]
    public void ViewMenuShowsTheWindowsAndHelpShowsTheAboutBox()
    {
        // The View menu item shows the hidden data-range window again, while the RT progress and
        // strategy details commands stay disabled in this state.
        m_form.DataRangeWindow.Hide();
        Field<ToolStripMenuItem>("dataRangeToolStripMenuItem").PerformClick();
        Assert.False(m_form.DataRangeWindow.IsHidden);
        Assert.False(Command(UICommandID.ViewRTProgress).Enabled);
        Assert.False(Command(UICommandID.ViewStrategyDetails).Enabled);

        string shown = null;
        // Any modal form is answered here: its title is recorded and OK is pressed.
        Dialogs.Answer(form => { shown = form.Text; return Dialogs.Press(form, "OK"); });
        Field<ToolStripMenuItem>("aboutBraravexPortfolioBacktesterToolStripMenuItem").PerformClick();
        Assert.Equal("About", shown);
    }
}
