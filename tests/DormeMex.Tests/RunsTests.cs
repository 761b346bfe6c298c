/*
 * Runs DormeMex back-tests, optimization, a real-time back-test and auto-trading through the UI
 * commands, then checks their reports, modes and windows. The constructor deletes the saved GUI
 * settings file and opens a new workspace. It then adds two strategies with three symbols in all,
 * sets a one-year data range, and calls WspChanged after editing the manager directly. The
 * real-time tests advance the run only by calling Step themselves. Dispose closes any ReportForm
 * left open before it closes the workspace.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DormeMex;
using DormeMex.commands;
using DormeMex.windows;
using PMAdapterInterface;
using PMAdapterInterface.portfolio;
using PortfolioManagerAdapter;
using Xunit;

/// <summary>The run commands' jobs, behind the licence check (see WorkspaceTests).</summary>
public class RunsTests : IDisposable
{
    readonly MainForm m_form;

    public RunsTests()
    {
        // The graph's line styles come from the saved RT settings: start without any.
        System.IO.File.Delete(DormeMex.Persist.PortfolioGUISettings.FilePath);
        m_form = new MainForm();
        m_form.CreateWorkspaceImpl(WspCreateType.New, null);
        var manager = m_form.PortfolioManager;
        manager.Strategies.Add(new PortfolioStrategy { Name = "Moving average crossover", Symbols = { "MSFT", "AAPL" } });
        manager.Strategies.Add(new PortfolioStrategy { Name = "RSI reversal", Symbols = { "ESH7" } });
        manager.DataRange.From = new DateTime(2024, 1, 1);
        manager.DataRange.To = new DateTime(2024, 12, 31);
        m_form.WspChanged();
    }

    public void Dispose()
    {
        foreach (var report in Application.OpenForms.OfType<ReportForm>().ToArray())
            report.Close();
        m_form.CloseWorkspace();
        m_form.Dispose();
    }

    UICommand Command(UICommandID id) { return m_form.MainController.Commands.GetCommand(id); }

    static string Report(string title)
    {
        // Report windows are found by title. Single fails the test if no window, or more than one,
        // has that title.
        var report = Application.OpenForms.OfType<ReportForm>().Single(f => f.Text == title);
        return Dialogs.All(report).OfType<TextBox>().Single().Text;
    }

    [Fact]
    public void BackTestAndOptimizeReportWhatFollowsFromThePortfolio()
    {
        // No performance report exists before the first back-test, so its command is disabled.
        Assert.False(Command(UICommandID.ShowPerformanceReport).Enabled);
        Command(UICommandID.BackTest).Do();
        Command(UICommandID.ShowPerformanceReport).Do();
        var result = (PortfolioEngine.Result)m_form.PortfolioManager.PerformanceReport;
        // NetProfitBy has three entries, matching the three symbols, and their sum must equal
        // NetProfit to two decimal places.
        Assert.Equal(3, result.NetProfitBy.Count);
        Assert.Equal(result.NetProfit, result.NetProfitBy.Values.Sum(), 2);
        Assert.All(result.Trades, t => Assert.True(t.EntryDate >= new DateTime(2024, 1, 1) && t.ExitDate <= new DateTime(2024, 12, 31)));
        string report = Report("Performance report");
        // The expected line uses the currency sign and the profit in N2 format, so it follows the
        // current culture's separators just as string.Format does.
        Assert.Contains(string.Format("Net profit: {0} {1:N2}", m_form.PortfolioManager.PortfolioProperties.Currency.ValueSign, result.NetProfit), report);
        Assert.Contains("RSI reversal ESH7", report);

        // Moving the start of the data range later must change the length of the equity series in
        // a fresh back-test.
        m_form.PortfolioManager.DataRange.From = new DateTime(2024, 7, 1);
        Command(UICommandID.BackTest).Do();
        Assert.NotEqual(result.Equity.Length, ((PortfolioEngine.Result)m_form.PortfolioManager.PerformanceReport).Equity.Length);

        Assert.False(Command(UICommandID.ShowOptimizationReport).Enabled);
        Command(UICommandID.Optimize).Do();
        Command(UICommandID.ShowOptimizationReport).Do();
        Assert.Contains("Moving average crossover: best length", Report("Optimization report"));
    }

    [Fact]
    public void RealTimeRunShowsProgressAndGraphUntilFinished()
    {
        // RTBackTest switches to RT mode and disables BackTest. Each Step adds one bar, so three
        // steps give bar 3.
        Command(UICommandID.RTBackTest).Do();
        Assert.Equal(Mode.RT, m_form.Environment.CurrentMode);
        Assert.False(Command(UICommandID.BackTest).Enabled);
        var run = ((PortfolioManager)m_form.PortfolioManager).RealTime;
        for (int i = 0; i < 3; i++)
            run.Step();
        // The total in the progress label is the length of the result's equity series. The graph
        // holds three equity points and an initial-capital line.
        Assert.StartsWith("Real-time back-test: bar 3 of " + run.Result.Equity.Length, Dialogs.All(m_form.RTProgressWindow).OfType<Label>().Single().Text);
        var plot = m_form.RTGraphWindow.Plot();
        Assert.Equal(3, plot["Equity"].Length);
        Assert.True(plot.ContainsKey("Initial capital"));

        // Hiding the Equity line and passing the lines to OnLinesChanged removes that series from
        // the plot.
        m_form.RTGraphPropertiesWindow.Lines.Lines.First(l => l.Name == "Equity").Visible = false;
        m_form.OnLinesChanged(m_form.RTGraphPropertiesWindow.Lines);
        Assert.False(m_form.RTGraphWindow.Plot().ContainsKey("Equity"));

        // FinishRT returns to DEFAULT mode, drops the real-time run, hides the progress window and
        // enables BackTest again.
        Command(UICommandID.FinishRT).Do();
        Assert.Equal(Mode.DEFAULT, m_form.Environment.CurrentMode);
        Assert.Null(((PortfolioManager)m_form.PortfolioManager).RealTime);
        Assert.True(m_form.RTProgressWindow.IsHidden);
        Assert.True(Command(UICommandID.BackTest).Enabled);

        // The line styles are kept with the RT settings for the next workspace.
        m_form.CloseWorkspace();
        m_form.CreateWorkspaceImpl(WspCreateType.New, null);
        Assert.False(m_form.RTGraphPropertiesWindow.Lines.Lines.First(l => l.Name == "Equity").Visible);
    }

    [Fact]
    public void AutoTradingListsItsTradesInATOPT()
    {
        Command(UICommandID.AutoTrade).Do();
        Assert.Equal(Mode.AT, m_form.Environment.CurrentMode);
        Assert.False(m_form.ATOPTWindow.IsHidden);
        var run = ((PortfolioManager)m_form.PortfolioManager).RealTime;
        // Stepping until Bars reaches the equity length runs the whole series. ATOPT must then
        // show one grid row per trade.
        while (run.Bars < run.Result.Equity.Length)
            run.Step();
        Assert.Equal(run.Result.Trades.Count, Dialogs.All(m_form.ATOPTWindow).OfType<DataGridView>().Single().Rows.Count);
        Command(UICommandID.FinishRT).Do();
        Assert.True(m_form.ATOPTWindow.IsHidden);
    }
}
