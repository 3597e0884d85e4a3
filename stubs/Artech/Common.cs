// Stand-in for the IDE framework's common helpers (Artech.Common.*, Artech.Udm.Framework.*) and the
// CompositeUI event broker attribute: keys, references, properties, conversions, user settings,
// KMW export attributes and command plumbing, only as far as the project's code calls them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace Artech.Udm.Framework
{
    /// <summary>Identifies a KB object by its type and id.</summary>
    public class EntityKey
    {
        public EntityKey(Guid type, int id) { Type = type; Id = id; }
        public Guid Type { get; private set; }
        public int Id { get; private set; }
        public override bool Equals(object obj) { EntityKey k = obj as EntityKey; return k != null && k.Type == Type && k.Id == Id; }
        public override int GetHashCode() { return Type.GetHashCode() ^ Id; }
        public override string ToString() { return Type + ":" + Id; }
    }
}

namespace Artech.Udm.Framework.References
{
    public enum ReferenceType { Use, CALL, Entity }

    /// <summary>A reference from one KB object to another.</summary>
    public class EntityReference
    {
        public EntityReference(Artech.Architecture.Common.Objects.KBModel model, EntityKey from, EntityKey to, int count, ReferenceType type)
        {
            From = from; To = to; ReferenceType = type;
        }
        public EntityKey From { get; private set; }
        public EntityKey To { get; private set; }
        public ReferenceType ReferenceType { get; private set; }
    }

    /// <summary>A reference held by its source object, which is the from side.</summary>
    public class EntityReferenceTo
    {
        public EntityReferenceTo(EntityKey to, int count, ReferenceType type) { To = to; ReferenceType = type; }
        public EntityKey To { get; private set; }
        public ReferenceType ReferenceType { get; private set; }
    }
}

namespace Artech.Common.Properties
{
    public class Property
    {
        public Property(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; set; }
    }

    /// <summary>The definitions of the properties of one kind of owner, with their defaults.</summary>
    public class PropertiesDefinition
    {
        internal static readonly Dictionary<string, List<PropertiesDefinition>> Registered = new Dictionary<string, List<PropertiesDefinition>>();
        private readonly List<Property> defaults = new List<Property>();

        public PropertiesDefinition(string key) { Key = key; }
        public string Key { get; private set; }
        public IEnumerable<Property> Definitions { get { return defaults; } }

        public void AddDefinition(string name, Type type, object defaultValue, object extra)
        {
            defaults.Add(new Property(name, defaultValue));
        }

        internal static void Register(string key, PropertiesDefinition definition)
        {
            if (!Registered.ContainsKey(key))
                Registered[key] = new List<PropertiesDefinition>();
            Registered[key].Add(definition);
        }

        internal static object DefaultValue(string key, string name)
        {
            List<PropertiesDefinition> list;
            if (Registered.TryGetValue(key, out list))
                foreach (PropertiesDefinition pd in list)
                    foreach (Property p in pd.defaults)
                        if (p.Name == name)
                            return p.Value;
            return null;
        }
    }

    public static class DefinitionsHelper
    {
        public static string GetPropertiesDefinitionKey<T>() { return typeof(T).FullName; }
    }

    /// <summary>A set of named values: a model's, an environment's or an object's properties.</summary>
    public class PropertiesObject
    {
        private readonly List<Property> properties = new List<Property>();
        private readonly string definitionKey;

        public PropertiesObject(string definitionKey) { this.definitionKey = definitionKey; }

        public List<Property> Properties { get { return properties; } }

        public object GetPropertyValue(string name)
        {
            foreach (Property p in properties)
                if (p.Name == name)
                    return p.Value;
            return definitionKey == null ? null : PropertiesDefinition.DefaultValue(definitionKey, name);
        }

        public T GetPropertyValue<T>(string name)
        {
            object value = GetPropertyValue(name);
            if (value == null)
                return default(T);
            if (value is T)
                return (T)value;
            return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        public void SetPropertyValue(string name, object value)
        {
            foreach (Property p in properties)
                if (p.Name == name)
                {
                    p.Value = value;
                    return;
                }
            properties.Add(new Property(name, value));
        }
    }

    public static class PropertyAccessor
    {
        public static string GetPropertyValue(object owner, string name)
        {
            object value = ((PropertiesObject)owner).GetPropertyValue(name);
            return value == null ? null : value.ToString();
        }
    }
}

namespace Artech.Common.Helpers
{
    public static class Convert
    {
        public static byte[] ToByteArray(string value) { return Encoding.UTF8.GetBytes(value); }
        public static string ToString(byte[] data, object owner) { return data == null ? "" : Encoding.UTF8.GetString(data); }
    }

