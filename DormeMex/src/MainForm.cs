/*
 * Runs the main docking window of a portfolio back-testing tool, which hosts one workspace at a
 * time. MainForm_Load checks activation and restores the saved window geometry. MainForm_Shown
 * then queues FinalConstruct, which creates or loads the workspace through CreateWorkspaceImpl.
 * That call builds, in order, the environment, the workspace, the controller, the docked windows
 * and their views, the menu and toolbar command bindings, the change subscriptions and the saved
 * layout. Subscriptions to RT and BT progress switch the form between default, RT and AT modes by
 * showing or hiding the RT windows and menu items. Closing or switching workspaces runs the save
 * prompts, then CloseWorkspace, which saves the layout and then disposes every per-workspace
 * object through ResetWorkspace.
 */
namespace DormeMex
{
    using System;
    using System.Windows.Forms;
    using System.IO;
    using System.Collections.Generic;
    using System.Text;
    using System.Globalization;
    using WeifenLuo.WinFormsUI.Docking;
    using DormeMex.commands;
    using DormeMex.controllers;
    using DormeMex.managers;
    using Common;
    using System.Threading;
    using DormeMex.windows.DataSourceSettings;
    using DormeMex.views;
    using DormeMex.Persist;
    using DormeMex.windows;
    using DormeMex.menus;
    using DormeMex.Strings;
    using PortfolioCommon.dialogs.controls;
    using DormeMex.windows.PortfolioSettings;
    using PMAdapterInterface.portfolio;
    using PMAdapterInterface.environment;
    using PortfolioCommon;
    using PMAdapterInterface;
    using PortfolioManagerAdapter;
    using System.Diagnostics.CodeAnalysis;    

    public partial class MainForm : Form, IMenuHolder, IUIEnvironment, IWorkspaceManager, IVerificator
    {
        ////////////////////////////////////////////////////
        // fields
        private MenuUpdatable fileMenu;
        /// <summary>
        /// The four menu groups and the toolbar are built for each workspace by the Bind methods
        /// and disposed by ResetWorkspace, so they are null between workspaces.
        /// </summary>
        private MenuUpdatable viewMenu;
        private MenuUpdatable portfolioMenu;
        private MenuUpdatable helpMenu;
        private ToolBarUpdatable toolbar;
        /// <summary>
        /// Created anew by every CreateWorkspaceImpl call and disposed by ResetWorkspace; the
        /// public Environment property returns this instance.
        /// </summary>
        private PortfolioCommon.Environment environment;
        /// <summary>
        /// Holds the command table that the menus, the toolbar, the save prompts and CanClose look
        /// up by UICommandID; it is recreated with each workspace.
        /// </summary>
        private MainController mainController;
        /// <summary>
        /// The only per-form object that outlives workspaces: it is activated in MainForm_Load and
        /// disposed on both paths of MainForm_FormClosing.
        /// </summary>
        private readonly PortfolioManagerSite portfolio_site = new PortfolioManagerSite();

        /// <summary>
        /// The open workspace, or null after ResetWorkspace; CloseWorkspace tests it to decide
        /// whether there is a layout to save.
        /// </summary>
        private Workspace wsp;

        /// <summary>
        /// These docked windows are created in CreateWorkspaceImpl, and GetContentFromPersistString
        /// maps saved layout entries back to these exact instances.
        /// </summary>
        private TreeWindow treeWindow;
        private GridWindow gridWindow;

        private DormeMex.windows.RTProgressWindow rtProgressWindow;
        private GraphWnd graphWnd;
        private DormeMex.windows.RTGraphPropertiesWindow rtGraphProperties;
        private DormeMex.windows.RTGraphForm rtGraphWindow;

        private DataRangeWindow dataRangeWindow;
        private PortfolioSettingsWindow portfolioSettingsWindow;
        private DormeMex.windows.ATOPT atoptWindow;
        private DormeMex.windows.StrategyDetails stratdetWindow;

        /// <summary>
        /// The active document found when a layout is loaded; MainForm_Shown activates it.
        /// </summary>
        private IDockContent activeContent;
        private GridView gridView;
        private DormeMex.views.TreeView treeView;
        /// <summary>
        /// Set in LoadFormAndContentLayout; LoadLayoutImpl reuses it, so it must run after that
        /// method.
        /// </summary>
        private DeserializeDockContent m_deserializeDockContent;
        /// <summary>
        /// Persisted layout store with separate slots: GUISettings for the default layout,
        /// RTGUISettings for graph and RT window data, and RT and AT layout slots.
        /// </summary>
        private readonly PortfolioGUISettings portfolioGUISettings = new PortfolioGUISettings();

        internal const bool strategy_details_disabled = true;

        /// <summary>
        /// Limits the error recovery in CreateWorkspaceImpl to one fallback attempt; a failure
        /// while it is set is rethrown.
        /// </summary>
        private bool isRestoring;
        /// <summary>
        /// Set when activation fails in MainForm_Load; MainForm_FormClosing then skips the stop and
        /// save prompts.
        /// </summary>
        private bool m_bAuthRejected = false;
        // fields
        ////////////////////////////////////////////////////

        
        public MainForm()
        {
            // The UI culture is set before InitializeComponent, because ApplyResources looks up
            // localized texts and layout values through the ComponentResourceManager for the
            // current UI culture.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;
            InitializeComponent();
            // The docking panel needs its theme before any window is shown in it.
            panel1.Theme = new DockPanelTheme.PlainTheme();
        }



        #region Command Binding
        ////////////////////////////////////////////////////
        // Command Binding

