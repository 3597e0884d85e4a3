// Stand-in for the IDE framework's MDI main window (Artech.FrameworkDE.MdiMainWindow) and the UI
// services around it: tool windows, navigator, documents, environment and selection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Core;
using Artech.Architecture.UI.Framework.Objects;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Framework.Commands;
using Artech.Core.UI;
using Artech.Core.UI.Controls;
using Artech.Core.UI.Managers;
using Artech.FrameworkDE.Controls;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;

namespace Artech.FrameworkDE
{
    public enum ToolDockedLocation { Left, Right, Top, Bottom }

    /// <summary>
    /// The IDE's main window: an MDI area with tabs, tool windows docked in panes around it, the
    /// menu bar, the toolbars and the status bar. Closing raises OnClose, then writes the layout.
    /// </summary>
    public class MdiMainWindow : Form
    {
        protected UltraTabbedMdiManager tabbedMdiManager;
        protected UltraDockManager dockManager;
        private readonly MenuManager menu = new MenuManager();
        private readonly UltraToolbarsManager toolbars = new UltraToolbarsManager();
        private readonly GxStatusBar statusBar = new GxStatusBar();

        public static MdiMainWindow Environment { get; set; }

        public MdiMainWindow()
        {
            IsMdiContainer = true;
            tabbedMdiManager = new UltraTabbedMdiManager();
            tabbedMdiManager.MdiParent = this;
            dockManager = new UltraDockManager(this);
            ToolStrip standard = new ToolStrip { Name = "Standard" };
            standard.Items.Add(new ToolStripButton("Output", null, (s, e) => Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible()));
            Controls.Add(standard);
            Controls.Add(menu.Strip);
            MainMenuStrip = menu.Strip;
            Controls.Add(statusBar);
            toolbars.Toolbars.Add(new UltraToolbar("MainMenu", menu.Strip, true));
            toolbars.Toolbars.Add(new UltraToolbar("Standard", standard, false));
        }

        public UltraToolbarsManager ToolBarManager { get { return toolbars; } }
        public GxStatusBar StatusBar { get { return statusBar; } }
        public UltraDockManager DockManager { get { return dockManager; } }
        public new MenuManager Menu { get { return menu; } }

        public static string LayoutFile
        {
            get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Elderen", "Layout.xml"); }
        }

        public virtual void DispatchCommand(CommandKey cmdKey, params object[] parameters) { }
        protected virtual void LoadExtraInfo(XmlNode xmlNode) { }
        protected virtual void WriteExtraInfo(XmlTextWriter writer) { }
        protected virtual IToolWindow CreateToolWindow(Guid guid) { return null; }
        internal IToolWindow CreateToolWindowFor(Guid guid) { return CreateToolWindow(guid); }

        protected virtual void OnClose(CancelEventArgs e) { }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            OnClose(e);
            if (!e.Cancel)
                WriteLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            Bounds = Screen.PrimaryScreen.WorkingArea;
            ReadLayout();
            base.OnLoad(e);
        }

        public void AddStatusBar(IStatusBar bar)
        {
            ToolStripItem item = bar as ToolStripItem;
            if (item != null)
                statusBar.Items.Add(item);
        }

        public void AddWindowAndShow(MdiChildWindow window)
        {
            window.MdiParent = this;
            if (tabbedMdiManager.Enabled)
                window.WindowState = FormWindowState.Maximized;
            window.Show();
        }

        public void CloseCurrentTab()
        {
            if (ActiveMdiChild != null)
                ActiveMdiChild.Close();
        }

        public void AddToolWindow(IToolWindow toolWnd, ToolDockedLocation loc)
        {
            DockableControlPane pane = dockManager.PaneFromKey(toolWnd.Id.ToString());
            if (pane == null)
                dockManager.DockControl(toolWnd.Id.ToString(), (Control)toolWnd, toolWnd.ToolName, (DockedLocation)loc);
            else
                pane.Show();
        }

        public void AddMdiToolWindow(IToolWindow toolWindow) { AddMdiToolWindow(toolWindow, true); }

