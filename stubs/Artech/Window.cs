// Stand-in for the IDE framework's main window and its services (Artech.FrameworkDE,
// Artech.Core.UI.*, Artech.Architecture.UI.Framework.*): the MDI main window with its menu bar,
// toolbars, status bar, dock panes and tool windows, the navigator with the folder view, the
// core package with its commands, and the services the main window calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Commands;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Core;
using Artech.Architecture.UI.Framework.Objects;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Framework.Commands;
using Artech.Core.UI.Controls;
using Artech.Core.UI.Managers;
using Artech.FrameworkDE;
using Artech.FrameworkDE.Controls;
using Artech.Layers.Framework;
using Artech.Packages.Definition;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;

namespace Artech.Architecture.UI.Framework.Commands
{
    /// <summary>
    /// Defines command keys, package and window interfaces, and a working set of main-window
    /// pieces: each CommandKey pairs a package Guid with a command name, and MenuManager turns
    /// package menu declarations into a MenuStrip whose items run their key through
    /// CoreBase.CommandManager and refresh enabled, checked and text from QueryState when their top
    /// menu opens. CoreBase keeps one shared instance whose CommandDelegator maps the Core keys to
    /// handlers, most of them enabled only with an open KB or an active document. FolderView
    /// rebuilds its tree, grouped by object kind and sorted by name, whenever the KB raises
    /// Changed.
    /// </summary>
    public static class CommandKeys
    {
        public static class Core
        {
            private static CommandKey Key(string name) { return new CommandKey(UIPackageGuid.Core, name); }
            public static readonly CommandKey New = Key("New");
            public static readonly CommandKey Save = Key("Save");
            public static readonly CommandKey Close = Key("Close");
            public static readonly CommandKey Export = Key("Export");
            public static readonly CommandKey Import = Key("Import");
            public static readonly CommandKey Exit = Key("Exit");
            public static readonly CommandKey KBProperties = Key("KBProperties");
            public static readonly CommandKey Options = Key("Options");
            public static readonly CommandKey Output = Key("Output");
            public static readonly CommandKey FolderView = Key("FolderView");
            public static readonly CommandKey TabbedDocuments = Key("TabbedDocuments");
            public static readonly CommandKey AboutApplication = Key("AboutApplication");
            public static readonly CommandKey Cut = Key("Cut");
            public static readonly CommandKey Copy = Key("Copy");
            public static readonly CommandKey Paste = Key("Paste");
        }

        public static class ElderenUI
        {
            private static CommandKey Key(string name) { return new CommandKey(UIPackageGuid.ElderenUI, name); }
            public static readonly CommandKey BuildSelectedObject = Key("BuildSelectedObject");
            public static readonly CommandKey RebuildSelectedObject = Key("RebuildSelectedObject");
            public static readonly CommandKey RunSelectedObject = Key("RunSelectedObject");
            public static readonly CommandKey ViewNavigation = Key("ViewNavigation");
        }
    }
}

namespace Artech.Architecture.UI.Framework.Packages
{
    public interface IGxPackageUI : IGxPackage
    {
        IToolWindow CreateToolWindow(Guid toolWindowId);
        ICommandTarget GetCommandTarget();
    }

    public static class UIPackageGuid
    {
        public static readonly Guid Core = new Guid("0b3c8b5e-0c39-4c1b-8f0e-5a4f3e7d2c11");
        public static readonly Guid ElderenUI = new Guid("5e2f7a64-3b8d-4f61-9c2a-7d1e0b6a4f22");
    }
}

namespace Artech.Architecture.UI.Framework.Controls
{
    public interface IDocumentView
    {
        IGxDocument Document { get; }
    }

    public interface IStatusBar { }

    public enum ToolWindowDockLocation { Left, Up, Down, Right }
}

namespace Artech.Architecture.UI.Framework.Core
{
    public interface IMainWindow
    {
        void AddStatusBar(IStatusBar bar);
        void AddWindowAndShow(MdiChildWindow window);
        void CloseCurrentTab();
        void AddToolWindow(IToolWindow toolWnd, ToolDockedLocation loc);
        void AddMdiToolWindow(IToolWindow toolWindow);
        void AddMdiToolWindow(IToolWindow toolWindow, bool toolBox);
        void Close();
        object Invoke(Delegate method);
        MenuManager Menu { get; }
        GxStatusBar StatusBar { get; }
        Form ActiveMdiChild { get; }
    }

    public interface IToolWindowFactory
    {
        IToolWindow CreateTool(Guid toolKey);
    }
}

namespace Artech.FrameworkDE.Controls
{
    public class MdiChildWindow : Form
    {
    }

