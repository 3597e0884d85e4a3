// Stand-in for the IDE core's package loading and command routing (Artech.Core,
// Artech.Architecture.Common.Packages, Artech.Packages.Definition, Artech.Layers.Framework,
// Artech.FrameworkDE.Commands, Artech.Common.Exceptions): packages found beside the exe are
// created, initialized and their declarations handed to the registered layer loader; commands
// go down the chain of command, then to the packages' command targets, then to the core.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Helper;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Common.Framework.Commands;
using Artech.Layers.Framework;
using Artech.Packages.Definition;

namespace Artech.Packages.Definition
{
    [XmlRoot("Package")]
    public class Package
    {
        [XmlAttribute] public string name;
        [XmlArrayItem("Resource")] public Resource[] Resources;
        [XmlArrayItem("Menu")] public PackageMenu[] Menues;
        [XmlArrayItem("Command")] public PackageCommand[] Commands;
        [XmlArrayItem("Group")] public CommandGroup[] Groups;
        [XmlArrayItem("ToolWindow")] public ToolWindow[] ToolWindows;
    }

    public enum ResourceType { Images, Strings }

    public class Resource
    {
        [XmlAttribute] public ResourceType type;
        [XmlAttribute] public string name;
    }

    /// <summary>A top menu: a menu of the same name that is already there takes the items.</summary>
    public class PackageMenu
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string text;
        [XmlElement("Item")] public MenuEntry[] Items;
    }

    /// <summary>A menu item: a command, or a group of commands after a separator.</summary>
    public class MenuEntry
    {
        [XmlAttribute] public string command;
        [XmlAttribute] public string group;
    }

    public class PackageCommand
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string text;
    }

    public class CommandGroup
    {
        [XmlAttribute] public string name;
        [XmlElement("Item")] public MenuEntry[] Items;
    }

    public enum ToolWindowLocation { Left, Right, Top, Bottom }

    public class ToolWindow
    {
        [XmlAttribute] public string title;
        [XmlAttribute] public bool mdi;
        [XmlAttribute] public bool visible = true;
        [XmlAttribute] public ToolWindowLocation location;
        [XmlAttribute] public string target;
        [XmlAttribute] public string service;
        [XmlAttribute] public string id;
    }
}

namespace Artech.Layers.Framework
{
    public interface IMenuResolver
    {
        Guid PackageId { get; }
        string GetString(string key);
    }

    /// <summary>Resolves a package's texts through its strings resource, else gives the key.</summary>
    public class DefaultMenuResolver : IMenuResolver
    {
        private readonly GxResourceManager strings;

        public DefaultMenuResolver(Guid packageId, GxResourceManager images, GxResourceManager strings)
        {
            PackageId = packageId;
            this.strings = strings;
        }

        public Guid PackageId { get; private set; }

        public string GetString(string key)
        {
            string text = strings == null || key == null ? null : strings.GetString(key);
            return text ?? key;
        }
    }

    public interface IMenuBuilder
    {
        void AddMenues(PackageMenu[] menues, PackageCommand[] commands, CommandGroup[] groups, IMenuResolver resolver);
    }
}

namespace Artech.Core
{
    public interface ILayerLoader
    {
        void Load(Package definition, Assembly assembly, IGxPackage package, Dictionary<string, IGxService> services, IMenuBuilder builder);
        void LoadCoreDeclarations(IMenuBuilder builder);
    }

    public static class PackageDeclarationLoader
    {
        /// <summary>Hands the declaration embedded in the package's assembly to the loader.</summary>
        public static void AddDeclarationXml(IMenuBuilder builder, IGxPackage package, ILayerLoader loader)
        {
            Package definition = ReadDeclaration(package.GetType());
            if (definition != null)
                loader.Load(definition, package.GetType().Assembly, package, GxServiceManager.NamedServices, builder);
        }

        /// <summary>The package's declaration: the resource "&lt;package's namespace&gt;.package.xml", if any.</summary>
        public static Package ReadDeclaration(Type packageType)
        {
            using (Stream stream = packageType.Assembly.GetManifestResourceStream(packageType.Namespace + ".package.xml"))
                return stream == null ? null : (Package)new XmlSerializer(typeof(Package)).Deserialize(stream);
        }
    }
}

namespace Artech.Architecture.Common.Services
{
    public interface IGxService { }

    public class GxServiceProvider : IGxServiceProvider
    {
        public IGxService GetService(string name)
        {
            IGxService service;
            GxServiceManager.NamedServices.TryGetValue(name, out service);
            return service;
        }
    }

    public static class GxServiceManager
    {
        private static readonly GxServiceProvider services = new GxServiceProvider();
        public static readonly Dictionary<string, IGxService> NamedServices = new Dictionary<string, IGxService>
        {
            { "Output", new Artech.Core.UI.ToolWindows.OutputWindowService() }
        };
        public static IGxServiceProvider Services { get { return services; } }
    }
}

namespace Artech.Architecture.Common.Packages
{
    public class PackageEventArgs : EventArgs
    {
        public PackageEventArgs(string name) { Name = name; }
        public string Name { get; private set; }
    }

    /// <summary>Finds, creates and initializes the packages, and keeps them.</summary>
    public class PackageManager
    {
        private static readonly PackageManager manager = new PackageManager();
        private readonly List<IGxPackage> packages = new List<IGxPackage>();