        private void BindCommandsToMenus()
        {
            // Each MenuUpdatable ties menu items to command IDs in the controller's table. This
            // needs mainController and Environment to exist, which is why only CreateWorkspaceImpl
            // calls it, after both are built.
            fileMenu = new MenuUpdatable(Environment, mainController.Commands, menuStrip1);
            fileMenu.RegisterItem(newToolStripMenuItem, UICommandID.NewPortfolio);
            fileMenu.RegisterItem(savePortfolioToolStripMenuItem, UICommandID.SavePortfolio);
            fileMenu.RegisterItem(savePortfolioAsToolStripMenuItem, UICommandID.SavePortfolioAs);
            fileMenu.RegisterItem(loadPorToolStripMenuItem, UICommandID.LoadPortfolio);
            fileMenu.RegisterItem(exitToolStripMenuItem, UICommandID.ExitApp);
            
            viewMenu = new MenuUpdatable(Environment, mainController.Commands, menuStrip1);
            viewMenu.RegisterItem(dataRangeToolStripMenuItem, UICommandID.ViewDataRange);
            viewMenu.RegisterItem(strategyTreeToolStripMenuItem, UICommandID.ViewStrategyTree);
            viewMenu.RegisterItem(symbolListToolStripMenuItem, UICommandID.ViewSymbolList);
            viewMenu.RegisterItem(portfolioSettingsToolStripMenuItem, UICommandID.ViewPortfolioSettings);
            viewMenu.RegisterItemUpdateOnShow(viewPerformanceReportToolStripMenuItem1, UICommandID.ShowPerformanceReport);
            viewMenu.RegisterItemUpdateOnShow(viewOptimizationReportToolStripMenuItem1, UICommandID.ShowOptimizationReport);
            viewMenu.RegisterItem(portfolioRTStripMenuItem, UICommandID.ViewRTProgress);
            viewMenu.RegisterItem(OPTtoolStripMenuItem, UICommandID.ViewATOPT);
            viewMenu.RegisterItem(RTGraphtoolStripMenuItem, UICommandID.ViewPortfolioGraph);
            viewMenu.RegisterItem(GraphPropertiestoolStripMenuItem, UICommandID.ViewPortfolioGraphSettings);
            viewMenu.RegisterItem(StratDettoolStripMenuItem, UICommandID.ViewStrategyDetails);
            
            // The RT/AT group starts hidden because a new workspace begins in default mode;
            // UpdateMenuVisible changes these same five items when the mode changes.
            toolStripRTGroupSeparator.Visible = false;
            portfolioRTStripMenuItem.Visible = false;
            OPTtoolStripMenuItem.Visible = false;
            RTGraphtoolStripMenuItem.Visible = false;
            GraphPropertiestoolStripMenuItem.Visible = false;
            
            portfolioMenu = new MenuUpdatable(Environment, mainController.Commands, menuStrip1);
            portfolioMenu.RegisterItem(addStrategyToolStripMenuItem1, UICommandID.AddStrategy);
            portfolioMenu.RegisterItem(runBackTestingToolStripMenuItem, UICommandID.BackTest);
            portfolioMenu.RegisterItem(runOptimizationToolStripMenuItem, UICommandID.Optimize);
            portfolioMenu.RegisterItem(RunRTBackTestingToolStripMenuItem, UICommandID.RTBackTest);
            portfolioMenu.RegisterItem(RunAutoTradingToolStripMenuItem, UICommandID.AutoTrade);
            portfolioMenu.RegisterItem(FinishToolStripMenuItem, UICommandID.FinishRT);
            portfolioMenu.RegisterItem(copyToolStripMenuItem, UICommandID.CopyByHotkey);
            portfolioMenu.RegisterConditionalCommandItem(pasteToolStripMenuItem, UICommandID.PasteByHotkey);
            portfolioMenu.RegisterConditionalCommandItem(selectAllStToolStripMenuItem, UICommandID.GridSelectAllStrategySymbols);
            portfolioMenu.RegisterConditionalCommandItem(goToFirstStrategyRowToolStripMenuItem, UICommandID.GoToFirstStrategyRow);
            portfolioMenu.RegisterConditionalCommandItem(goToLastStrategyRowToolStripMenuItem, UICommandID.GoToEndStrategyRow);
            
            helpMenu = new MenuUpdatable(Environment, mainController.Commands, menuStrip1);
            helpMenu.RegisterItem(aboutBraravexPortfolioBacktesterToolStripMenuItem, UICommandID.HelpAbout);
        }


        private void UnbindCommandsToMenus()
        {
            // ResetObject does nothing for a null field, so unbinding before any binding, or
            // unbinding twice, just leaves the fields null.
            ResetObject(ref fileMenu);
            ResetObject(ref viewMenu);
            ResetObject(ref portfolioMenu);
            ResetObject(ref helpMenu);
        }        

        private void BindCommandsToToolbar()
        {
            // Buttons registered with a Mode are tied to that mode. Both stop buttons run
            // FinishRT, but one is registered for RT and the other for AT, so each mode has its
            // own stop button.
            toolbar = new menus.ToolBarUpdatable(Environment, mainController.Commands, this);
            toolbar.RegisterItem(toolStripNew, UICommandID.NewPortfolio);
            toolbar.RegisterItem(toolStripSplitLoad, UICommandID.LoadPortfolio);
            toolbar.RegisterItem(toolStripSave, UICommandID.SavePortfolio);
            toolbar.RegisterItem(toolStripBackTest, UICommandID.BackTest, Mode.DEFAULT);
            toolbar.RegisterItem(toolStripOptimize, UICommandID.Optimize, Mode.DEFAULT);
            toolbar.RegisterItem(toolStripRTBackTest, UICommandID.RTBackTest, Mode.DEFAULT);
            toolbar.RegisterItem(toolStripAT, UICommandID.AutoTrade, Mode.DEFAULT);
            toolbar.RegisterItem(toolStripStopRT, UICommandID.FinishRT, Mode.RT);
            toolbar.RegisterItem(toolStripStopAT, UICommandID.FinishRT, Mode.AT);
            toolbar.RegisterItem(toolStripViewBackTest, UICommandID.ShowPerformanceReport);
            toolbar.RegisterItem(toolStripViewOptimize, UICommandID.ShowOptimizationReport, Mode.DEFAULT);
            // Puts the toolbar into default mode, matching the mode a newly created workspace
            // starts in.
            toolbar.SetMode(Mode.DEFAULT);
        }