        public void AddMdiToolWindow(IToolWindow toolWindow, bool toolBox)
        {
            MdiChildForm child = MdiChildren.OfType<MdiChildForm>().FirstOrDefault(c => c.Pane.Control == toolWindow);
            if (child == null)
                child = new MdiChildForm(toolWindow);
            if (toolBox)
                AddWindowAndShow(child);
            else
                child.MdiParent = this;
        }

        public void RemoveToolWindow(IToolWindow toolWindow)
        {
            DockableControlPane pane = dockManager.PaneFromKey(toolWindow.Id.ToString());
            if (pane != null)
                pane.Close(true);
        }

        public virtual bool ShowToolWindow(Guid toolWindowId, bool focus)
        {
            DockableControlPane pane = dockManager.PaneFromKey(toolWindowId.ToString());
            if (pane != null)
            {
                pane.Activate();
                if (focus)
                    pane.Control.Focus();
                return true;
            }
            MdiChildForm child = MdiChildren.OfType<MdiChildForm>().FirstOrDefault(c => c.Pane.Key == toolWindowId.ToString());
            if (child == null)
                return false;
            if (!child.Visible)
                child.Show();
            child.Activate();
            return true;
        }

        public virtual bool SelectToolWindow(Guid toolWindowId)
        {
            DockableControlPane pane = dockManager.PaneFromKey(toolWindowId.ToString());
            if (pane == null || pane.IsClosed)
                return false;
            pane.Activate();
            return true;
        }

        public virtual bool CloseToolWindow(Guid toolWindowId)
        {
            DockableControlPane pane = dockManager.PaneFromKey(toolWindowId.ToString());
            if (pane == null)
                return false;
            pane.Close(false);
            return true;
        }

        protected virtual bool ShouldSerializeToolWindow(IToolWindow toolWindow) { return true; }

        /// <summary>Writes which tool windows are open, then the window's extra information.</summary>
        private void WriteLayout()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LayoutFile));
            using (XmlTextWriter writer = new XmlTextWriter(LayoutFile, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartElement("Layout");
                foreach (DockableControlPane pane in dockManager.ControlPanes)
                {
                    IToolWindow tw = pane.Control as IToolWindow;
                    if (tw == null || !ShouldSerializeToolWindow(tw))
                        continue;
                    writer.WriteStartElement("ToolWindow");
                    writer.WriteAttributeString("id", tw.Id.ToString());
                    writer.WriteAttributeString("closed", pane.IsClosed ? "true" : "false");
                    writer.WriteEndElement();
                }
                foreach (IToolWindow bar in UIServices.NavigatorView.ToolWindows.Where(ShouldSerializeToolWindow))
                {
                    writer.WriteStartElement("ToolWindow");
                    writer.WriteAttributeString("id", bar.Id.ToString());
                    writer.WriteAttributeString("bar", "true");
                    writer.WriteEndElement();
                }
                writer.WriteStartElement("ExtraInfo");
                WriteExtraInfo(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>Closes the tool windows that were closed when the layout was written.</summary>
        private void ReadLayout()
        {
            if (!File.Exists(LayoutFile))
                return;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(LayoutFile);
            }
            catch (XmlException)
            {
                return;
            }
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("ToolWindow"))
            {
                Guid id = new Guid(e.GetAttribute("id"));
                if (e.GetAttribute("closed") == "true")
                    CloseToolWindow(id);
                if (e.GetAttribute("bar") != "true")
                    continue;
                // A tool window that was a navigator bar goes back to the navigator.
                DockableControlPane pane = dockManager.PaneFromKey(id.ToString());
                IToolWindow bar = pane != null ? (IToolWindow)pane.Control : CreateToolWindow(id);
                if (pane != null)
                    pane.Close(true);
                if (bar != null)
                    UIServices.NavigatorView.InsertBar(bar);
            }
            LoadExtraInfo(doc.DocumentElement["ExtraInfo"]);
        }
    }
}

