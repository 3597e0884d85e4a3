// Stand-in for the Infragistics WinForms control suite (Infragistics.Win.*): thin replacements on
// WinForms with only the members the main window calls. The tabbed MDI manager shows a tab strip
// over the MDI area, the dock manager docks panes on the form's sides, the toolbars manager holds
// the main menu bar and the toolbars, and IGMenuItem is a MenuItem.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }

    /// <summary>The look of a tab; the stand-in draws every tab the same way.</summary>
    public class Appearance
    {
    }
}

namespace Infragistics.Win.IGControls
{
    public class IGMenuItem : MenuItem
    {
        public IGMenuItem(string text) : base(text) { }
        public IGMenuItem(string text, EventHandler onClick) : base(text, onClick) { }
        /// <summary>
        /// The image is only stored and never drawn in this stub, unlike the Infragistics menu
        /// item, which shows it beside the item's text.
        /// </summary>
        public Image Image { get; set; }
    }

    public class IGPopupMenu : ContextMenu
    {
    }
}

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabStyle { Default, VisualStudio2005 }
}

namespace Infragistics.Win.UltraWinTabbedMdi
{
    using Infragistics.Win.IGControls;

    public class MdiTab
    {
        public MdiTab(Form form) { Form = form; }
        public Form Form { get; private set; }
    }

    public class MdiTabEventArgs : EventArgs
    {
        public MdiTabEventArgs(MdiTab tab) { Tab = tab; }
        public MdiTab Tab { get; private set; }
    }

    public class CancelableMdiTabEventArgs : CancelEventArgs
    {
        public CancelableMdiTabEventArgs(MdiTab tab) { Tab = tab; }
        public MdiTab Tab { get; private set; }
    }

    public class MdiTabContextMenuEventArgs : EventArgs
    {
        public MdiTabContextMenuEventArgs(MdiTab tab, IGPopupMenu menu) { Tab = tab; ContextMenu = menu; }
        public MdiTab Tab { get; private set; }
        public IGPopupMenu ContextMenu { get; private set; }
    }

    public delegate void MdiTabEventHandler(object sender, MdiTabEventArgs e);
    public delegate void CancelableMdiTabEventHandler(object sender, CancelableMdiTabEventArgs e);
    public delegate void MdiTabContextMenuEventHandler(object sender, MdiTabContextMenuEventArgs e);

    public class TabGroupSettings
    {
        /// <summary>
        /// The tab style is only stored here and the strip always looks the same, unlike
        /// Infragistics, where it changes how the tabs are drawn.
        /// </summary>
        public Infragistics.Win.UltraWinTabs.TabStyle TabStyle { get; set; }
    }

    public class TabSettings
    {
        public Appearance ActiveTabAppearance { get; set; }
        public Appearance TabAppearance { get; set; }
        /// <summary>
        /// These tab settings are only stored, and Refresh never reads them, unlike the
        /// Infragistics manager, which applies the appearances and the form icon to its tabs.
        /// </summary>
        public DefaultableBoolean DisplayFormIcon { get; set; }
    }

    /// <summary>
    /// Shows the MDI children of its form as tabs on a strip over the MDI area. Clicking a tab
    /// activates its form, a right click raises InitializeContextMenu and shows that menu, and
    /// the close button raises TabClosing before closing the form. Disabled, the children are
    /// plain MDI windows.
    /// </summary>
    public class UltraTabbedMdiManager : Component, ISupportInitialize
    {
        private Form mdiParent;
        private readonly ToolStrip strip = new ToolStrip();
        private readonly Dictionary<Form, MdiTab> tabs = new Dictionary<Form, MdiTab>();
        private bool enabled = true;

        public UltraTabbedMdiManager()
        {
            TabGroupSettings = new TabGroupSettings();
            TabSettings = new TabSettings();
            strip.Name = "MdiTabStrip";
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.Dock = DockStyle.Top;
        }

        public TabGroupSettings TabGroupSettings { get; private set; }
        public TabSettings TabSettings { get; private set; }

        public event CancelableMdiTabEventHandler TabClosing;
        public event MdiTabEventHandler TabSelected;
        public event MdiTabEventHandler TabActivated;
        public event MdiTabContextMenuEventHandler InitializeContextMenu;

        public Form MdiParent
        {
            get { return mdiParent; }
            set
            {
                mdiParent = value;
                mdiParent.Controls.Add(strip);
                mdiParent.MdiChildActivate += (s, e) =>
                {
                    if (enabled && mdiParent.ActiveMdiChild != null)
                        mdiParent.ActiveMdiChild.WindowState = FormWindowState.Maximized;
                    Refresh();
                };
                mdiParent.ControlAdded += (s, e) => Refresh();
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                strip.Visible = value;
                foreach (Form child in mdiParent.MdiChildren)
                    child.WindowState = value ? FormWindowState.Maximized : FormWindowState.Normal;
            }
        }

        public IEnumerable<MdiTab> Tabs { get { return mdiParent.MdiChildren.Select(TabOf); } }

        public MdiTab ActiveTab
        {
            get { return mdiParent == null || mdiParent.ActiveMdiChild == null ? null : TabOf(mdiParent.ActiveMdiChild); }
        }

