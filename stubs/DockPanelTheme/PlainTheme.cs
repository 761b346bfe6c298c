// Stand-in for a DockPanelSuite theme package, which no registry serves: the plainest theme that
// sets every factory of ThemeBase.Extender. Tabs, captions and auto-hide tabs are drawn as plain
// text boxes; dragging shows no outline and docks through the library's own indicator.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelTheme
{
    public class PlainTheme : ThemeBase,
        DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IWindowSplitterControlFactory,
        DockPanelExtender.IDockWindowFactory, DockPanelExtender.IDockPaneCaptionFactory,
        DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IAutoHideStripFactory,
        DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IPaneIndicatorFactory,
        DockPanelExtender.IPanelIndicatorFactory, DockPanelExtender.IDockOutlineFactory,
        DockPanelExtender.IDockIndicatorFactory
    {
        internal const int TabHeight = 20;

        public PlainTheme()
        {
            Extender.DockPaneSplitterControlFactory = this;
            Extender.WindowSplitterControlFactory = this;
            Extender.DockWindowFactory = this;
            Extender.DockPaneCaptionFactory = this;
            Extender.DockPaneStripFactory = this;
            Extender.AutoHideStripFactory = this;
            Extender.AutoHideWindowFactory = this;
            Extender.PaneIndicatorFactory = this;
            Extender.PanelIndicatorFactory = this;
            Extender.DockOutlineFactory = this;
            Extender.DockIndicatorFactory = this;
        }

        public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) { return new DockPane.SplitterControlBase(pane); }
        public SplitterBase CreateSplitterControl(ISplitterHost host) { return new Splitter(); }
        public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) { return new Window(dockPanel, dockState); }
        public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new Caption(pane); }
        public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new Strip(pane); }
        public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new AutoHideStrip(panel); }
        public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new DockPanel.AutoHideWindowControl(panel); }
        public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) { return new Indicator(); }
        public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) { return new Indicator { Status = style }; }
        public DockOutlineBase CreateDockOutline() { return new Outline(); }
        public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler) { return new DockPanel.DockDragHandler.DockIndicator(dockDragHandler); }

        static void DrawTab(Graphics g, Rectangle bounds, IDockContent content, bool active)
        {
            g.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.Control, bounds);
            g.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            TextRenderer.DrawText(g, content.DockHandler.TabText, SystemFonts.MenuFont, bounds, SystemColors.ControlText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
        }

        class Splitter : SplitterBase
        {
            protected override int SplitterSize { get { return 4; } }
        }

        /// <summary>
        /// The auto-hide strip spans the whole panel, with its tabs at the edges: each dock window
        /// keeps itself in front of it.
        /// </summary>
        class Window : DockWindow
        {
            public Window(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState) { }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                base.OnLayout(levent);
                if (Parent == null)
                    return;
                foreach (Control strip in Parent.Controls)
                    if (strip is AutoHideStrip && Parent.Controls.GetChildIndex(this) > Parent.Controls.GetChildIndex(strip))
                        Parent.Controls.SetChildIndex(this, Parent.Controls.GetChildIndex(strip));
            }
        }

        class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane) { }

            protected override int MeasureHeight() { return TabHeight; }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (DockPane.ActiveContent != null)
                    DrawTab(e.Graphics, ClientRectangle, DockPane.ActiveContent, DockPane.IsActivated);
            }

            protected override void OnRefreshChanges() { Invalidate(); }
        }

        /// <summary>The tabs of a pane side by side, each as wide as its share of the strip.</summary>
        class Strip : DockPaneStripBase
        {
            public Strip(DockPane pane) : base(pane) { }

            Rectangle TabBounds(int index)
            {
                int width = Tabs.Count == 0 ? 0 : Math.Min(160, ClientSize.Width / Tabs.Count);
                return new Rectangle(index * width, 0, width, TabHeight);
            }

            protected override int MeasureHeight() { return TabHeight; }
            /// <summary>
            /// Unlike the pane strips of DockPanelSuite's own themes, which scroll the strip to
            /// bring the tab into view, this method does nothing; the tabs here share the strip's
            /// width instead.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (TabBounds(i).Contains(point))
                        return i;
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(TabBounds(Math.Max(0, index))));
                return path;
            }

            protected override Rectangle GetTabBounds(Tab tab) { return TabBounds(Tabs.IndexOf(tab)); }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                for (int i = 0; i < Tabs.Count; i++)
                    DrawTab(e.Graphics, TabBounds(i), Tabs[i].Content, Tabs[i].Content == DockPane.ActiveContent);
            }

            protected override void OnRefreshChanges() { Invalidate(); }
        }

        /// <summary>The auto-hidden contents, one tab after another along each side's strip.</summary>
        class AutoHideStrip : AutoHideStripBase
        {
            static readonly DockState[] States = { DockState.DockLeftAutoHide, DockState.DockRightAutoHide, DockState.DockTopAutoHide, DockState.DockBottomAutoHide };

            public AutoHideStrip(DockPanel panel) : base(panel) { }

            protected override int MeasureHeight() { return TabHeight; }

            /// <summary>Calls visit with each tab and its bounds until it returns true.</summary>
            void ForEachTab(Func<Tab, Rectangle, bool> visit)
            {
                foreach (DockState state in States)
                {
                    Rectangle strip = GetTabStripRectangle(state);
                    bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                    int offset = 0;
                    PaneCollection panes = GetPanes(state);
                    for (int p = 0; p < panes.Count; p++)
                        for (int t = 0; t < panes[p].AutoHideTabs.Count; t++, offset += 100)
                        {
                            Rectangle bounds = vertical ? new Rectangle(strip.X, strip.Y + offset, strip.Width, 100) : new Rectangle(strip.X + offset, strip.Y, 100, strip.Height);
                            if (visit(panes[p].AutoHideTabs[t], bounds))
                                return;
                        }
                }
            }

            protected override IDockContent HitTest(Point point)
            {
                IDockContent found = null;
                ForEachTab((tab, bounds) => bounds.Contains(point) && (found = tab.Content) != null);
                return found;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                Rectangle found = Rectangle.Empty;
                ForEachTab((other, bounds) => other == tab && (found = bounds) != Rectangle.Empty);
                return found;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                ForEachTab((tab, bounds) => { DrawTab(e.Graphics, bounds, tab.Content, false); return false; });
            }
        }

        /// <summary>A drop target of the docking indicator: it reports its side where the mouse is over it.</summary>
        class Indicator : PictureBox, DockPanel.IPaneIndicator, DockPanel.IPanelIndicator
        {
            public Indicator()
            {
                Size = new Size(24, 24);
                BackColor = SystemColors.Highlight;
            }

            public DockStyle Status { get; set; }

            public DockStyle HitTest(Point pt)
            {
                return Visible && ClientRectangle.Contains(PointToClient(pt)) ? (Status == DockStyle.None ? DockStyle.Fill : Status) : DockStyle.None;
            }

            public GraphicsPath DisplayingGraphicsPath
            {
                get
                {
                    var path = new GraphicsPath();
                    path.AddRectangle(ClientRectangle);
                    return path;
                }
            }
        }

        class Outline : DockOutlineBase
        {
            protected override void OnShow() { }
            protected override void OnClose() { }
        }
    }
}