namespace Artech.Architecture.UI.Framework.Services
{
    public static class ToolWindowsGuid
    {
        public static readonly Guid NavigatorView = new Guid("a8d2c3e4-5f60-4718-9a2b-3c4d5e6f7081");
    }

    /// <summary>Adds and creates tool windows in the main window.</summary>
    public class ToolWindowsService
    {
        private static IMainWindow Main { get { return (IMainWindow)Artech.FrameworkDE.MdiMainWindow.Environment; } }

        public IToolWindow CreateToolWindow(Guid id) { return Artech.FrameworkDE.MdiMainWindow.Environment.CreateToolWindowFor(id); }

        public void AddMdiToolWindow(IToolWindow toolWindow, bool visible) { Main.AddMdiToolWindow(toolWindow, visible); }

        public void AddToolWindow(IToolWindow toolWindow, ToolWindowDockLocation location)
        {
            Artech.FrameworkDE.ToolDockedLocation loc = Artech.FrameworkDE.ToolDockedLocation.Left;
            switch (location)
            {
                case ToolWindowDockLocation.Up: loc = Artech.FrameworkDE.ToolDockedLocation.Top; break;
                case ToolWindowDockLocation.Down: loc = Artech.FrameworkDE.ToolDockedLocation.Bottom; break;
                case ToolWindowDockLocation.Right: loc = Artech.FrameworkDE.ToolDockedLocation.Right; break;
            }
            Main.AddToolWindow(toolWindow, loc);
        }
    }

    /// <summary>The navigator: a docked pane whose bars are tool windows, one shown at a time.</summary>
    public class NavigatorView : UserControl, IToolWindow
    {
        private readonly List<IToolWindow> bars = new List<IToolWindow>();
        private readonly List<Guid> defaultBars = new List<Guid>();
        private readonly ToolStrip buttons = new ToolStrip { Name = "bars", Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden };
        private readonly Panel content = new Panel { Dock = DockStyle.Fill };
        private bool initialized;

        public NavigatorView()
        {
            ToolName = "Navigator";
            Controls.Add(content);
            Controls.Add(buttons);
        }

        public Guid Id { get { return ToolWindowsGuid.NavigatorView; } }
        public string ToolName { get; set; }
        public IEnumerable<IToolWindow> ToolWindows { get { return bars.ToList(); } }
        public IToolWindow SelectedBar { get; private set; }

        /// <summary>Docks the navigator with its default bar, the folder view.</summary>
        public void Initialize()
        {
            if (initialized)
                return;
            initialized = true;
            UIServices.ToolWindows.AddToolWindow(this, ToolWindowDockLocation.Left);
            IToolWindow folderView = UIServices.ModelTree.GetModelTree();
            defaultBars.Add(folderView.Id);
            InsertBar(folderView);
        }

        public bool IsNavigatorDefaultBar(Guid id) { return defaultBars.Contains(id); }

        public void InsertBar(IToolWindow bar)
        {
            if (bars.Contains(bar))
                return;
            bars.Add(bar);
            ToolStripButton button = new ToolStripButton(bar.ToolName) { Tag = bar };
            button.Click += (s, e) => SelectBar(bar.Id);
            buttons.Items.Add(button);
            SelectBar(bar.Id);
        }

        public void RemoveBar(IToolWindow bar)
        {
            bars.Remove(bar);
            foreach (ToolStripItem item in buttons.Items.Cast<ToolStripItem>().Where(i => i.Tag == bar).ToList())
                buttons.Items.Remove(item);
            content.Controls.Remove((Control)bar);
            if (SelectedBar == bar)
            {
                SelectedBar = null;
                if (bars.Count > 0)
                    SelectBar(bars[0].Id);
            }
        }

        public bool SelectBar(Guid id)
        {
            IToolWindow bar = bars.FirstOrDefault(b => b.Id == id);
            if (bar == null)
                return false;
            content.Controls.Clear();
            Control control = (Control)bar;
            control.Dock = DockStyle.Fill;
            content.Controls.Add(control);
            SelectedBar = bar;
            foreach (ToolStripButton button in buttons.Items.OfType<ToolStripButton>())
                button.Checked = button.Tag == bar;
            return true;
        }
    }

