/*
 * Exercises the DormeMex File menu. It covers Save As and Load through real file dialogs, the
 * recent-workspaces list, the prompt for unsaved changes on closing, and the one-time
 * default-currency question. Each test gets its own temporary directory and deletes the current
 * user's DormeMex registry key, which leaves the recent list empty, and then opens a new
 * workspace. File dialogs are filled by Dialogs.AnswerFile before the command that opens them, and
 * Dispose closes the workspace and deletes the directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DormeMex;
using DormeMex.commands;
using DormeMex.windows;
using Microsoft.Win32;
using PMAdapterInterface;
using Xunit;

/// <summary>The File menu's jobs, behind the licence check (see WorkspaceTests).</summary>
public class FilesTests : IDisposable
{
    readonly MainForm m_form = new MainForm();
    /// <summary>
    /// A GUID in format "N" gives 32 hex digits without dashes, so each test instance writes into a
    /// folder of its own.
    /// </summary>
    readonly string m_dir = Path.Combine(Path.GetTempPath(), "dormemex-" + Guid.NewGuid().ToString("N"));

    public FilesTests()
    {
        Directory.CreateDirectory(m_dir);
        // Passing false keeps the delete from throwing when the key does not exist.
        Registry.CurrentUser.DeleteSubKeyTree("Software\\TS Support\\DormeMex", false);
        m_form.CreateWorkspaceImpl(WspCreateType.New, null);
    }

    public void Dispose()
    {
        m_form.CloseWorkspace();
        m_form.Dispose();
        Directory.Delete(m_dir, true);
    }

    UICommand Command(UICommandID id) { return m_form.MainController.Commands.GetCommand(id); }

    ToolStripMenuItem Menu(string name)
    {
        return (ToolStripMenuItem)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_form);
    }

    void AddStrategy(string symbols)
    {
        Dialogs.Answer(form =>
        {
            var dlg = form as AddStrategyDlg;
            if (dlg == null)
                return false;
            Dialogs.All(dlg).OfType<TextBox>().Single().Text = symbols;
            return Dialogs.Press(dlg, "OK");
        });
        Command(UICommandID.AddStrategy).Do();
    }

    [Fact]
    public void SaveAsThenLoadGivesBackTheWorkspace()
    {
        // A new workspace starts unchanged, so SavePortfolio stays disabled until a strategy is
        // added.
        Assert.False(Command(UICommandID.SavePortfolio).Enabled);
        AddStrategy("MSFT AAPL");
        // The currency, the ATOPT window's persisted bytes and the tree's expansion are set here
        // so the round trip below can check that each of them comes back from the file.
        m_form.PortfolioManager.PortfolioProperties.Currency.Value = "EUR";
        m_form.ATOPTWindow.WspPersistData = new byte[] { 7 };
        m_form.TreeWindow.Tree.Nodes[0].Expand();
        Assert.True(Command(UICommandID.SavePortfolio).Enabled);

        string path = Path.Combine(m_dir, "mine.pws");
        Dialogs.AnswerFile(path, "Save");
        Command(UICommandID.SavePortfolioAs).Do();
        Assert.True(File.Exists(path));
        // The title gets " - " plus the file name without its .pws extension, and a successful
        // save clears the changed state.
        Assert.EndsWith(" - mine", m_form.Text);
        Assert.False(Command(UICommandID.SavePortfolio).Enabled);

        // NewPortfolio empties the strategies, so anything Load restores can only come from the
        // file.
        Command(UICommandID.NewPortfolio).Do();
        Assert.Empty(m_form.PortfolioManager.Strategies);

        Dialogs.AnswerFile(path, "Open");
        Command(UICommandID.LoadPortfolio).Do();
        Assert.EndsWith(" - mine", m_form.Text);
        var strategy = m_form.PortfolioManager.Strategies.Single();
        Assert.Equal(new[] { "MSFT", "AAPL" }, strategy.Symbols);
        Assert.Equal("EUR", m_form.PortfolioManager.PortfolioProperties.Currency.Value);
        Assert.Equal(new byte[] { 7 }, m_form.ATOPTWindow.WspPersistData);
        Assert.True(m_form.TreeWindow.Tree.Nodes[0].IsExpanded);
    }

    [Fact]
    public void RecentListOpensSavedWorkspacesAndDropsMissingOnes()
    {
        var recent = Menu("toolStripMenuRecentPortfolio").DropDownItems;
        // processRecentMenu rebuilds the items. With no saved files, the list holds a single
        // disabled item.
        m_form.processRecentMenu(recent);
        Assert.False(recent.Cast<ToolStripItem>().Single().Enabled);

        string kept = Path.Combine(m_dir, "kept.pws"), gone = Path.Combine(m_dir, "gone.pws");
        // Both files enter the list, and after gone is deleted the rebuilt list still shows two
        // enabled entries until one of them is opened.
        foreach (string path in new[] { gone, kept })
        {
            AddStrategy("ESH7");
            Dialogs.AnswerFile(path, "Save");
            Command(UICommandID.SavePortfolioAs).Do();
        }
        File.Delete(gone);
        m_form.processRecentMenu(recent);
        Assert.Equal(2, recent.Count);
        Assert.True(recent.Cast<ToolStripItem>().All(i => i.Enabled));

        bool error = false;
        // Opening the missing file shows a box that is answered with OK, and the callback records
        // the press. The entry is dropped at the next rebuild.
        Dialogs.Answer(form => error = Dialogs.Press(form, "OK"));
        recent.Cast<ToolStripItem>().Single(i => (string)i.Tag == gone).PerformClick();
        Assert.True(error);
        m_form.processRecentMenu(recent);
        Assert.Equal(kept, (string)recent.Cast<ToolStripItem>().Single().Tag);

        Command(UICommandID.NewPortfolio).Do();
        recent.Cast<ToolStripItem>().Single().PerformClick();
        Assert.EndsWith(" - kept", m_form.Text);
    }

    [Fact]
    public void ClosingWithUnsavedChangesAsksAndCancelKeepsTheWindow()
    {
        // MainForm_FormClosing is invoked by reflection with fresh arguments, so the form is never
        // really closed. Cancel set to true means the close was refused.
        var closing = typeof(MainForm).GetMethod("MainForm_FormClosing", BindingFlags.Instance | BindingFlags.NonPublic);
        AddStrategy("MSFT");
        var args = new FormClosingEventArgs(CloseReason.UserClosing, false);
        Dialogs.Answer(form => Dialogs.Press(form, "Cancel"));
        closing.Invoke(m_form, new object[] { m_form, args });
        Assert.True(args.Cancel);
        Assert.NotNull(m_form.TreeWindow);

        // A save that is cancelled in its file dialog keeps the window open too.
        args = new FormClosingEventArgs(CloseReason.UserClosing, false);
        // The callback presses Yes on the question but returns false, so the timer keeps running.
        // It then cancels the Save As dialog when it shows, and only that stops the timer.
        Dialogs.Answer(form =>
        {
            if (form.Text == "Save As")
                return Dialogs.Press(form, "Cancel");
            Dialogs.Press(form, "Yes");
            return false;
        });
        closing.Invoke(m_form, new object[] { m_form, args });
        Assert.True(args.Cancel);
    }

    [Fact]
    public void DefaultCurrencyIsAskedOnceAndKept()
    {
        // AskForDefaultCurrency is non-public and is reached by reflection. Its dialog is answered
        // with GBP.
        var ask = typeof(MainForm).GetMethod("AskForDefaultCurrency", BindingFlags.Instance | BindingFlags.NonPublic);
        Dialogs.Answer(form =>
        {
            Dialogs.All(form).OfType<ComboBox>().Single().Text = "GBP";
            return Dialogs.Press(form, "OK");
        });
        ask.Invoke(m_form, null);
        Assert.Equal("GBP", m_form.PortfolioManager.PortfolioProperties.Currency.Value);
        // The choice is stored in PrefCurrency.Default and applied to the open workspace and to
        // the settings window, whose sign label shows £. It does not mark the workspace as
        // changed.
        Assert.Equal("GBP", PortfolioCommon.PrefCurrency.Default);
        var settings = m_form.PortfolioSettingsWindow.Controls;
        Assert.Equal(new[] { "GBP", "£" }, new[] { settings["m_currency"].Text, settings["m_sign"].Text });
        Assert.False(Command(UICommandID.SavePortfolio).Enabled);

        // No answer is armed for this second call, so the test relies on it not showing the dialog
        // again. A later new workspace still takes GBP.
        ask.Invoke(m_form, null);
        Command(UICommandID.NewPortfolio).Do();
        Assert.Equal("GBP", m_form.PortfolioManager.PortfolioProperties.Currency.Value);
    }
}