        public static PackageManager Manager { get { return manager; } }
        public Artech.Core.ILayerLoader LayerLoader { get; set; }
        public IEnumerable<IGxPackage> Packages { get { return packages; } }
        public event EventHandler<PackageEventArgs> PackageInitializing;
        public event EventHandler<PackageEventArgs> PackageLoaded;

        public IGxPackage GetPackage(Guid id) { return packages.FirstOrDefault(p => p.Id == id); }

        /// <summary>
        /// Loads the core's declarations, then every package class in the assemblies of the folder:
        /// a public class with a Guid attribute deriving from AbstractPackageUI.
        /// </summary>
        public void LoadPackages(string folder, IMenuBuilder builder)
        {
            LayerLoader.LoadCoreDeclarations(builder);
            foreach (string file in Directory.GetFiles(folder, "*.dll").OrderBy(f => f))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetExportedTypes();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type type in types.Where(t => !t.IsAbstract && typeof(AbstractPackageUI).IsAssignableFrom(t) && t.IsDefined(typeof(GuidAttribute), false)))
                    if (GetPackage(type.GUID) == null)
                        Load(type, builder);
            }
        }

        private void Load(Type type, IMenuBuilder builder)
        {
            try
            {
                AbstractPackageUI package = (AbstractPackageUI)Activator.CreateInstance(type);
                if (PackageInitializing != null)
                    PackageInitializing(this, new PackageEventArgs(package.Name));
                package.Initialize(GxServiceManager.Services);
                packages.Add(package);
                Package definition = Artech.Core.PackageDeclarationLoader.ReadDeclaration(type);
                if (definition != null)
                    LayerLoader.Load(definition, type.Assembly, package, GxServiceManager.NamedServices, builder);
                if (PackageLoaded != null)
                    PackageLoaded(this, new PackageEventArgs(package.Name));
            }
            catch (Exception e)
            {
                Artech.Common.Exceptions.ExceptionManager.LogException(e);
            }
        }
    }
}

namespace Artech.Common.Exceptions
{
    public class GxException : Exception
    {
        public GxException(string message) : base(message) { }
        public GxException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>Writes errors to the Output window.</summary>
    public static class ExceptionManager
    {
        public static void LogException(Exception e)
        {
            CommonServices.Output.AddErrorLine(e.Message);
        }

        public static void HandleException(Exception e)
        {
            LogException(e);
            Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();
        }
    }
}

namespace Artech.Common.Framework.Commands
{
    public interface ICommandTargetManager
    {
        IEnumerable<ICommandTarget> CurrentChainOfCommand();
        ICommandTarget GetPackage(Guid idPackage);
    }
}

namespace Artech.Common.Framework.Selection
{
    public interface ISelectionContainer { }
}

namespace Artech.FrameworkDE.Commands
{
    /// <summary>Runs a command on the first target that takes it.</summary>
    public class CommandManager
    {
        public ICommandTargetManager TargetManager { get; set; }

        /// <summary>The chain of command, then the packages' command targets, then the core.</summary>
        public IEnumerable<ICommandTarget> Targets()
        {
            if (TargetManager != null)
                foreach (ICommandTarget target in TargetManager.CurrentChainOfCommand())
                    yield return target;
            foreach (AbstractPackageUI package in PackageManager.Manager.Packages.OfType<AbstractPackageUI>())
                foreach (ICommandTarget target in package.CommandTargets)
                    yield return target;
            yield return Artech.Core.UI.CoreBase.Core;
        }

        public bool Execute(CommandKey cmdKey, params object[] parameters)
        {
            foreach (ICommandTarget target in Targets())
                if (target != null && target.Exec(cmdKey, parameters))
                    return true;
            return false;
        }

        public bool Execute(ICommandTarget target, CommandKey cmdKey, params object[] parameters)
        {
            return target.Exec(cmdKey, parameters);
        }

        public CommandStatus QueryState(CommandKey cmdKey)
        {
            foreach (ICommandTarget target in Targets())
            {
                CommandStatus status = new CommandStatus(CommandState.NotSupported);
                if (target != null && target.QueryState(cmdKey, null, ref status))
                    return status;
            }
            return new CommandStatus(CommandState.NotSupported);
        }
    }

    /// <summary>The edit commands, on the focused text box.</summary>
    public static class EditionCommands
    {
        private static CommandDelegator translator;

        public static ICommandTarget Translator()
        {
            if (translator == null)
            {
                translator = new CommandDelegator();
                translator.AddCommand(Artech.Architecture.UI.Framework.Commands.CommandKeys.Core.Cut, p => OnText(t => t.Cut()), QueryText);
                translator.AddCommand(Artech.Architecture.UI.Framework.Commands.CommandKeys.Core.Copy, p => OnText(t => t.Copy()), QueryText);
                translator.AddCommand(Artech.Architecture.UI.Framework.Commands.CommandKeys.Core.Paste, p => OnText(t => t.Paste()), QueryText);
            }
            return translator;
        }

        private static TextBoxBase FocusedText()
        {
            Form form = Form.ActiveForm;
            Control c = form == null ? null : form.ActiveControl;
            while (c is ContainerControl && ((ContainerControl)c).ActiveControl != null)
                c = ((ContainerControl)c).ActiveControl;
            return c as TextBoxBase;
        }

        private static bool OnText(Action<TextBoxBase> action)
        {
            TextBoxBase text = FocusedText();
            if (text == null)
                return false;
            action(text);
            return true;
        }

        private static bool QueryText(ICommandAdapter adapter, ref CommandStatus status)
        {
            if (FocusedText() == null)
                return false;
            status.State = CommandState.Enabled;
            return true;
        }
    }
}