    public class NavigatorService
    {
        public NavigatorView GetNavigator() { return UIServices.NavigatorView; }
    }

    public class ModelTreeService
    {
        private Artech.Core.UI.FolderView tree;
        public Artech.Core.UI.FolderView GetModelTree() { return tree ?? (tree = new Artech.Core.UI.FolderView()); }
    }

    /// <summary>The active document of the main window.</summary>
    public class EnvironmentService
    {
        public IGxDocument ActiveDocument
        {
            get
            {
                Form main = Artech.FrameworkDE.MdiMainWindow.Environment;
                IDocumentView view = main == null ? null : main.ActiveMdiChild as IDocumentView;
                return view == null ? null : view.Document;
            }
        }
    }

    /// <summary>Keeps the current selection.</summary>
    public class TrackSelectionService
    {
        public object Selection { get; private set; }

        public void OnSelectChange(object container, object selection)
        {
            Selection = selection;
        }
    }
}

namespace Artech.Architecture.UI.Framework.Services
{
    /// <summary>Shows the references of an object, both ways, in the Output window.</summary>
    public class CallBrowserService
    {
        public void ShowObjectReferences(KBObject obj)
        {
            Artech.Architecture.Common.Services.OutputService output = Artech.Architecture.Common.Services.CommonServices.Output;
            output.Clear();
            output.AddLine("References of " + obj.Name + ":");
            foreach (Artech.Udm.Framework.References.EntityReference r in obj.GetReferences())
            {
                KBObject to = obj.Model.Objects.Get(r.To);
                output.AddLine("  " + obj.Name + " -> " + (to == null ? r.To.ToString() : to.Name) + " (" + r.ReferenceType + ")");
            }
            foreach (Artech.Udm.Framework.References.EntityReference r in obj.GetReferencesTo())
            {
                KBObject from = obj.Model.Objects.Get(r.From);
                output.AddLine("  " + (from == null ? r.From.ToString() : from.Name) + " -> " + obj.Name + " (" + r.ReferenceType + ")");
            }
            Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();
        }
    }

    /// <summary>Save As: copies an object under a name the user gives, and opens the copy.</summary>
    public class ObjectsService
    {
        public Func<string, string> AskName = Artech.Core.UI.NameDialog.Ask;

        public KBObject Copy(KBObject obj)
        {
            string name = AskName(obj.Name);
            if (string.IsNullOrEmpty(name))
                return null;
            KBObject copy = obj.CopyAs(name);
            if (!copy.SaveObject())
                return null;
            UIServices.DocumentManager.OpenDocument(copy);
            return copy;
        }
    }
}

namespace Artech.Core.UI
{
    /// <summary>Asks for an object's name.</summary>
    public class NameDialog : Form
    {
        private readonly TextBox name = new TextBox { Name = "name", Dock = DockStyle.Top };

        public NameDialog(string initial)
        {
            Text = "Name";
            ClientSize = new Size(300, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            name.Text = initial;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(ok);
            Controls.Add(name);
            AcceptButton = ok;
        }

        public static string Ask(string initial)
        {
            using (NameDialog dialog = new NameDialog(initial))
                return dialog.ShowDialog() == DialogResult.OK ? dialog.name.Text.Trim() : null;
        }
    }
}

namespace Artech.Core.UI.Managers
{
    /// <summary>Shows when an object was saved, from the history the KB keeps.</summary>
    public class HistoryManager
    {
        private static readonly HistoryManager instance = new HistoryManager();
        public static HistoryManager Instance { get { return instance; } }

        public void Show(KBObject obj)
        {
            Artech.Architecture.Common.Services.OutputService output = Artech.Architecture.Common.Services.CommonServices.Output;
            output.Clear();
            output.AddLine("History of " + obj.Name + ":");
            foreach (DateTime saved in obj.History)
                output.AddLine("  " + saved.ToString("yyyy-MM-dd HH:mm:ss") + " saved");
            Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();
        }
    }
}
