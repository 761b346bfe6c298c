/*
 * Builds the main window's command table, where each UI command id gets an enable test and an
 * action. Most actions call the form's workspace manager, its portfolio manager or one of its
 * docking windows. The enable tests read the environment's current mode, so the editing and
 * back-testing commands are live only in the default mode, and the run windows only in RT or AT
 * mode. Actions that change what the tests see, such as a back-test, an optimization or a
 * workspace change, call Refresh on the table so bound menus and toolbars update. Starting and
 * stopping a real-time run goes through the adapter's portfolio manager and then the environment's
 * change notifier, which other windows follow.
 */
using System;
using DormeMex.commands;
using PMAdapterInterface;
using PMAdapterInterface.environment;

namespace DormeMex.controllers
{
    /// <summary>
    /// Builds the commands of the main window: when each is enabled, and what it does.
    /// </summary>
    public class MainController
    {
        readonly MainForm m_form;
        readonly Commands m_commands = new Commands();

        public MainController(MainForm form)
        {
            m_form = form;
            // The three shared enable tests: always; the default mode, the only one where the
            // portfolio is edited and back-tested; and either the RT or the AT mode.
            Func<bool> always = () => true;
            Func<bool> backTesting = () => m_form.Environment.CurrentMode == Mode.DEFAULT;
            Func<bool> running = () => m_form.Environment.IsCurrentModeATorRT;

            m_commands.Add(UICommandID.NewPortfolio, backTesting, () => m_form.WorkspaceManager.CreateWorkspace(WspCreateType.New));
            m_commands.Add(UICommandID.LoadPortfolio, backTesting, () => m_form.WorkspaceManager.CreateWorkspace(WspCreateType.Load));
            // Save is live in any mode, but only while there is a workspace with unsaved changes.
            // Workspace.Save clears Changed and refreshes the commands, so Save turns off again
            // after saving.
            m_commands.Add(UICommandID.SavePortfolio, () => m_form.Wsp != null && m_form.Wsp.Changed, () => m_form.WorkspaceManager.SaveWorkspace());
            m_commands.Add(UICommandID.SavePortfolioAs, backTesting, () => m_form.WorkspaceManager.SaveWorkspaceAs());
            m_commands.Add(UICommandID.ExitApp, always, () => m_form.WorkspaceManager.ExitApp());
            m_commands.Add(UICommandID.ViewDataRange, always, () => m_form.DataRangeWindow.Show());
            m_commands.Add(UICommandID.ViewStrategyTree, always, () => m_form.TreeWindow.Show());
            m_commands.Add(UICommandID.ViewSymbolList, always, () => m_form.GridWindow.Show());
            m_commands.Add(UICommandID.ViewPortfolioSettings, always, () => m_form.PortfolioSettingsWindow.Show());
            // The report commands are live once the manager holds a report, which is why BackTest
            // and Optimize refresh the commands after running.
            m_commands.Add(UICommandID.ShowPerformanceReport, () => m_form.PortfolioManager.PerformanceReport != null, ShowPerformanceReport);
            m_commands.Add(UICommandID.ShowOptimizationReport, () => m_form.PortfolioManager.OptimizationReport != null, ShowOptimizationReport);
            m_commands.Add(UICommandID.ViewRTProgress, running, () => m_form.RTProgressWindow.Show());
            m_commands.Add(UICommandID.ViewATOPT, () => m_form.Environment.CurrentMode == Mode.AT, () => m_form.ATOPTWindow.Show());
            m_commands.Add(UICommandID.ViewPortfolioGraph, running, () => m_form.RTGraphWindow.Show());
            m_commands.Add(UICommandID.ViewPortfolioGraphSettings, running, () => m_form.RTGraphPropertiesWindow.Show());
            // The static switch on MainForm can keep the strategy details window off even during a
            // run.
            m_commands.Add(UICommandID.ViewStrategyDetails, () => !MainForm.strategy_details_disabled && running(), () => m_form.StrategyDetailsWindow.Show());
            m_commands.Add(UICommandID.AddStrategy, backTesting, AddStrategy);
            // Refresh comes after the run so the report commands see the new PerformanceReport or
            // OptimizationReport.
            m_commands.Add(UICommandID.BackTest, backTesting, () => { Manager.BackTest(); m_commands.Refresh(Manager); });
            m_commands.Add(UICommandID.Optimize, backTesting, () => { Manager.Optimize(); m_commands.Refresh(Manager); });
            m_commands.Add(UICommandID.RTBackTest, backTesting, () => StartRT(Mode.RT));
            m_commands.Add(UICommandID.AutoTrade, backTesting, () => StartRT(Mode.AT));
            // Stops the run, then posts the BT progress category with no data; the ATOPT window
            // stops following the run on that category.
            m_commands.Add(UICommandID.FinishRT, running, () =>
            {
                Manager.StopRT();
                Notify(ChangesCategory.BTProgressChangesCategory, null);
            });
            // The symbol grid's commands come with its view (views.GridView).
            // The about box opens from its menu item's own click handler.
            m_commands.Add(UICommandID.HelpAbout, always, () => { });

            // Any workspace change refreshes every command, so the menu and toolbar items bound to
            // them update their enabled state.
            m_form.Environment.EventsGenerators.GetGenerator(EventsID.WspChangedEvID).Generated += _ => m_commands.Refresh(m_form.PortfolioManager);
        }