    /// <summary>User settings kept in an XML file under the user's application data folder.</summary>
    public static class ConfigurationHelper
    {
        public static string SettingsFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elderen", "UserSettings.xml"); }
        }

        private static XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(SettingsFile))
                doc.Load(SettingsFile);
            else
                doc.AppendChild(doc.CreateElement("settings"));
            return doc;
        }

        public static string GetUserSetting(string key, string defaultValue)
        {
            foreach (XmlElement e in Load().DocumentElement.ChildNodes.OfType<XmlElement>())
                if (e.GetAttribute("key") == key)
                    return e.InnerText;
            return defaultValue;
        }

        public static void SetUserSetting(string key, string value)
        {
            XmlDocument doc = Load();
            XmlElement setting = doc.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.GetAttribute("key") == key);
            if (setting == null)
            {
                setting = doc.CreateElement("setting");
                setting.SetAttribute("key", key);
                doc.DocumentElement.AppendChild(setting);
            }
            setting.InnerText = value;
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            doc.Save(SettingsFile);
        }
    }
}

namespace Artech.Common.Helpers.Kmw
{
    public enum KmwElementType { Element, String, Attribute }

    /// <summary>Marks a class or property written by File > Export.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class KmwElementAttribute : Attribute
    {
        public KmwElementType Type { get; set; }
    }

    /// <summary>Marks a collection property written by File > Export, one element per item.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KmwCollectionAttribute : Attribute
    {
        public KmwElementType Type { get; set; }
    }
}

namespace Artech.Common.Helpers.Xml
{
    public static class XPathNavHelper
    {
        public static bool SelectSingleNode(XPathNavigator navigator, string xpath, out XPathNavigator result)
        {
            result = navigator.SelectSingleNode(xpath);
            return result != null;
        }
    }
}

namespace Artech.Common.Collections
{
    public class BaseCollection<T> : List<T>
    {
    }
}

namespace Artech.Common.Framework.Commands
{
    public class CommandKey
    {
        public CommandKey(Guid package, string name) { Package = package; Name = name; }
        public Guid Package { get; private set; }
        public string Name { get; private set; }
        public override bool Equals(object obj) { CommandKey k = obj as CommandKey; return k != null && k.Package == Package && k.Name == Name; }
        public override int GetHashCode() { return Package.GetHashCode() ^ Name.GetHashCode(); }
    }

    public enum CommandState { Enabled, Disabled, NotSupported }

    public struct CommandStatus
    {
        public CommandStatus(CommandState state) : this() { State = state; }
        public CommandState State { get; set; }
        public bool Checked { get; set; }
        public string Text { get; set; }
    }

    public interface ICommandAdapter { }

    public interface ICommandTarget
    {
        bool Exec(CommandKey cmdKey, params object[] parameters);
        bool QueryState(CommandKey cmdKey, ICommandAdapter adap, ref CommandStatus status);
    }

    public delegate bool ExecHandler(params object[] parameters);
    public delegate bool QueryHandler(ICommandAdapter adap, ref CommandStatus status);

    /// <summary>A command target that maps command keys to handlers.</summary>
    public class CommandDelegator : ICommandTarget
    {
        private readonly Dictionary<CommandKey, ExecHandler> execs = new Dictionary<CommandKey, ExecHandler>();
        private readonly Dictionary<CommandKey, QueryHandler> queries = new Dictionary<CommandKey, QueryHandler>();

        public void AddCommand(CommandKey key, ExecHandler exec) { AddCommand(key, exec, null); }

        public void AddCommand(CommandKey key, ExecHandler exec, QueryHandler query)
        {
            execs[key] = exec;
            if (query != null)
                queries[key] = query;
        }

        public bool Exec(CommandKey cmdKey, params object[] parameters)
        {
            ExecHandler exec;
            return execs.TryGetValue(cmdKey, out exec) && exec(parameters);
        }

        public bool QueryState(CommandKey cmdKey, ICommandAdapter adap, ref CommandStatus status)
        {
            QueryHandler query;
            if (queries.TryGetValue(cmdKey, out query))
                return query(adap, ref status);
            if (!execs.ContainsKey(cmdKey))
                return false;
            status.State = CommandState.Enabled;
            return true;
        }
    }
}

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>Subscribes a method to an event topic raised through the events service.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        /// <summary>
        /// Only a topic is taken here. The CompositeUI attribute also has a constructor taking a
        /// ThreadOption, which picks the thread the subscriber runs on.
        /// </summary>
        public EventSubscriptionAttribute(string topic) { Topic = topic; }
        public string Topic { get; private set; }
    }
}