        private MdiTab TabOf(Form form)
        {
            MdiTab tab;
            if (!tabs.TryGetValue(form, out tab))
            {
                tab = tabs[form] = new MdiTab(form);
                form.FormClosing += (s, e) => OnClosing(tab, e);
                form.FormClosed += (s, e) => { tabs.Remove(form); Refresh(); };
                form.TextChanged += (s, e) => Refresh();
                if (enabled)
                    form.WindowState = FormWindowState.Maximized;
            }
            return tab;
        }

        private void OnClosing(MdiTab tab, FormClosingEventArgs e)
        {
            CancelableMdiTabEventArgs args = new CancelableMdiTabEventArgs(tab);
            if (TabClosing != null)
                TabClosing(this, args);
            if (args.Cancel)
                e.Cancel = true;
        }

        /// <summary>Rebuilds the strip: one tab per MDI child, the active one checked.</summary>
        public void Refresh()
        {
            if (mdiParent == null)
                return;
            strip.Items.Clear();
            MdiTab active = ActiveTab;
            foreach (MdiTab tab in Tabs)
            {
                MdiTab t = tab;
                ToolStripButton button = new ToolStripButton(t.Form.Text);
                button.Checked = t == active;
                button.MouseUp += (s, e) => OnTabMouseUp(t, e);
                strip.Items.Add(button);
                ToolStripButton close = new ToolStripButton("x");
                close.ToolTipText = "Close";
                close.Click += (s, e) => t.Form.Close();
                strip.Items.Add(close);
            }
        }

        private void OnTabMouseUp(MdiTab tab, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                ShowContextMenu(tab, strip.PointToClient(Cursor.Position));
            else
                Select(tab);
        }

        /// <summary>Activates the tab's form, raising TabSelected and TabActivated.</summary>
        public void Select(MdiTab tab)
        {
            tab.Form.Activate();
            if (TabSelected != null)
                TabSelected(this, new MdiTabEventArgs(tab));
            if (TabActivated != null)
                TabActivated(this, new MdiTabEventArgs(tab));
            Refresh();
        }

        /// <summary>Lets the handlers fill the tab's context menu; the tab is not activated.</summary>
        public IGPopupMenu BuildContextMenu(MdiTab tab)
        {
            IGPopupMenu menu = new IGPopupMenu();
            if (InitializeContextMenu != null)
                InitializeContextMenu(this, new MdiTabContextMenuEventArgs(tab, menu));
            return menu;
        }

        public void ShowContextMenu(MdiTab tab, Point location)
        {
            IGPopupMenu menu = BuildContextMenu(tab);
            if (menu.MenuItems.Count > 0)
                menu.Show(strip, location);
        }

