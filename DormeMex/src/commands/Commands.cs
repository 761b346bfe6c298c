/*
 * Keeps a table of UI commands by id, each pairing a test of whether it can run now with the
 * action to run. Callers register commands with Add and fetch them with GetCommand, and Refresh
 * raises Refreshed so that menus and toolbars can read Enabled again.
 */
using System;
using System.Collections.Generic;
using PMAdapterInterface;
using PMAdapterInterface.environment;

namespace DormeMex.commands
{
    public enum UICommandID
    {
        NewPortfolio, LoadPortfolio, SavePortfolio, SavePortfolioAs, ExitApp,
        ViewDataRange, ViewStrategyTree, ViewSymbolList, ViewPortfolioSettings,
        ShowPerformanceReport, ShowOptimizationReport,
        ViewRTProgress, ViewATOPT, ViewPortfolioGraph, ViewPortfolioGraphSettings, ViewStrategyDetails,
        AddStrategy, BackTest, Optimize, RTBackTest, AutoTrade, FinishRT,
        CopyByHotkey, PasteByHotkey, CopyGridSymbolsToClipboard, PasteGridSymbolsFromClipboard,
        GridSelectAllStrategySymbols, GoToFirstStrategyRow, GoToEndStrategyRow,
        HelpAbout
    }

    /// <summary>A command: whether it can be done now, and doing it.</summary>
    public class UICommand
    {
        readonly Func<bool> m_enabled;
        readonly Action m_do;

        public UICommand(Func<bool> enabled, Action action)
        {
            m_enabled = enabled;
            m_do = action;
        }

        /// <summary>
        /// The test is called on every read, so the answer reflects the current state and is never
        /// cached.
        /// </summary>
        public bool Enabled { get { return m_enabled(); } }

        /// <summary>Does the command if it is enabled.</summary>
        public void Do()
        {
            // The test is checked again at call time, so a command reached through a hotkey while
            // disabled does nothing.
            if (Enabled)
                m_do();
        }
    }

    /// <summary>The program's commands; Refresh tells those that show them to update.</summary>
    public class Commands
    {
        readonly Dictionary<UICommandID, UICommand> m_commands = new Dictionary<UICommandID, UICommand>();

        public event EventHandler Refreshed;

        public void Add(UICommandID id, Func<bool> enabled, Action action)
        {
            // Adding an id that already exists replaces its command.
            m_commands[id] = new UICommand(enabled, action);
        }

        public UICommand GetCommand(UICommandID id)
        {
            // Throws KeyNotFoundException for an id that was never added.
            return m_commands[id];
        }

        public void Refresh(IPortfolioManager manager)
        {
            // With no subscribers, Refresh does nothing.
            if (Refreshed != null)
                Refreshed(this, EventArgs.Empty);
        }
    }
}