    public interface IFormContainer
    {
        IEnumerable<Form> Forms { get; }
    }
}

namespace Artech.Core.UI.Controls
{
    public class GxStatusBar : StatusStrip
    {
        public GxStatusBar()
        {
            Name = "StatusBar";
            Items.Add(new ToolStripStatusLabel("Ready"));
        }
    }

    /// <summary>An MDI window holding a tool window in its pane.</summary>
    public class MdiChildForm : MdiChildWindow
    {
        public MdiChildForm(IToolWindow toolWindow)
        {
            Text = toolWindow.ToolName;
            Pane = new DockableControlPane(toolWindow.Id.ToString(), (Control)toolWindow, toolWindow.ToolName);
            Pane.Closed += (s, e) => Close();
            Controls.Add(Pane.Page);
            Pane.Page.Dock = DockStyle.Fill;
        }

        public DockableControlPane Pane { get; private set; }
    }
}

namespace Artech.Core.UI.Documents
{
    /// <summary>A window of several views, one of them active.</summary>
    public class MultipleViews : MdiChildWindow
    {
        public Control ActiveChildControl { get { return ActiveControl; } }
    }
}

namespace Artech.Core.UI.Resources
{
    public static class General
    {
        public static string MMLocateInFolderView { get { return "Locate in Folder View"; } }
        public static string MMViewHistory { get { return "View History"; } }
        public static string MMSaveAs { get { return "Save As..."; } }
        public static Icon latestChangesView { get { return SystemIcons.Information; } }
        public static Icon CrossReference { get { return SystemIcons.Application; } }
    }
}

namespace Artech.Core.UI.Managers
{
    /// <summary>Builds the main menu bar from the declarations; items run their commands.</summary>
    public class MenuManager : IMenuBuilder
    {
        private readonly MenuStrip strip = new MenuStrip();

        public MenuManager() { strip.Name = "MainMenu"; }

        public MenuStrip Strip { get { return strip; } }

        public ToolStripMenuItem FindMenu(string name)
        {
            return strip.Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Name == name);
        }

        public void AddMenues(PackageMenu[] menues, PackageCommand[] commands, CommandGroup[] groups, IMenuResolver resolver)
        {
            foreach (PackageMenu menu in menues ?? new PackageMenu[0])
            {
                ToolStripMenuItem top = FindMenu(menu.name);
                if (top == null)
                {
                    top = new ToolStripMenuItem(resolver.GetString(menu.text)) { Name = menu.name };
                    // Packages' menus come before Help, which stays last.
                    ToolStripMenuItem help = FindMenu("Help");
                    strip.Items.Insert(help == null ? strip.Items.Count : strip.Items.IndexOf(help), top);
                    top.DropDownOpening += (s, e) => UpdateStates((ToolStripMenuItem)s);
                }
                AddEntries(top, menu.Items, commands, groups, resolver);
            }
        }

        private void AddEntries(ToolStripMenuItem top, MenuEntry[] entries, PackageCommand[] commands, CommandGroup[] groups, IMenuResolver resolver)
        {
            foreach (MenuEntry entry in entries ?? new MenuEntry[0])
            {
                if (entry.group != null)
                {
                    CommandGroup group = (groups ?? new CommandGroup[0]).First(g => g.name == entry.group);
                    top.DropDownItems.Add(new ToolStripSeparator());
                    AddEntries(top, group.Items, commands, groups, resolver);
                    continue;
                }
                PackageCommand command = (commands ?? new PackageCommand[0]).First(c => c.name == entry.command);
                CommandKey key = new CommandKey(resolver.PackageId, command.name);
                ToolStripMenuItem item = new ToolStripMenuItem(resolver.GetString(command.text)) { Name = command.name, Tag = key };
                item.Click += (s, e) => Run(key);
                top.DropDownItems.Add(item);
            }
        }

        private static void Run(CommandKey key)
        {
            try
            {
                Artech.Core.UI.CoreBase.CommandManager.Execute(key);
            }
            catch (Exception e)
            {
                Artech.Common.Exceptions.ExceptionManager.HandleException(e);
            }
        }