        public void BeginInit() { }
        public void EndInit() { Refresh(); }
    }
}

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { Left, Right, Top, Bottom }

    /// <summary>A pane holding one control, docked on a side of the form.</summary>
    public class DockableControlPane
    {
        internal UltraDockManager Manager;

        public DockableControlPane(string key, Control control, string text)
        {
            Key = key;
            Control = control;
            Page = new TabPage(text);
            control.Dock = DockStyle.Fill;
            Page.Controls.Add(control);
        }

        public string Key { get; private set; }
        public Control Control { get; private set; }
        public TabPage Page { get; private set; }
        public DockedLocation Location { get; internal set; }
        public event EventHandler Closed;
        public bool IsClosed { get; private set; }
        public string Text { get { return Page.Text; } set { Page.Text = value; } }

        public void Activate()
        {
            Show();
            ((TabControl)Page.Parent).SelectedTab = Page;
            Manager.Active = this;
        }

        public void Show()
        {
            IsClosed = false;
            Manager.Place(this);
        }

        /// <summary>Closes the pane; removed, it leaves its manager and gives up its control.</summary>
        public void Close(bool remove)
        {
            IsClosed = true;
            if (Manager != null)
            {
                Manager.Unplace(this);
                if (remove)
                    Manager.Remove(this);
            }
            else if (remove)
                Page.Controls.Remove(Control);
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Docks panes on the sides of its form, each side a tab group behind a splitter. Unpinning
    /// hides the sides, showing brings every open pane back.
    /// </summary>
    public class UltraDockManager : Component
    {
        private readonly Form host;
        private readonly List<DockableControlPane> panes = new List<DockableControlPane>();
        private readonly Dictionary<DockedLocation, TabControl> sides = new Dictionary<DockedLocation, TabControl>();
        private readonly Dictionary<DockedLocation, Splitter> splitters = new Dictionary<DockedLocation, Splitter>();

        public UltraDockManager(Form host) { this.host = host; }

        /// <summary>
        /// The delay is stored but never read in this stub, unlike Infragistics, where it sets how
        /// long an unpinned pane waits before sliding back out of view.
        /// </summary>
        public int AutoHideDelay { get; set; }
        public bool Unpinned { get; private set; }
        internal DockableControlPane Active { get; set; }

        public DockableControlPane ActivePane
        {
            get
            {
                DockableControlPane focused = panes.FirstOrDefault(p => !p.IsClosed && p.Control.ContainsFocus);
                return focused ?? (Active != null && !Active.IsClosed ? Active : null);
            }
        }

        public IEnumerable<DockableControlPane> ControlPanes { get { return panes.ToList(); } }

        public DockableControlPane PaneFromKey(string key) { return panes.FirstOrDefault(p => p.Key == key); }

        public DockableControlPane DockControl(string key, Control control, string text, DockedLocation location)
        {
            DockableControlPane pane = new DockableControlPane(key, control, text);
            pane.Manager = this;
            pane.Location = location;
            panes.Add(pane);
            Place(pane);
            return pane;
        }

        public void ShowAll()
        {
            Unpinned = false;
            foreach (TabControl side in sides.Values)
                side.Visible = side.TabPages.Count > 0;
            foreach (Splitter splitter in splitters.Values)
                splitter.Visible = true;
        }

        /// <summary>
        /// Unpinning here hides each side and splitter outright, unlike Infragistics, where
        /// unpinned panes shrink to tabs along the form's edge and fly out when pointed at.
        /// </summary>
        public void UnpinAll()
        {
            Unpinned = true;
            foreach (TabControl side in sides.Values)
                side.Visible = false;
            foreach (Splitter splitter in splitters.Values)
                splitter.Visible = false;
        }

        internal void Place(DockableControlPane pane)
        {
            TabControl side = Side(pane.Location);
            if (!side.TabPages.Contains(pane.Page))
                side.TabPages.Add(pane.Page);
            side.Visible = !Unpinned;
        }

        internal void Unplace(DockableControlPane pane)
        {
            TabControl side = pane.Page.Parent as TabControl;
            if (side == null)
                return;
            // Another page is selected first: Mono's TabControl keeps the index of a removed page.
            if (side.SelectedTab == pane.Page)
                side.SelectedIndex = side.TabPages.Count > 1 && side.SelectedIndex == 0 ? 1 : 0;
            side.TabPages.Remove(pane.Page);
            side.Visible = side.TabPages.Count > 0 && !Unpinned;
        }

        internal void Remove(DockableControlPane pane)
        {
            panes.Remove(pane);
            pane.Page.Controls.Remove(pane.Control);
            if (Active == pane)
                Active = null;
        }

        private TabControl Side(DockedLocation location)
        {
            TabControl side;
            if (sides.TryGetValue(location, out side))
                return side;
            side = new TabControl();
            side.Name = "Dock" + location;
            Splitter splitter = new Splitter();
            switch (location)
            {
                case DockedLocation.Left: side.Dock = splitter.Dock = DockStyle.Left; side.Width = 220; break;
                case DockedLocation.Right: side.Dock = splitter.Dock = DockStyle.Right; side.Width = 220; break;
                case DockedLocation.Top: side.Dock = splitter.Dock = DockStyle.Top; side.Height = 150; break;
                default: side.Dock = splitter.Dock = DockStyle.Bottom; side.Height = 150; break;
            }
            side.SelectedIndexChanged += (s, e) => Active = panes.FirstOrDefault(p => p.Page == side.SelectedTab);
            // Docking goes from the last control to the first: the side, then its splitter, then the MDI area.
            host.Controls.Add(splitter);
            host.Controls.Add(side);
            foreach (Control c in host.Controls.OfType<MdiClient>())
                c.BringToFront();
            // The menu bar, toolbars and status bar dock first, across the whole form.
            foreach (Control bar in host.Controls.OfType<ToolStrip>().Where(t => t.Name != "MdiTabStrip").ToList())
                bar.SendToBack();
            sides[location] = side;
            splitters[location] = splitter;
            return side;
        }
    }
}

namespace Infragistics.Win.UltraWinToolbars
{
    public class ToolBase
    {
        public ToolBase(ToolStripItem item) { Item = item; }
        public ToolStripItem Item { get; private set; }
        public bool IsActiveTool { get { return Item.Selected || Item.Pressed; } }
    }

    /// <summary>A toolbar: the main menu bar, or a strip of tools docked at the top.</summary>
    public class UltraToolbar
    {
        private readonly ToolStrip strip;

        public UltraToolbar(string key, ToolStrip strip, bool isMainMenuBar)
        {
            Key = key;
            this.strip = strip;
            IsMainMenuBar = isMainMenuBar;
        }

        public string Key { get; private set; }
        public bool IsMainMenuBar { get; private set; }
        public ToolStrip Strip { get { return strip; } }
        public bool Visible { get { return strip.Visible; } set { strip.Visible = value; } }
        public IEnumerable<ToolBase> Tools { get { return strip.Items.Cast<ToolStripItem>().Select(i => new ToolBase(i)).ToList(); } }
    }

    /// <summary>
    /// The manager only keeps a list, and adding a toolbar to it places no strip on any form,
    /// unlike Infragistics, where the manager creates and docks the toolbars itself.
    /// </summary>
    public class UltraToolbarsManager : Component
    {
        private readonly List<UltraToolbar> toolbars = new List<UltraToolbar>();
        public IList<UltraToolbar> Toolbars { get { return toolbars; } }
    }
}