        /// <summary>Adds a strategy the engine offers, with the symbols given for it.</summary>
        void AddStrategy()
        {
            using (var dlg = new windows.AddStrategyDlg())
            {
                // Cancel, or OK with nothing selected in the list, returns here, so nothing is
                // added and the workspace is not marked changed.
                if (dlg.ShowDialog(m_form) != System.Windows.Forms.DialogResult.OK || dlg.Strategy == null)
                    return;
                var strategy = new PMAdapterInterface.portfolio.PortfolioStrategy { Name = dlg.Strategy };
                strategy.Symbols.AddRange(dlg.Symbols);
                m_form.PortfolioManager.Strategies.Add(strategy);
            }
            // Reached only when a strategy was added, after the dialog has been disposed.
            m_form.WspChanged();
        }

        /// <summary>
        /// The form's portfolio manager cast to the adapter's PortfolioManager, whose BackTest,
        /// Optimize, StartRT and StopRT these commands call.
        /// </summary>
        PortfolioManagerAdapter.PortfolioManager Manager
        {
            get { return (PortfolioManagerAdapter.PortfolioManager)m_form.PortfolioManager; }
        }

        /// <summary>A real-time run starts; the RT progress category switches the window to its mode.</summary>
        void StartRT(Mode mode)
        {
            Manager.StartRT(mode);
            // The mode rides along as the notification data, and the ATOPT window follows the run
            // only when that mode is AT.
            Notify(ChangesCategory.RTProgressChangesCategory, mode);
        }

        void ShowPerformanceReport()
        {
            // Builds plain text in this order: the data range; capital, net profit and max
            // drawdown in the currency's sign with two decimals; the trade count; then one
            // net-profit line per key of NetProfitBy. The cast requires the report to be the
            // engine's Result.
            var result = (PortfolioEngine.Result)Manager.PerformanceReport;
            string sign = Manager.PortfolioProperties.Currency.ValueSign;
            var text = new System.Text.StringBuilder();
            text.AppendFormat("Data range: {0:d} - {1:d}\r\n", Manager.DataRange.From, Manager.DataRange.To);
            text.AppendFormat("Initial capital: {0} {1:N2}\r\nNet profit: {0} {2:N2}\r\nMax drawdown: {0} {3:N2}\r\nTrades: {4}\r\n\r\n",
                sign, result.Capital, result.NetProfit, result.MaxDrawdown, result.Trades.Count);
            foreach (var leg in result.NetProfitBy)
                text.AppendFormat("{0}: {1} {2:N2}\r\n", leg.Key, sign, leg.Value);
            new windows.ReportForm("Performance report", text.ToString()).Show();
        }

        void ShowOptimizationReport()
        {
            var result = (PortfolioEngine.OptimizationResult)Manager.OptimizationReport;
            string sign = Manager.PortfolioProperties.Currency.ValueSign;
            var text = new System.Text.StringBuilder();
            // One block per strategy: first its best length from the result, then each tested
            // length with its net profit, indented by two spaces.
            foreach (var strategy in result.NetProfitByLength)
            {
                text.AppendFormat("{0}: best length {1}\r\n", strategy.Key, result.BestLength(strategy.Key));
                foreach (var length in strategy.Value)
                    text.AppendFormat("  length {0}: net profit {1} {2:N2}\r\n", length.Key, sign, length.Value);
            }
            new windows.ReportForm("Optimization report", text.ToString()).Show();
        }

        /// <summary>
        /// Posts a change category and its data through the environment's notifier to every
        /// subscriber of that category.
        /// </summary>
        void Notify(ChangesCategory category, object data)
        {
            m_form.Environment.ChangesNotifier.Notify(category, data);
        }

        public Commands Commands { get { return m_commands; } }
    }
}
