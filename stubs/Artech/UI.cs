// Stand-in for the IDE framework's services and package base (Artech.Architecture.*.Services,
// .Packages, .Editors, .Controls, Artech.Core.UI.ToolWindows): the current KB, the output, the
// events broker, tools options, documents, package registrations and the editor base.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.XPath;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Objects;
using Artech.Common.Framework.Commands;
using Artech.Common.Properties;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace Artech.Architecture.Common.Services
{
    public interface IGxServiceProvider { }
    public interface IReferenceResolver { }

    public static class CommonServices
    {
        private static readonly OutputService output = new OutputService();
        public static OutputService Output { get { return output; } }
    }

    /// <summary>The lines written to the Output window.</summary>
    public class OutputService
    {
        private readonly List<string> lines = new List<string>();
        public event EventHandler Changed;
        public IList<string> Lines { get { return lines.AsReadOnly(); } }

        public void Clear() { lines.Clear(); OnChanged(); }
        public void AddLine(string text) { lines.Add(text); OnChanged(); }
        public void AddErrorLine(string text) { lines.Add("error: " + text); OnChanged(); }

        private void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
    }

    /// <summary>The event broker: participants' [EventSubscription] methods receive raised topics.</summary>
    public static class EventsService
    {
        private static readonly EventBroker events = new EventBroker();
        public static EventBroker Events { get { return events; } }
    }

    public class EventBroker
    {
        private readonly List<object> participants = new List<object>();

        public void Participate(object participant)
        {
            if (!participants.Contains(participant))
                participants.Add(participant);
        }

        public void Raise(string topic, object sender, EventArgs args)
        {
            foreach (object participant in participants.ToList())
                foreach (MethodInfo method in participant.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    foreach (EventSubscriptionAttribute s in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                        if (s.Topic == topic)
                            method.Invoke(participant, new object[] { sender, args });
        }
    }
}

namespace Artech.Architecture.UI.Framework.Objects
{
    public interface IGxDocument
    {
        KBObject Object { get; }
    }

    public class DocumentCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        public DocumentCancelEventArgs(IGxDocument document) { Document = document; }
        public IGxDocument Document { get; private set; }
    }
}

namespace Artech.Architecture.UI.Framework.Controls
{
    public interface IToolWindow
    {
        Guid Id { get; }
        string ToolName { get; set; }
    }
}

namespace Artech.Architecture.UI.Framework.Services
{
    public static class UIServices
    {
        private static readonly KBService kb = new KBService();
        private static readonly ToolsOptionsService toolsOptions = new ToolsOptionsService();
        private static readonly DocumentManagerService documentManager = new DocumentManagerService();
        private static readonly ToolWindowsService toolWindows = new ToolWindowsService();
        private static readonly NavigatorView navigatorView = new NavigatorView();
        private static readonly NavigatorService navigator = new NavigatorService();
        private static readonly ModelTreeService modelTree = new ModelTreeService();
        private static readonly EnvironmentService environment = new EnvironmentService();
        private static readonly TrackSelectionService trackSelection = new TrackSelectionService();
        private static readonly CallBrowserService callBrowser = new CallBrowserService();
        private static readonly ObjectsService objects = new ObjectsService();

        public static KBService KB { get { return kb; } }
        public static ToolsOptionsService ToolsOptions { get { return toolsOptions; } }
        public static DocumentManagerService DocumentManager { get { return documentManager; } }
        public static ToolWindowsService ToolWindows { get { return toolWindows; } }
        public static NavigatorView NavigatorView { get { return navigatorView; } }
        public static NavigatorService Navigator { get { return navigator; } }
        public static ModelTreeService ModelTree { get { return modelTree; } }
        public static EnvironmentService Environment { get { return environment; } }
        public static TrackSelectionService TrackSelection { get { return trackSelection; } }
        public static CallBrowserService CallBrowser { get { return callBrowser; } }
        public static ObjectsService Objects { get { return objects; } }
    }

    /// <summary>The KB open in the IDE.</summary>
    public class KBService
    {
        public KnowledgeBase CurrentKB { get; private set; }
        public KBModel CurrentModel { get { return CurrentKB == null ? null : CurrentKB.WorkingModel; } }

        public event EventHandler Changed;

        /// <summary>Opens the KB; its web application serves what was deployed before.</summary>
        public KnowledgeBase Open(string location)
        {
            CurrentKB = KnowledgeBase.Open(location);
            Artech.Elderen.Common.Services.KBWebApplication.Start(CurrentKB);
            CurrentKB.Saved += (s, e) => OnChanged();
            OnChanged();
            return CurrentKB;
        }

        public void Close()
        {
            Artech.Elderen.Common.Services.KBWebApplication.Stop();
            CurrentKB = null;
            OnChanged();
        }

        private void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
    }

    public class ConfigurationCategory
    {
        public ConfigurationCategory(string name, object settings) { Name = name; Settings = settings; }
        public string Name { get; private set; }
        public object Settings { get; private set; }
    }

    /// <summary>The pages of Tools > Options.</summary>
    public class ToolsOptionsService
    {
        private readonly List<ConfigurationCategory> categories = new List<ConfigurationCategory>();
        public IEnumerable<ConfigurationCategory> Categories { get { return categories; } }
        public void RegisterCategory(ConfigurationCategory category) { categories.Add(category); }
    }

}

namespace Artech.Architecture.UI.Framework.Packages
{
    /// <summary>Base of a UI package: keeps what Initialize registers for the core to use.</summary>
    public abstract class AbstractPackageUI : IGxPackageUI
    {
        private readonly List<KBObjectCategoryDescriptor> categories = new List<KBObjectCategoryDescriptor>();
        private readonly List<Type> objectTypes = new List<Type>();
        private readonly List<Type> partTypes = new List<Type>();
        private readonly Dictionary<Guid, Type> editors = new Dictionary<Guid, Type>();
        private readonly List<ICommandTarget> commandTargets = new List<ICommandTarget>();

        public virtual string Name { get { return GetType().Name; } }
        public Guid Id { get { return GetType().GUID; } }
        public IGxServiceProvider Services { get; set; }
        public IEnumerable<KBObjectCategoryDescriptor> Categories { get { return categories; } }
        public IEnumerable<Type> ObjectTypes { get { return objectTypes; } }
        public IEnumerable<Type> PartTypes { get { return partTypes; } }
        public IDictionary<Guid, Type> Editors { get { return editors; } }
        public IEnumerable<ICommandTarget> CommandTargets { get { return commandTargets; } }

        public virtual void Initialize(IGxServiceProvider services) { Services = services; }

        protected void AddCategory(Guid id, string name, System.Drawing.Icon icon)
        {
            categories.Add(new KBObjectCategoryDescriptor(id, name, icon));
        }

        protected void AddObjectType<T>()
        {
            objectTypes.Add(typeof(T));
            KBObject.Types[typeof(T).GUID] = typeof(T);
        }

        protected void AddPart<T>() { partTypes.Add(typeof(T)); }

        protected void AddEditor<T>(Guid partType) { editors[partType] = typeof(T); }

        protected void AddPropertiesDefinition(string key, PropertiesDefinition definition) { PropertiesDefinition.Register(key, definition); }

        protected void AddCommandTarget(ICommandTarget target) { commandTargets.Add(target); }

        public virtual IToolWindow CreateToolWindow(Guid toolWindowId) { return null; }

        public ICommandTarget GetCommandTarget() { return commandTargets.FirstOrDefault(); }

        public virtual void ReadPart(KBObjectPart part, KBModel model, IReferenceResolver resolver, XPathNavigator partNavigator) { }
    }
}

namespace Artech.Architecture.UI.Framework.Editors
{
    /// <summary>Base of a part editor hosted in a document window.</summary>
    public class BaseEditor : UserControl
    {
        private static readonly FieldInfo dirtyField = typeof(DataGridView).GetField("isCurrentCellDirty", BindingFlags.NonPublic | BindingFlags.Instance);
        private readonly HashSet<Control> hooked = new HashSet<Control>();

        public BaseEditor()
        {
            HandleCreated += (s, e) => HookGrids(this);
        }

        /// <summary>
        /// Mono's DataGridView never raises CurrentCellDirtyStateChanged; the editor's grids get
        /// it as on .NET, when an editing control's value changes or a check box cell is clicked.
        /// </summary>
        private void HookGrids(Control parent)
        {
            if (dirtyField == null)
                return;
            foreach (Control c in parent.Controls)
            {
                DataGridView grid = c as DataGridView;
                if (grid != null && hooked.Add(grid))
                {
                    grid.EditingControlShowing += (s, e) =>
                    {
                        if (!hooked.Add(e.Control))
                            return;
                        ComboBox combo = e.Control as ComboBox;
                        if (combo != null)
                            combo.SelectedIndexChanged += (x, y) => RaiseDirty(grid);
                        else
                            e.Control.TextChanged += (x, y) => RaiseDirty(grid);
                    };
                    grid.CellContentClick += (s, e) =>
                    {
                        if (e.RowIndex >= 0 && grid[e.ColumnIndex, e.RowIndex] is DataGridViewCheckBoxCell)
                            RaiseDirty(grid);
                    };
                }
                HookGrids(c);
            }
        }

        private static void RaiseDirty(DataGridView grid)
        {
            if (grid.CurrentCell == null || (!grid.IsCurrentCellInEditMode && !(grid.CurrentCell is DataGridViewCheckBoxCell)))
                return;
            // A choice is the cell's value at once, as .NET's commit of the edit gives it.
            if (grid.EditingControl is ComboBox)
                grid.CurrentCell.Value = ((ComboBox)grid.EditingControl).SelectedItem;
            dirtyField.SetValue(grid, true);
            typeof(DataGridView).GetMethod("OnCurrentCellDirtyStateChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { EventArgs.Empty });
            dirtyField.SetValue(grid, false);
        }

        public KBObjectPart Part { get; set; }
        public bool IsDirty { get; private set; }
        public event EventHandler Changed;

        /// <summary>Starts the editor unchanged.</summary>
        public void Initialize() { IsDirty = false; }

        public void DocumentChanged()
        {
            IsDirty = true;
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        public void Load(KBObjectPart part)
        {
            Part = part;
            LoadDocument(part);
        }

        protected virtual void LoadDocument(KBObjectPart part) { }
    }
}

namespace Artech.Core.UI.ToolWindows
{
    public static class ToolWindows
    {
        private static OutputToolWindow output;
        public static OutputToolWindow Output { get { return output ?? (output = new OutputToolWindow()); } }
    }

    /// <summary>The Output tool window: shows the output service's lines.</summary>
    public class OutputToolWindow : UserControl, IToolWindow
    {
        public static readonly Guid ToolId = new Guid("7c1de5e3-71a3-4b3e-b7d5-61e6f1a9b1a5");
        private readonly TextBox text = new TextBox();

        public OutputToolWindow()
        {
            ToolName = "Output";
            text.Multiline = true;
            text.ReadOnly = true;
            text.ScrollBars = ScrollBars.Both;
            text.Dock = DockStyle.Fill;
            Controls.Add(text);
            CommonServices.Output.Changed += (s, e) => text.Text = string.Join(Environment.NewLine, CommonServices.Output.Lines);
        }

        public Guid Id { get { return ToolId; } }
        public string ToolName { get; set; }

        /// <summary>Shows the Output window's pane in the main window.</summary>
        public void MakeVisible()
        {
            Visible = true;
            if (Artech.FrameworkDE.MdiMainWindow.Environment != null)
                Artech.FrameworkDE.MdiMainWindow.Environment.ShowToolWindow(Id, false);
        }
    }

    /// <summary>The service that gives the Output tool window to the core's declaration.</summary>
    public class OutputWindowService : Artech.Architecture.Common.Services.IGxService
    {
        public OutputToolWindow GetOutputWindow() { return ToolWindows.Output; }
    }
}

namespace Artech.Architecture.Common.Packages
{
    /// <summary>A package loaded by the core.</summary>
    public interface IGxPackage
    {
        Guid Id { get; }
        Artech.Architecture.Common.Services.IGxServiceProvider Services { get; set; }
    }
}

namespace Artech.Architecture.UI.Framework.Helper
{
    /// <summary>The images or strings resource of a package, by its base name.</summary>
    public class GxResourceManager : System.Resources.ResourceManager
    {
        public GxResourceManager(string baseName, Assembly assembly) : base(baseName, assembly) { }
    }
}