        /// <summary>Sets each item's enabled, checked and text from its command's state.</summary>
        public void UpdateStates(ToolStripMenuItem top)
        {
            foreach (ToolStripMenuItem item in top.DropDownItems.OfType<ToolStripMenuItem>())
            {
                CommandStatus status = Artech.Core.UI.CoreBase.CommandManager.QueryState((CommandKey)item.Tag);
                item.Enabled = status.State == CommandState.Enabled;
                item.Checked = status.Checked;
                if (status.Text != null)
                    item.Text = status.Text;
            }
        }
    }

    public static class KnowledgeBaseManager
    {
        /// <summary>Opens the KB of a "gx://folder" address.</summary>
        public static void Open(string uri)
        {
            string location = uri.StartsWith("gx://") ? uri.Substring("gx://".Length) : uri;
            if (!File.Exists(Path.Combine(location, KnowledgeBase.FileName)))
                throw new Artech.Common.Exceptions.GxException("There is no knowledge base at " + location);
            UIServices.KB.Open(location);
            if (MdiMainWindow.Environment != null)
                MdiMainWindow.Environment.Text = "EldeRen - " + Path.GetFileName(UIServices.KB.CurrentKB.Location);
        }

        public static void Close()
        {
            UIServices.KB.Close();
        }
    }
}

namespace Artech.Core.UI
{
    /// <summary>The core package: its command target and tool windows.</summary>
    public class CoreBase : IGxPackage, ICommandTarget
    {
        private static readonly CoreBase core = new CoreBase();
        private readonly CommandDelegator commands = new CommandDelegator();

        public static CoreBase Core { get { return core; } }
        public static Artech.FrameworkDE.Commands.CommandManager CommandManager { get; set; }

        private CoreBase()
        {
            commands.AddCommand(CommandKeys.Core.New, New, WhenKBOpen);
            commands.AddCommand(CommandKeys.Core.Save, p => ActiveDocument().Save() || true, WhenDocument);
            commands.AddCommand(CommandKeys.Core.Close, p => { ActiveDocument().Close(); return true; }, WhenDocument);
            commands.AddCommand(CommandKeys.Core.Export, Export, WhenDocument);
            commands.AddCommand(CommandKeys.Core.Import, Import, WhenKBOpen);
            commands.AddCommand(CommandKeys.Core.KBProperties, p => { new PropertiesDialog(UIServices.KB.CurrentModel).ShowDialog(); return true; }, WhenKBOpen);
            commands.AddCommand(CommandKeys.Core.Exit, p => { MdiMainWindow.Environment.Close(); return true; });
            commands.AddCommand(CommandKeys.Core.Options, p => { new OptionsDialog().ShowDialog(); return true; });
            commands.AddCommand(CommandKeys.Core.Output, p => { Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible(); return true; });
            commands.AddCommand(CommandKeys.Core.FolderView, p => MdiMainWindow.Environment.ShowToolWindow(ToolWindowsGuid.NavigatorView, true));
        }

        public Guid Id { get { return UIPackageGuid.Core; } }
        public IGxServiceProvider Services { get; set; }

        private static Artech.Core.UI.Documents.DocumentWindow ActiveDocument()
        {
            return (Artech.Core.UI.Documents.DocumentWindow)UIServices.Environment.ActiveDocument;
        }

        private static bool WhenDocument(ICommandAdapter adapter, ref CommandStatus status)
        {
            status.State = ActiveDocument() != null ? CommandState.Enabled : CommandState.Disabled;
            return true;
        }

        private static bool WhenKBOpen(ICommandAdapter adapter, ref CommandStatus status)
        {
            status.State = UIServices.KB.CurrentKB != null ? CommandState.Enabled : CommandState.Disabled;
            return true;
        }

        /// <summary>Exports the active document's object to a file, given or asked.</summary>
        private static bool Export(params object[] parameters)
        {
            string file = parameters.Length > 0 ? (string)parameters[0] : AskFile(new SaveFileDialog());
            if (file != null)
                Artech.Common.Helpers.Kmw.KmwExporter.Export(ActiveDocument().Object, file);
            return true;
        }

        /// <summary>Imports the objects of a file, given or asked, and opens the last one.</summary>
        private static bool Import(params object[] parameters)
        {
            string file = parameters.Length > 0 ? (string)parameters[0] : AskFile(new OpenFileDialog());
            if (file == null)
                return true;
            KBObject obj = Artech.Common.Helpers.Kmw.KmwExporter.Import(UIServices.KB.CurrentModel, file);
            if (obj != null)
                UIServices.DocumentManager.OpenDocument(obj);
            return true;
        }

