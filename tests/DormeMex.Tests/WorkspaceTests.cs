/*
 * Checks the state of a freshly built DormeMex workspace: how its windows dock, its title, status
 * bar and enabled commands, the dock layout saved on close and restored next time, and how
 * run-mode changes show and hide menus and buttons. Each test deletes the saved GUI settings file
 * first, so the layout starts from defaults, and then builds a new workspace. Dispose closes that
 * workspace, which writes the file again.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DormeMex;
using DormeMex.Persist;
using PMAdapterInterface;
using PMAdapterInterface.environment;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

/// <summary>
/// The licence check refuses, so these tests begin behind it: they create the main form and build
/// its workspace as its start would after a granted licence.
/// </summary>
public class WorkspaceTests : IDisposable
{
    readonly MainForm m_form;

    public WorkspaceTests()
    {
        File.Delete(PortfolioGUISettings.FilePath);
        m_form = new MainForm();
        m_form.CreateWorkspaceImpl(WspCreateType.New, null);
    }

    public void Dispose()
    {
        m_form.CloseWorkspace();
        m_form.Dispose();
    }

    T Field<T>(string name)
    {
        // Reads a non-public MainForm field by name through reflection.
        return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_form);
    }

    [Fact]
    public void NewWorkspaceDocksItsWindowsAndSetsTitleAndStatus()
    {
        // The default layout docks the tree on the left and gives the data-range window its own
        // document pane, apart from the grid and settings windows. RT progress stays hidden.
        Assert.Equal(DockState.DockLeft, m_form.TreeWindow.DockState);
        Assert.Equal(DockState.Document, m_form.DataRangeWindow.DockState);
        Assert.NotSame(m_form.DataRangeWindow.Pane, m_form.GridWindow.Pane);
        Assert.NotSame(m_form.DataRangeWindow.Pane, m_form.PortfolioSettingsWindow.Pane);
        Assert.True(m_form.RTProgressWindow.IsHidden);
        // A new workspace has no file yet, so the title ends in "Untitled", and SavePortfolio's
        // menu item is disabled.
        Assert.Equal("Back end Portfolio Back-tester - Untitled", m_form.Text);
        Assert.Equal("Data feed: Engine price history", Field<ToolStripStatusLabel>("toolStripStatusLabel1").Text);
        Assert.False(Field<ToolStripMenuItem>("savePortfolioToolStripMenuItem").Enabled);
        Assert.True(Field<ToolStripButton>("toolStripBackTest").Enabled);
    }

    [Fact]
    public void TheNextWorkspaceRestoresTheSavedLayout()
    {
        // Closing writes the layout to the settings file and drops the windows, so TreeWindow is
        // null until the next workspace is built.
        m_form.TreeWindow.DockState = DockState.DockRight;
        m_form.CloseWorkspace();
        Assert.True(File.Exists(PortfolioGUISettings.FilePath));
        Assert.Null(m_form.TreeWindow);

        m_form.CreateWorkspaceImpl(WspCreateType.New, null);
        Assert.Equal(DockState.DockRight, m_form.TreeWindow.DockState);

        m_form.CloseWorkspace();
        // A dock layout made of these three bytes cannot be restored, so the next workspace is
        // expected to fall back to the default layout with the tree on the left.
        Field<PortfolioGUISettings>("portfolioGUISettings").GUISettings.dockLayout = new byte[] { 1, 2, 3 };
        m_form.CreateWorkspaceImpl(WspCreateType.New, null);
        Assert.Equal(DockState.DockLeft, m_form.TreeWindow.DockState);
    }

    [Fact]
    public void RunModesShowAndHideTheirMenusAndButtons()
    {
        // Mode changes arrive through the environment's ChangesNotifier. The RT progress category
        // with Mode.AT switches the form to auto-trading.
        var notifier = ((PortfolioCommon.Environment)m_form.Environment).ChangesNotifier;
        var progress = Field<ToolStripMenuItem>("portfolioRTStripMenuItem");
        var atopt = Field<ToolStripMenuItem>("OPTtoolStripMenuItem");

        // In AT mode the progress item reads "AT progress" and the ATOPT item and stop button
        // appear. The back-test button is hidden and the BackTest command is disabled.
        notifier.Notify(ChangesCategory.RTProgressChangesCategory, Mode.AT);
        Assert.Equal(Mode.AT, m_form.Environment.CurrentMode);
        Assert.True(progress.Available);
        Assert.Equal("AT progress", progress.Text);
        Assert.True(atopt.Available);
        Assert.True(Field<ToolStripButton>("toolStripStopAT").Available);
        Assert.False(Field<ToolStripButton>("toolStripBackTest").Available);
        Assert.False(m_form.RTProgressWindow.IsHidden);
        Assert.False(m_form.MainController.Commands.GetCommand(DormeMex.commands.UICommandID.BackTest).Enabled);

        // The BT progress category with null brings the mode back to DEFAULT and hides the RT
        // items and the progress window again.
        notifier.Notify(ChangesCategory.BTProgressChangesCategory, null);
        Assert.Equal(Mode.DEFAULT, m_form.Environment.CurrentMode);
        Assert.False(progress.Available);
        Assert.False(atopt.Available);
        Assert.True(Field<ToolStripButton>("toolStripBackTest").Available);
        Assert.True(m_form.RTProgressWindow.IsHidden);
    }
}