        private void UnbindCommandsToToolbar()
        {
            ResetObject(ref toolbar);
        }

        private void toolStripMenuRecentPortfolio_DropDownOpening(object sender, System.EventArgs e)
        {
            // The list is rebuilt each time the submenu opens, so it reflects the workspace's
            // recent list and the current mode at that moment.
            processRecentMenu(toolStripMenuRecentPortfolio.DropDownItems);
        }

        /// <summary>
        /// Clears the given collection and adds one item per recent entry: the key becomes the text
        /// and the value becomes the Tag that ItemOnClick reads as a file path. Items are disabled
        /// while AT or RT runs, so the workspace cannot be swapped mid-run. An empty dictionary
        /// gives one disabled placeholder item. This reads wsp, so a workspace must be open.
        /// </summary>
        public void processRecentMenu(System.Windows.Forms.ToolStripItemCollection recentMenu)
        {
            recentMenu.Clear();

            Dictionary<string, string> recentDictionary = wsp.RecentList.RecentPortfolios;
            foreach (KeyValuePair<string, string> kvp in recentDictionary)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(kvp.Key) 
                { Enabled = !this.Environment.IsCurrentModeATorRT };
                menuItem.Click += new EventHandler(ItemOnClick);
                menuItem.Tag = kvp.Value;
                recentMenu.Add(menuItem);
            }

            // The count is checked after the loop, so the placeholder appears only when the
            // dictionary added nothing.
            if (recentMenu.Count == 0)
            {
                ToolStripMenuItem tmpMenuItem = new ToolStripMenuItem()
                { Enabled = false, Text = PortfolioCommon.Properties.Resources.MainForm_toolStripMenuRecentPortfolio_DropDownOpening__Empty_ };
                recentMenu.Add(tmpMenuItem);
            }
        }