        private static string AskFile(FileDialog dialog)
        {
            using (dialog)
            {
                dialog.Filter = "Export files (*.xml)|*.xml";
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>
        /// Creates an object of a registered type and opens it. The type and the name are asked
        /// in the New Object dialog unless given as the command's parameters.
        /// </summary>
        private static bool New(params object[] parameters)
        {
            Type type = parameters.Length > 1 ? (Type)parameters[0] : null;
            string name = parameters.Length > 1 ? (string)parameters[1] : null;
            if (type == null)
                using (NewObjectDialog dialog = new NewObjectDialog())
                {
                    if (dialog.ShowDialog() != DialogResult.OK || dialog.SelectedType == null || dialog.ObjectName == "")
                        return true;
                    type = dialog.SelectedType;
                    name = dialog.ObjectName;
                }
            KBObject obj = KBObject.Create(UIServices.KB.CurrentModel, type.GUID);
            obj.Name = name;
            UIServices.DocumentManager.OpenDocument(obj);
            return true;
        }

        public bool Exec(CommandKey cmdKey, params object[] parameters) { return commands.Exec(cmdKey, parameters); }
        public bool QueryState(CommandKey cmdKey, ICommandAdapter adap, ref CommandStatus status) { return commands.QueryState(cmdKey, adap, ref status); }

        public void OnTabClosing(object sender, CancelableMdiTabEventArgs e) { }

        public void OnTabSelected(object sender, MdiTabEventArgs e) { }

        public IToolWindow CreateToolWindow(Guid guid)
        {
            if (guid == Artech.Core.UI.ToolWindows.OutputToolWindow.ToolId)
                return Artech.Core.UI.ToolWindows.ToolWindows.Output;
            if (guid == ToolWindowsGuid.NavigatorView)
                return UIServices.NavigatorView;
            if (guid == FolderView.ToolId)
                return UIServices.ModelTree.GetModelTree();
            return null;
        }
    }

    /// <summary>Tools > Options: each registered category's settings in a property grid.</summary>
    public class OptionsDialog : Form
    {
        public OptionsDialog()
        {
            Text = "Options";
            Size = new Size(520, 400);
            ListBox pages = new ListBox { Name = "pages", Dock = DockStyle.Left, Width = 140 };
            PropertyGrid grid = new PropertyGrid { Name = "grid", Dock = DockStyle.Fill, ToolbarVisible = false };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            foreach (ConfigurationCategory category in UIServices.ToolsOptions.Categories)
                pages.Items.Add(category.Name);
            pages.SelectedIndexChanged += (s, e) => grid.SelectedObject = UIServices.ToolsOptions.Categories.ElementAt(pages.SelectedIndex).Settings;
            Controls.Add(grid);
            Controls.Add(pages);
            Controls.Add(ok);
            AcceptButton = ok;
            if (pages.Items.Count > 0)
                pages.SelectedIndex = 0;
        }
    }

    /// <summary>The folder view: the KB's objects by type; opening one opens its document.</summary>
    public class FolderView : UserControl, IToolWindow
    {
        public static readonly Guid ToolId = new Guid("3f0e6b1c-52a7-4d8e-9b3f-1c2d4e5f6a7b");
        private readonly TreeView tree = new TreeView { Name = "tree", Dock = DockStyle.Fill, HideSelection = false };

        public FolderView()
        {
            ToolName = "Folder View";
            Controls.Add(tree);
            tree.NodeMouseDoubleClick += (s, e) => { if (e.Node.Tag is KBObject) UIServices.DocumentManager.OpenDocument((KBObject)e.Node.Tag); };
            UIServices.KB.Changed += (s, e) => Reload();
        }

        public Guid Id { get { return ToolId; } }
        public string ToolName { get; set; }
        public TreeView Tree { get { return tree; } }

        public void Reload()
        {
            tree.Nodes.Clear();
            if (UIServices.KB.CurrentModel == null)
                return;
            TreeNode root = tree.Nodes.Add(Path.GetFileName(UIServices.KB.CurrentKB.Location));
            foreach (IGrouping<string, KBObject> kind in UIServices.KB.CurrentModel.Objects.GetAll().GroupBy(o => KindName(o)).OrderBy(g => g.Key))
            {
                TreeNode folder = root.Nodes.Add(kind.Key, kind.Key);
                foreach (KBObject obj in kind.OrderBy(o => o.Name))
                    folder.Nodes.Add(new TreeNode(obj.Name) { Tag = obj, Name = obj.Name });
            }
            root.ExpandAll();
        }

        private static string KindName(KBObject obj)
        {
            Type type;
            if (obj is Artech.Elderen.Common.Objects.Procedure)
                return "Procedures";
            if (KBObject.Types.TryGetValue(obj.Type, out type))
                return type.Name;
            return "Objects";
        }

        public void SelectNodes(KBObject[] objects, bool expand, bool focus)
        {
            foreach (TreeNode node in Nodes(tree.Nodes))
                if (objects.Contains(node.Tag))
                {
                    tree.SelectedNode = node;
                    if (expand)
                        node.EnsureVisible();
                }
            if (focus)
                tree.Focus();
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in Nodes(node.Nodes))
                    yield return child;
            }
        }
    }
}