        private void ItemOnClick(object sender, EventArgs eventArgs)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            string path = (string)item.Tag;
            // The file is checked at click time, because it may have moved or been deleted since
            // the list was built; a null Tag also takes the error branch.
            if (path != null && File.Exists(path))
            {
                // Order matters: SaveOnCreate queries the current controller's Save command, and
                // CloseWorkspace disposes that controller before the new workspace is created.
                SaveOnCreate();
                CloseWorkspace();
                CreateWorkspaceImpl(WspCreateType.Load, path);
            }
            else
            {
                string message = ResourceStr.ErrorNotExistWorkspaceFile;
                ProductPathInfo.ProductPathInfo.MessageBox(message);
                // The missing path is reported back to the recent list after the message is shown.
                wsp.RecentList.OnWspNotExist(path);
            }
        }


        ////////////////////////////////////////////////////
        // Command Binding
        #endregion

        #region FormCreation

        private void FinalConstruct()
        {
            // get default Workspace passed through CommandLine
            string[] comLine = System.Environment.GetCommandLineArgs();

            // Argument 0 is the executable path. No further argument creates a new workspace, and
            // the first one is loaded as a workspace file.
            if (comLine.Length == 1)
            {
                CreateWorkspaceImpl(WspCreateType.New, null);
            }
            else
            {
                CreateWorkspaceImpl(WspCreateType.Load, comLine[1]);
            }
            // Runs after the workspace exists, because the dialog result is written into that
            // workspace's portfolio properties.
            AskForDefaultCurrency();

            // gridWindow can be null here if workspace creation failed and ResetWorkspace cleared
            // the windows.
            if (gridWindow != null)
                gridWindow.Focus();
        }

        private void AskForDefaultCurrency()
        {
            // Asked only while no default currency is stored. The chosen value is saved as the
            // default so later starts skip the dialog, applied to the current portfolio, and
            // broadcast as a PortfolioProperties change so subscribers refresh.
            if (PrefCurrency.DefaultIsEmpty)
            {
                using DefaultCurrencyDlg dlg = new DefaultCurrencyDlg(
                    PortfolioManager.PortfolioProperties, Environment);
                
                dlg.ShowDialog(this);
                PrefCurrency.SaveAsDefault(dlg.Currency);
                PortfolioManager.PortfolioProperties.Currency.Value = dlg.Currency;
                Environment.ChangesNotifier.Notify(ChangesCategory.PortfolioProperties, PortfolioManager.PortfolioProperties);
            }
        }

        public void DefaultSymbolInfoChangeHandler(object data)
        {
            // Subscribed to DefaultSymbolInfo changes; the payload is ignored and the status line
            // is read again from the workspace.
            UpdateStatusLine();
        }

        public void WorkspaceNameChangeHandler(object data)
        {
            // The caption is built as product name plus a resource text plus workspace name. The
            // name is also copied into the environment. The method is called once directly after
            // creation, with null data, and later by the notifier.
            this.Text = ProductPathInfo.ProductPathInfo.ProductName + Properties.Resources.MainFormPortfolio_Backtester + Wsp.Name;
            environment.WspName = Wsp.Name;
        }

        private void UpdateStatusLine()
        {
            // Shows the data feed taken from the workspace's default symbol settings, so wsp must
            // be set.
            toolStripStatusLabel1.Text = Properties.Resources.activeDataSource + Wsp.PortfolioManager.DefaultSymbolInfo.Defaults.DataFeed;
        }

        /// <summary>
        /// Restores the dock layout and the window geometry from GUISettings. If nothing is stored,
        /// or any step of the restore throws, it falls back to LoadDefaultLayout. It runs once from
        /// MainForm_Load before any workspace windows exist, and again from LoadLayout after they
        /// are created.
        /// </summary>
        private void LoadFormAndContentLayout()
        {
            m_deserializeDockContent = new DeserializeDockContent(GetContentFromPersistString);
            PortfolioGUISettingsData settings = portfolioGUISettings.GUISettings;
            if (settings != null)
            {
                try
                {
                    // The bytes are the Unicode XML written by StoreGUISettingsData or SaveLayout.
                    MemoryStream ms = new MemoryStream(settings.dockLayout);
                    panel1.LoadFromXml(ms, m_deserializeDockContent);
                    // Remembered so that MainForm_Shown can activate it once the form is visible.
                    activeContent = panel1.ActiveDocument;
                    
                    // windows settings
                    this.Size = settings.mainFormRect.Size;
                    this.DesktopLocation = settings.mainFormRect.Location;
                    this.WindowState = settings.windowState;
                    // A saved minimized state is restored as Normal, so the window does not open
                    // minimized.
                    if (this.WindowState == FormWindowState.Minimized)
                        this.WindowState = FormWindowState.Normal;
                    // gridView is null on the early call from MainForm_Load, before any workspace
                    // exists.
                    if (gridView != null)
                        gridView.TuneSizes();
                }
                catch (Exception)
                {
                    LoadDefaultLayout();
                }
            }
            else
            {
                LoadDefaultLayout();
            }
        }

        private void LoadLayout()
        {
            // The main layout comes first; then the RT data restores the graph line styles and the
            // ATOPT and strategy-details layouts. If there is no RT data, or it throws, the RT
            // windows are docked at default positions instead. In either case the final hide call
            // stops them and leaves them created but hidden for default mode.
            LoadFormAndContentLayout();
            try
            {
                RTGUISettings rt_settings = portfolioGUISettings.RTGUISettings;
                if (rt_settings != null)
                {
                    // The setter forwards to rtGraphProperties, so the properties window must
                    // already exist, which CreateWorkspaceImpl ensures before calling LoadLayout.
                    this.PerformanceLineStyles = rt_settings.graph_properties;
                    atoptWindow.LayoutPersistData = rt_settings.ATOPTLayout;
                    stratdetWindow.LayoutPersistData = rt_settings.StrategyDetailsLayout;
                }
                else
                {
                    ShowRTdefaultLocation();
                }
            }
            catch (Exception)
            {
                ShowRTdefaultLocation();
            }

            // 'rt progress' window shouldn't be in the beginning but it should be created
            this.HideRTProgressWindow();
        }

        private void ShowRTdefaultLocation()
        {
            // Docks the ATOPT, graph host and progress windows as documents in the main panel,
            // with graph properties auto-hidden on the left. graphWnd is shown before its
            // DockPanel property is used as the target for the graph form and properties.
            atoptWindow.Show(panel1, DockState.Document);

            graphWnd.Show(panel1, DockState.Document);
            rtGraphWindow.Show(graphWnd.DockPanel, DockState.Document);
            rtGraphProperties.Show(graphWnd.DockPanel, DockState.DockLeftAutoHide);
            rtProgressWindow.Show(panel1, DockState.Document);
        }

        /// <summary>
        /// DEFAULT hides the whole RT group. RT shows the progress item with its RT caption plus
        /// graph and graph settings, but keeps OPT hidden. AT shows all of them, with the AT
        /// caption. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateMenuVisible(Mode mode)
        {
            switch (mode)
            {
                case Mode.DEFAULT:
                    toolStripRTGroupSeparator.Visible = false;
                    portfolioRTStripMenuItem.Visible = false;
                    OPTtoolStripMenuItem.Visible = false;
                    RTGraphtoolStripMenuItem.Visible = false;
                    GraphPropertiestoolStripMenuItem.Visible = false;
                    break;
                case Mode.RT:
                    toolStripRTGroupSeparator.Visible = true;
                    portfolioRTStripMenuItem.Visible = true;
                    // One menu item serves both modes, so its caption is swapped instead of using
                    // two items.
                    portfolioRTStripMenuItem.Text = ResourceStr.RTProgressMenu;
                    OPTtoolStripMenuItem.Visible = false;
                    RTGraphtoolStripMenuItem.Visible = true;
                    GraphPropertiestoolStripMenuItem.Visible = true;
                    break;
                case Mode.AT:
                    toolStripRTGroupSeparator.Visible = true;
                    portfolioRTStripMenuItem.Visible = true;
                    portfolioRTStripMenuItem.Text = ResourceStr.ATProgressMenu;
                    OPTtoolStripMenuItem.Visible = true;
                    RTGraphtoolStripMenuItem.Visible = true;
                    GraphPropertiestoolStripMenuItem.Visible = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        /// <summary>
        /// Called from the RT-progress subscription after the mode has already been switched, so
        /// the current layout is saved to the default slot before RT windows rearrange the panel.
        /// The ATOPT window is added only in AT mode. Then the progress and graph windows are
        /// started for the current mode and portfolio, and the RT or AT layout loader runs.
        /// </summary>
        public void ShowRTProgressWindow()
        {
            if (this.Environment.IsCurrentModeATorRT)
            {
                this.SaveBTLayout();
            }

            // Form and dock panel layout are suspended while several windows are shown and docked,
            // and resumed at the end so layout runs once.
            this.SuspendLayout();
            panel1.SuspendLayout();

            if (this.Environment.CurrentMode == Mode.AT)
            {
                atoptWindow.DockHandler.Show();
            }
            // prepare 'rt progress' window
            this.rtProgressWindow.StartRT(Environment.CurrentMode, PortfolioManager);

            // The portfolio currency sign is handed to the graph together with the current line
            // styles.
            string valueSign = PortfolioManager.PortfolioProperties.Currency.ValueSign;
            this.rtGraphWindow.StartRT(PortfolioManager, this.PerformanceLineStyles, valueSign);
            graphWnd.DockHandler.Show();
            // The graph host is docked as Fill into the grid window's pane at index
            // Contents.Count, i.e. after its existing tabs, so the grid window must already be
            // shown in a pane.
            graphWnd.DockHandler.DockTo(GridWindow.Pane, DockStyle.Fill, GridWindow.Pane.Contents.Count);
            rtGraphWindow.Show(graphWnd.DockPanel, DockState.Document);
            rtGraphProperties.Show(graphWnd.DockPanel, DockState.DockLeftAutoHide);
            this.rtGraphProperties.ExpandAllItems();

            rtProgressWindow.DockHandler.Show();
            // Mode.DEFAULT matches no case and loads nothing here.
            switch (this.Environment.CurrentMode)
            {
                case Mode.RT:
                    LoadRTLayout();
                    break;
                case Mode.AT:
                    LoadATLayout();
                    break;
            }

            // The dock panel resumes layout for all its windows before the form itself resumes.
            panel1.ResumeLayout(true, true);
            this.ResumeLayout(true);

        }

        /// <summary>
        /// Stops the RT feeds of the progress and graph windows, then hides the RT and AT windows
        /// without disposing them, so they can be shown again. Null checks are needed because
        /// LoadLayout and ResetWorkspace also call this, and some windows may not exist at that
        /// point.
        /// </summary>
        public void HideRTProgressWindow()
        {
            if (rtProgressWindow != null && rtGraphWindow != null)
            {
                rtProgressWindow.StopRT();
                rtGraphWindow.StopRT();

                rtProgressWindow.Hide();
                if (rtGraphProperties != null)
                    rtGraphProperties.Hide();
                rtGraphWindow.Hide();

                rtGraphWindow.Hide();
                graphWnd.Hide();
            }
            if (atoptWindow != null)
                atoptWindow.Hide();
            if (stratdetWindow != null)
                stratdetWindow.Hide();

            this.SuspendLayout();
            LoadBTLayout();
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Tree docked left, data range as a document, grid below it with 0.6 of the data range
        /// pane, portfolio settings to its right with half the width, then data range activated.
        /// When called from MainForm_Load there are no workspace windows, so only the centring step
        /// runs before the early return.
        /// </summary>
        private void LoadDefaultLayout()
        {
            // обработка сообщения - центрирование главного окна
            // без этой строки, свойство DeskTopLocation начинает 
            // конфликтовать с другими вызовами
            CenterToScreen();

            if (treeWindow == null)
                return;
            treeWindow.Show(panel1, DockState.DockLeft);
            dataRangeWindow.Show(panel1, DockState.Document);
            gridWindow.Show(dataRangeWindow.Pane, DockAlignment.Bottom, 0.6);
            portfolioSettingsWindow.Show(dataRangeWindow.Pane, DockAlignment.Right, 0.5);
            dataRangeWindow.Activate();
        }

        /// <summary>
        /// Delegates to the grid view; the value is stored as gridControlWidth in the saved
        /// settings.
        /// </summary>
        private int GetGridWidth()
        {
            return gridView.GetGridWidth();
        }

        /// <summary>
        /// Captures window state, geometry and the dock layout as Unicode XML bytes. When maximized
        /// or minimized it stores RestoreBounds instead of the current bounds: a maximized window
        /// whose normal bounds are 800x600 at (100,100) stores 800x600 at (100,100) with state
        /// Maximized, which LoadFormAndContentLayout reapplies in that order.
        /// </summary>
        private PortfolioGUISettingsData StoreGUISettingsData()
        {
            PortfolioGUISettingsData data = new PortfolioGUISettingsData();
            FormWindowState wstate = this.WindowState;
            data.windowState = wstate;
            if (wstate == FormWindowState.Normal)
            {
                data.mainFormRect.Size = this.Size;
                data.mainFormRect.Location = this.Location;
            }
            else
            {
                data.mainFormRect.Size = this.RestoreBounds.Size;
                data.mainFormRect.Location = this.RestoreBounds.Location;
            }
            data.gridControlWidth = GetGridWidth();
            MemoryStream ms = new MemoryStream();
            panel1.SaveAsXml(ms, Encoding.Unicode);
            data.dockLayout = ms.ToArray();
            return data;
        }

        /// <summary>
        /// Writes the snapshot into the GUISettings slot, the same slot LoadFormAndContentLayout
        /// reads at start-up, and persists immediately.
        /// </summary>
        private void SaveBTLayout()
        {
            PortfolioGUISettingsData data = StoreGUISettingsData();

            portfolioGUISettings.GUISettings = data;
            portfolioGUISettings.Save();
        }
        /// <summary>
        /// Same snapshot, stored in the RT slot instead of the default one.
        /// </summary>
        private void SaveRTLayout()
        {
            PortfolioGUISettingsData data = StoreGUISettingsData();
            portfolioGUISettings.RTLayoutSettings = data;
            portfolioGUISettings.Save();
        }
        /// <summary>
        /// Same snapshot, stored in the AT slot.
        /// </summary>
        private void SaveATLayout()
        {
            PortfolioGUISettingsData data = StoreGUISettingsData();
            
            portfolioGUISettings.ATLayoutSettings = data;
            portfolioGUISettings.Save();
        }

        /// <summary>
        /// Applies a stored snapshot to the dock panel. Null data does nothing and any exception is
        /// swallowed. It reuses m_deserializeDockContent and gridView, so both must already be set.
        /// </summary>
        private void LoadLayoutImpl(PortfolioGUISettingsData _data)
        {
            if (_data != null)
            {
                try
                {
                    MemoryStream ms = new MemoryStream(_data.dockLayout);
                    panel1.LoadFromXml(ms, m_deserializeDockContent);
                    activeContent = panel1.ActiveDocument;
                    gridView.TuneSizes();
                }
                catch (Exception)
                {
                }
            }
        }

        private void LoadBTLayout()
        {
        }
        private void LoadRTLayout()
        {
        }
        private void LoadATLayout()
        {
        }

        /// <summary>
        /// Builds the same window and dock snapshot as StoreGUISettingsData, plus the RT data: line
        /// styles and the ATOPT and strategy-details layouts. Both are written in one Save.
        /// CloseWorkspace calls it before disposing anything, because it reads rtGraphProperties,
        /// atoptWindow, stratdetWindow and gridView.
        /// </summary>
        private void SaveLayout()
        {
            PortfolioGUISettingsData data = new PortfolioGUISettingsData();
            
            RTGUISettings data2 = new RTGUISettings
            {
                graph_properties = this.PerformanceLineStyles,
                ATOPTLayout = atoptWindow.LayoutPersistData,
                StrategyDetailsLayout = stratdetWindow.LayoutPersistData
            };

            
            FormWindowState wstate = this.WindowState;
            data.windowState = wstate;
            if (wstate == FormWindowState.Normal)
            {
                data.mainFormRect.Size = this.Size;
                data.mainFormRect.Location = this.Location;
            }
            else
            {
                data.mainFormRect.Size = this.RestoreBounds.Size;
                data.mainFormRect.Location = this.RestoreBounds.Location;
            }
            data.gridControlWidth = GetGridWidth();
            MemoryStream ms = new MemoryStream();
            panel1.SaveAsXml(ms, Encoding.Unicode);
            data.dockLayout = ms.ToArray();

            
            portfolioGUISettings.GUISettings = data;
            portfolioGUISettings.RTGUISettings = data2;
            portfolioGUISettings.Save();
        }
        #endregion

        #region Form Events

        /// <summary>
        /// After a rejected activation the form closes with no prompts and only the site is
        /// disposed. Otherwise a running calculation must be stopped and unsaved changes resolved;
        /// either refusal sets Cancel. The form is then hidden before the workspace is torn down
        /// and the site disposed.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_bAuthRejected)
            {
                portfolio_site.Dispose();
                return;
            }

            // CanClose runs first. If the user agrees to stop a run and then picks Cancel at the
            // save prompt, the run has already been finished and the form stays open.
            if (!CanClose() || !SaveOnClose())
            {
                e.Cancel = true;
                return;
            }

            Hide();
            CloseWorkspace();
            portfolio_site.Dispose();
        }

        /// <summary>
        /// Outside RT/AT it returns true at once. In RT/AT, Yes runs FinishRT and allows closing,
        /// and No keeps the form open.
        /// </summary>
        private bool CanClose()
        {
            if (this.Environment.IsCurrentModeATorRT)
            {
                if (System.Windows.Forms.DialogResult.Yes == ProductPathInfo.ProductPathInfo.MessageBox("Do you want to stop portfolio strategy calculation?", MessageBoxButtons.YesNo))
                {
                    this.mainController.Commands.GetCommand(UICommandID.FinishRT).Do();
                    return true;
                }
                return false;
            }
            return true;
        }
        #endregion

        #region OtherMethods

        /// <summary>
        /// Matches the type full names that the dock panel saved to the current window fields. An
        /// unknown string, or a field that is still null, yields null.
        /// </summary>
        private IDockContent GetContentFromPersistString(string persistString)
        {
            if (persistString == typeof(DataRangeWindow).ToString())
                return dataRangeWindow;
            if (persistString == typeof(TreeWindow).ToString())
                return treeWindow;
            if (persistString == typeof(GridWindow).ToString())
                return gridWindow;
            if (persistString == typeof(PortfolioSettingsWindow).ToString())
                return portfolioSettingsWindow;
            if (persistString == typeof(DormeMex.windows.RTProgressWindow).ToString())
                return rtProgressWindow;
            if (persistString == typeof(GraphWnd).ToString())
                return graphWnd;
            if (persistString == typeof(RTGraphForm).ToString())
                return rtGraphWindow;
            if (persistString == typeof(RTGraphPropertiesWindow).ToString())
                return rtGraphProperties;
            if (persistString == typeof(DormeMex.windows.ATOPT).ToString())
                return atoptWindow;
            if (persistString == typeof(DormeMex.windows.StrategyDetails).ToString())
                return stratdetWindow;
            return null;
        }

        /// <summary>
        /// Returns the per-workspace environment, which is null between workspaces.
        /// </summary>
        public PMAdapterInterface.environment.IEnvironment Environment
        {
            get
            {
                return environment;
            }
        }
        public MainController MainController
        {
            get
            {
                return mainController;
            }
        }
        /// <summary>
        /// Read through the current workspace, so it is only usable while one is open.
        /// </summary>
        public IPortfolioManager PortfolioManager
        {
            get
            {
                return this.Wsp.PortfolioManager;
            }
        }
        public PortfolioManagerSite PortfolioManagerSite
        {
            get
            {
                return portfolio_site;
            }
        }
        
        
        /// <summary>
        /// Builds a full workspace in dependency order; a NotImplementedException closes the form.
        /// Any other exception clears the partial state and retries once with a new empty
        /// workspace. For example, a corrupt file fails, is reset, shows the message, and is
        /// retried as New with isRestoring set. If that retry also fails, its own catch rethrows,
        /// the finally clears the flag, and the exception leaves this method.
        /// </summary>
        public void CreateWorkspaceImpl(WspCreateType _createType, string path)
        {
            try
            {
                environment = new PortfolioCommon.Environment(this);
                // Create and Register new Workspace
                wsp = _createType == WspCreateType.New ? new Workspace(environment, this) : new Workspace(environment, this, path);
                // Needs wsp, which is why it follows workspace creation.
                this.WorkspaceNameChangeHandler(null);

                // Gives everything built after this line access to the new workspace's portfolio
                // manager through the environment.
                environment.PortfolioManager = this.Wsp.PortfolioManager;

                mainController = new MainController(this);
                dataRangeWindow = new DataRangeWindow(this);
                gridWindow = new GridWindow(this);
                treeWindow = new TreeWindow(this);
                // A double click on a tree node does not toggle its expansion.
                treeWindow.Tree.ToggleIsExpandedOnDblClick = false;
                rtProgressWindow = new RTProgressWindow(this);
                rtGraphWindow = new RTGraphForm(this);
                graphWnd = new GraphWnd(this);
                rtGraphProperties = new RTGraphPropertiesWindow(this);
                portfolioSettingsWindow = new PortfolioSettingsWindow(this);

                // The views take the grid and tree controls from their windows, so the windows
                // must be created first.
                gridView = new GridView(this, Wsp.PortfolioManager, gridWindow.Grid);
                treeView = new DormeMex.views.TreeView(this, Wsp.PortfolioManager, treeWindow.Tree);
                atoptWindow = new DormeMex.windows.ATOPT(this);
                stratdetWindow = new DormeMex.windows.StrategyDetails(this);

                // Binding needs mainController, created a few lines above.
                BindCommandsToMenus();
                BindCommandsToToolbar();
                
                this.environment.ChangesNotifier.Subscribe(ChangesCategory.DefaultSymbolInfo, this.DefaultSymbolInfoChangeHandler);
                this.environment.ChangesNotifier.Subscribe(ChangesCategory.WorkspaceName, this.WorkspaceNameChangeHandler);

                // The payload is the new Mode. The mode is set before Refresh so the commands are
                // re-evaluated against it; then the menus are adjusted and the RT windows shown.
                this.environment.ChangesNotifier.Subscribe(ChangesCategory.RTProgressChangesCategory, delegate(object data)
                {
                    Mode mode = (Mode)data;
                    this.Environment.CurrentMode = mode;
                    mainController.Commands.Refresh(Wsp.PortfolioManager);

                    this.UpdateMenuVisible(mode);
                    this.ShowRTProgressWindow();
                });
                // Any BT progress notification returns the form to default mode, refreshes the
                // commands and hides the RT windows.
                this.environment.ChangesNotifier.Subscribe(ChangesCategory.BTProgressChangesCategory, delegate(object data)
                {
                    this.Environment.CurrentMode = Mode.DEFAULT;
                    mainController.Commands.Refresh(Wsp.PortfolioManager);

                    this.UpdateMenuVisible(Mode.DEFAULT);
                    this.HideRTProgressWindow();
                });

                // Layout loads only after every window exists, since GetContentFromPersistString
                // hands out these instances.
                this.LoadLayout();
                UpdateStatusLine();
            }
            catch (System.NotImplementedException)
            {
                Close();
            }
            catch (Exception)
            {
                // Disposes whatever part of the workspace was built before the failure, so the
                // retry starts from empty fields.
                this.ResetWorkspace();
                if (!this.isRestoring)
                {
                    this.isRestoring = true;
                    try
                    {
                        ProductPathInfo.ProductPathInfo.MessageBox("Some errors occurred. I will try to load default program state now...");
                        CreateWorkspaceImpl(WspCreateType.New, null);
                    }
                    finally
                    {
                        isRestoring = false;
                    }
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Asks only while the Save command is enabled. Yes runs that command; there is no Cancel,
        /// so the workspace switch that follows always goes ahead. mainController must be set.
        /// </summary>
        private void SaveOnCreate()
        {
            if (mainController.Commands.GetCommand(UICommandID.SavePortfolio).Enabled &&
                DialogResult.Yes == ProductPathInfo.ProductPathInfo.MessageBox(Properties.Resources.saveRequest,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                this.mainController.Commands.GetCommand(UICommandID.SavePortfolio).Do();
            }
        }

        /// <summary>
        /// Returning false cancels the close. Yes saves through the workspace, and a failed save
        /// returns false. No returns true without saving. With no controller, as after a failed
        /// creation, there is no prompt.
        /// </summary>
        private bool SaveOnClose()
        {
            if (this.mainController != null && 
                this.mainController.Commands.GetCommand(UICommandID.SavePortfolio).Enabled)
            {
                DialogResult result = ProductPathInfo.ProductPathInfo.MessageBox(Properties.Resources.saveRequest,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (DialogResult.Yes == result)
                {
                    if (!wsp.Save())
                    {
                        return false;
                    }
                }
                else if (DialogResult.Cancel == result)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// New closes the current workspace and creates an empty one. Load first shows a file
        /// dialog for .pws files; if the dialog is cancelled the current workspace stays open,
        /// although the save prompt has already been shown.
        /// </summary>
        public void CreateWorkspace(WspCreateType _createType)
        {
            SaveOnCreate();
            if (WspCreateType.New == _createType)
            {
                CloseWorkspace();
                CreateWorkspaceImpl(WspCreateType.New, null);
            }
            else
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "Portfolio Workspace (*.pws) |*.pws| All files (*.*)|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    CloseWorkspace();
                    CreateWorkspaceImpl(WspCreateType.Load, dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Hides the RT windows while they still exist, unbinds the menus and toolbar, and disposes
        /// the views before the windows whose controls they use. Workspace and environment go last.
        /// Every field is left null.
        /// </summary>
        private void ResetWorkspace() 
        {
            //hide services
            HideRTProgressWindow();

            UnbindCommandsToToolbar();
            UnbindCommandsToMenus();

            ResetObject(ref gridView);
            ResetObject(ref treeView);

            ResetObject(ref dataRangeWindow);
            ResetObject(ref gridWindow);
            ResetObject(ref treeWindow);
            ResetObject(ref portfolioSettingsWindow);
            ResetObject(ref graphWnd);
            ResetObject(ref rtGraphProperties);
            ResetObject(ref rtGraphWindow);
            ResetObject(ref rtProgressWindow);
            ResetObject(ref atoptWindow);
            ResetObject(ref stratdetWindow);

            ResetObject(ref wsp);
            ResetObject(ref environment);
        }

        /// <summary>
        /// Layout saving and unsubscribing happen only while a workspace is open, and before the
        /// reset disposes the windows they read. The reset itself also runs when wsp is null.
        /// </summary>
        public void CloseWorkspace()
        {
            if (this.wsp != null)
            {
                SaveLayout();
                this.environment.ChangesNotifier.UnSubscribe(ChangesCategory.WorkspaceName, this.WorkspaceNameChangeHandler);
                this.environment.ChangesNotifier.UnSubscribe(ChangesCategory.DefaultSymbolInfo, this.DefaultSymbolInfoChangeHandler);
            }
            
            ResetWorkspace();
        }
        
        /// <summary>
        /// Closes the window first, then disposes it and clears the caller's reference; a null
        /// reference is ignored.
        /// </summary>
        private void CloseWindow<T>(ref T obj)
            where T : Form
        {
            if (obj == null)
                return;
            obj.Close();
            ResetObject<T>(ref obj);
        }

        /// <summary>
        /// Disposes and sets the caller's variable to its default value, so a second call on the
        /// same field finds null and returns.
        /// </summary>
        public static void ResetObject<T>(ref T obj)
            where T : IDisposable
        {
            if (obj == null)
                return;
            obj.Dispose();
            obj = default(T);
        }

        #endregion

        #region ImplementedInterfaceMethods
        /// <summary>
        /// Goes through Close, so the FormClosing checks and save prompts still apply.
        /// </summary>
        public void ExitApp()
        {
            Close();
        }

        /// <summary>
        /// Both pass on the workspace's own result from saving.
        /// </summary>
        public bool SaveWorkspace()
        {
            return wsp.Save();
        }

        public bool SaveWorkspaceAs()
        {
            return wsp.SaveAs();
        }

        /// <summary>
        /// Activates the document restored from the layout. FinalConstruct is posted with
        /// BeginInvoke so workspace creation and its dialogs run from the message queue after the
        /// Shown handler returns.
        /// </summary>
        private void MainForm_Shown(object sender, System.EventArgs e)
        {
            if (activeContent != null)
            {
                activeContent.DockHandler.Activate();
            }
            EventHandler finalConstructHandler = (c, d) => this.FinalConstruct();

            this.BeginInvoke(finalConstructHandler);
        }
        
        /// <summary>
        /// Invokes every handler attached through Verifying.
        /// </summary>
        public void Verify()
        {
            this.verifyHandler();
        }
        public event VerifyHandler Verifying
        {
            // Synchronized makes add and remove lock the instance, so concurrent subscriptions do
            // not lose a handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.verifyHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.verifyHandler -= value;
            }
        }
        VerifyHandler verifyHandler;


        /// <summary>
        /// Runs the grid clipboard command only while the grid control has focus; otherwise nothing
        /// happens.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (gridWindow.Grid.Focused)
            {
                this.mainController.Commands.GetCommand(UICommandID.CopyGridSymbolsToClipboard).Do();
            }
        }

        /// <summary>
        /// Same focus rule as copy, for pasting symbols into the grid.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (gridWindow.Grid.Focused)
            {
                this.mainController.Commands.GetCommand(UICommandID.PasteGridSymbolsFromClipboard).Do();
            }
        }
        #endregion

        #region DataMembers

        /// <summary>
        /// These accessors return the current per-workspace windows, which are null between
        /// workspaces.
        /// </summary>
        public TreeWindow TreeWindow
        {
            get
            {
                return this.treeWindow;
            }
        }
        public GridWindow GridWindow
        {
            get
            {
                return this.gridWindow;
            }
        }
        public DataRangeWindow DataRangeWindow
        {
            get
            {
                return this.dataRangeWindow;
            }
        }

        public PortfolioSettingsWindow PortfolioSettingsWindow
        {
            get
            {
                return portfolioSettingsWindow;
            }
        }

        public DormeMex.windows.RTProgressWindow RTProgressWindow
        {
            get
            {
                return rtProgressWindow;
            }
        }

        public DormeMex.windows.ATOPT ATOPTWindow
        {
            get
            {
                return atoptWindow;
            }
        }
        public DormeMex.windows.RTGraphForm RTGraphWindow
        {
            get
            {
                return rtGraphWindow;
            }
        }

        public GraphWnd GraphWnd
        {
            get
            {
                return graphWnd;
            }
        }
        public RTGraphPropertiesWindow RTGraphPropertiesWindow
        {
            get
            {
                return rtGraphProperties;
            }
        }
        public DormeMex.windows.StrategyDetails StrategyDetailsWindow
        {
            get
            {
                return stratdetWindow;
            }
        }
        /// <summary>
        /// The form implements IWorkspaceManager itself, so it returns itself.
        /// </summary>
        public IWorkspaceManager WorkspaceManager
        {
            get
            {
                return this;
            }
        }

        internal Workspace Wsp
        {
            get
            {
                return this.wsp;
            }
        }
        #endregion

        /// <summary>
        /// The line styles live in the graph properties window; both accessors go through it, so it
        /// must exist.
        /// </summary>
        public PerformanceLines PerformanceLineStyles
        {
            get { return rtGraphProperties.Lines; }
            set { rtGraphProperties.SetLineStyles(value); }
        }

        private void aboutBraravexPortfolioBacktesterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using HelpForm form = new HelpForm();
            // The help form is modal and disposed when the dialog returns.
            form.ShowDialog();
        }


        /// <summary>
        /// The workspace payload from the strategy tree comes from the tree view.
        /// </summary>
        internal byte[] Serialize()
        {
            return treeView.Serialize();
        }

        /// <summary>
        /// Forwards changed line styles to the graph window so it can redraw with them.
        /// </summary>
        public void OnLinesChanged(PerformanceLines lines)
        {
            rtGraphWindow.OnLinesChanged(lines);            
        }


        /// <summary>
        /// Bundles the tree bytes, the site's serialization of the portfolio manager and the ATOPT
        /// and strategy-details data into one workspace record.
        /// </summary>
        internal WorkspaceData MakeWSPData()
        {
            return new WorkspaceData(Serialize(), PortfolioManagerSite.Serialize(PortfolioManager), atoptWindow.WspPersistData, stratdetWindow.WspPersistData);
        }

        /// <summary>
        /// Raises the workspace-changed event through the environment's generator, with no payload.
        /// </summary>
        public void WspChanged()
        {
            this.Environment.EventsGenerators.GetGenerator(EventsID.WspChangedEvID).Generate(null);
        }

        /// <summary>
        /// A failed activation sets the flag and requests Close, so FormClosing skips the prompts.
        /// The layout load still runs; with no workspace yet, it restores only geometry and the
        /// dock panel.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            m_bAuthRejected = !PortfolioManagerSite.TryActivate();

            if (m_bAuthRejected)
            {
                Close();
            }

            LoadFormAndContentLayout();
        }
    }

}
