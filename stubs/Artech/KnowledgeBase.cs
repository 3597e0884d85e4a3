// Stand-in for the IDE framework's knowledge base (Artech.Architecture.Common.*): a KB is a folder
// holding kb.xml with the model's and the environment's properties and the objects; objects keep
// their parts' serialized data and their references. Object types come from the registered packages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Artech.Common.Properties;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;
using Artech.Architecture.Common.Collections;
using Artech.Architecture.Common.Events;
using Artech.Architecture.Common.Services;

namespace Artech.Architecture.Common.Objects
{
    /// <summary>A KB folder and its file.</summary>
    public class KnowledgeBase
    {
        public const string FileName = "kb.xml";

        public KnowledgeBase(string location)
        {
            Location = Path.GetFullPath(location);
            Environment = new PropertiesObject(null);
            WorkingModel = new KBModel(this);
        }

        public string Location { get; private set; }
        public KBModel WorkingModel { get; private set; }
        public PropertiesObject Environment { get; private set; }

        public static KnowledgeBase Open(string location)
        {
            KnowledgeBase kb = new KnowledgeBase(location);
            string file = Path.Combine(kb.Location, FileName);
            if (File.Exists(file))
                kb.Read(file);
            return kb;
        }

        private void Read(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            ReadProperties(doc.DocumentElement["ModelProperties"], WorkingModel);
            ReadProperties(doc.DocumentElement["Environment"], Environment);
            XmlElement objects = doc.DocumentElement["Objects"];
            if (objects == null)
                return;
            foreach (XmlElement e in objects.ChildNodes.OfType<XmlElement>())
            {
                KBObject obj = KBObject.Create(WorkingModel, new Guid(e.GetAttribute("type")));
                obj.ReadXml(e);
                WorkingModel.Objects.Attach(obj);
            }
        }

        internal static void ReadProperties(XmlElement parent, PropertiesObject owner)
        {
            if (parent == null)
                return;
            foreach (XmlElement p in parent.ChildNodes.OfType<XmlElement>())
                owner.SetPropertyValue(p.GetAttribute("name"), p.InnerText);
        }

        internal static void WriteProperties(XmlWriter writer, string element, PropertiesObject owner)
        {
            writer.WriteStartElement(element);
            foreach (Property p in owner.Properties)
            {
                writer.WriteStartElement("Property");
                writer.WriteAttributeString("name", p.Name);
                writer.WriteString(p.Value == null ? "" : System.Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public event EventHandler Saved;

        /// <summary>Writes the whole KB back to its file.</summary>
        public void Save()
        {
            Directory.CreateDirectory(Location);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(Path.Combine(Location, FileName), settings))
            {
                writer.WriteStartElement("KnowledgeBase");
                WriteProperties(writer, "ModelProperties", WorkingModel);
                WriteProperties(writer, "Environment", Environment);
                writer.WriteStartElement("Objects");
                foreach (KBObject obj in WorkingModel.Objects.GetAll())
                    obj.WriteXml(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            if (Saved != null)
                Saved(this, EventArgs.Empty);
        }
    }

    public class KBModel : PropertiesObject
    {
        public KBModel(KnowledgeBase kb) : base(DefinitionsHelper.GetPropertiesDefinitionKey<KBModel>())
        {
            KB = kb;
            Objects = new KBObjectCollection(this);
        }

        public KnowledgeBase KB { get; private set; }
        public KBObjectCollection Objects { get; private set; }

        /// <summary>Gives a view of the model of the asked type, built on this model.</summary>
        public T GetAs<T>() { return (T)Activator.CreateInstance(typeof(T), this); }
    }

    public class KBObjectCollection
    {
        private readonly KBModel model;
        private readonly List<KBObject> objects = new List<KBObject>();
        private int lastId;

        internal KBObjectCollection(KBModel model) { this.model = model; }

        public IEnumerable<KBObject> GetAll() { return objects.ToList(); }

        public KBObject Get(EntityKey key) { return objects.FirstOrDefault(o => o.Key.Equals(key)); }

        /// <summary>A new object's id, given when it is created, so references made before its first save point at it.</summary>
        internal int NewId() { return ++lastId; }

        internal void Attach(KBObject obj)
        {
            lastId = Math.Max(lastId, obj.Id);
            if (!objects.Contains(obj))
                objects.Add(obj);
        }

        internal void Remove(KBObject obj) { objects.Remove(obj); }
    }

    /// <summary>An object of the KB: its parts, properties and references.</summary>
    public class KBObject : PropertiesObject
    {
        /// <summary>The object types the core and the packages have registered, by type guid.</summary>
        public static readonly Dictionary<Guid, Type> Types = new Dictionary<Guid, Type>
        {
            { Artech.Elderen.Common.Objects.Procedure.ProcedureType, typeof(Artech.Elderen.Common.Objects.Procedure) }
        };
        private readonly List<EntityReferenceTo> externalReferences = new List<EntityReferenceTo>();
        private readonly List<EntityReferenceTo> storedReferences = new List<EntityReferenceTo>();

        public KBObject(KBModel model, Guid type) : base(null)
        {
            Model = model;
            Type = type;
            Id = model.Objects.NewId();
            Name = "";
            Description = "";
            Parts = new KBPartCollection<KBObject, KBObjectPart>();
            CreateParts();
        }

        private void CreateParts()
        {
            object[] composition = GetType().GetCustomAttributes(typeof(Descriptors.KBObjectCompositionAttribute), true);
            foreach (Descriptors.KBObjectCompositionAttribute c in composition)
                foreach (Type partType in c.Parts)
                    Parts.Add((KBObjectPart)Activator.CreateInstance(partType, this));
        }

        /// <summary>Gives up the parts' unsaved state: new parts are read from the saved data.</summary>
        public void Reload()
        {
            List<KBObjectPart> composed = Parts.Where(IsComposed).ToList();
            Parts.RemoveAll(p => composed.Contains(p));
            CreateParts();
            foreach (KBObjectPart part in Parts.Where(IsComposed))
            {
                part.Data = composed.First(x => x.Type == part.Type).Data;
                if (part.Data != null)
                    part.Deserialize(part.Data);
            }
        }

        private bool IsComposed(KBObjectPart part)
        {
            return GetType().GetCustomAttributes(typeof(Descriptors.KBObjectCompositionAttribute), true)
                .Cast<Descriptors.KBObjectCompositionAttribute>().Any(c => c.Parts.Contains(part.GetType()));
        }

        /// <summary>Creates a new object of a registered type; an unknown type gives a plain object.</summary>
        public static KBObject Create(KBModel model, Guid type)
        {
            Type t;
            if (Types.TryGetValue(type, out t))
                return (KBObject)Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { model }, null);
            return new KBObject(model, type);
        }

        public KBModel Model { get; private set; }
        public Guid Type { get; private set; }
        public int Id { get; internal set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public EntityKey Key { get { return new EntityKey(Type, Id); } }
        public KBPartCollection<KBObject, KBObjectPart> Parts { get; private set; }
        public bool IsNew { get { return Model.Objects.Get(Key) != this; } }
        public List<DateTime> History { get { return history; } }
        private readonly List<DateTime> history = new List<DateTime>();

        /// <summary>A new object with this one's content under another name.</summary>
        public KBObject CopyAs(string name)
        {
            foreach (KBObjectPart part in Parts)
                part.Data = part.Serialize();
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text))
                WriteXml(writer);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text.ToString());
            KBObject copy = Create(Model, Type);
            copy.ReadXml(doc.DocumentElement);
            copy.Id = Model.Objects.NewId();
            // The copy holds the references its original holds.
            copy.externalReferences.AddRange(copy.storedReferences);
            copy.Name = name;
            copy.history.Clear();
            return copy;
        }

        /// <summary>
        /// The references this object holds: those stored when it was last saved, and those of its
        /// parts, its content and the external ones as they are now.
        /// </summary>
        public IEnumerable<EntityReference> GetReferences()
        {
            return CurrentReferences().Concat(storedReferences.Select(r => new EntityReference(Model, Key, r.To, 1, r.ReferenceType)))
                .GroupBy(r => r.To + r.ReferenceType.ToString()).Select(g => g.First()).ToList();
        }

        private IEnumerable<EntityReference> CurrentReferences()
        {
            foreach (KBObjectPart part in Parts)
                foreach (EntityReference r in part.GetPartReferences() ?? new EntityReference[0])
                    if (r != null && r.To != null)
                        yield return r;
            foreach (EntityReferenceTo r in externalReferences)
                yield return new EntityReference(Model, Key, r.To, 1, r.ReferenceType);
            foreach (EntityReference r in ContentReferences())
                yield return r;
        }

        /// <summary>The references that the object's content makes, such as a procedure's calls.</summary>
        protected virtual IEnumerable<EntityReference> ContentReferences() { yield break; }

        /// <summary>The references of every object of the model to this one.</summary>
        public IEnumerable<EntityReference> GetReferencesTo()
        {
            return Model.Objects.GetAll().SelectMany(o => o.GetReferences()).Where(r => Key.Equals(r.To)).ToList();
        }

        public void SaveExternalReferences(List<EntityReferenceTo> references, bool replace)
        {
            if (replace)
                externalReferences.Clear();
            externalReferences.AddRange(references);
        }

        /// <summary>
        /// Raises the before-save event; unless a participant cancels it, the object joins the model,
        /// its parts are serialized and the KB file is written. Returns whether it was saved.
        /// </summary>
        public bool SaveObject()
        {
            KBObjectCancelEventArgs args = new KBObjectCancelEventArgs(this);
            EventsService.Events.Raise("event://KnowledgeBase/BeforeSaveKBObject", this, args);
            if (args.Cancel)
                return false;
            Model.Objects.Attach(this);
            history.Add(DateTime.Now);
            foreach (KBObjectPart part in Parts)
                part.Data = part.Serialize();
            storedReferences.Clear();
            storedReferences.AddRange(CurrentReferences().Select(r => new EntityReferenceTo(r.To, 1, r.ReferenceType)));
            // Every object save here rewrites the whole KB file, all objects included, unlike the
            // IDE, which keeps a KB in a database and stores only the saved object.
            Model.KB.Save();
            return true;
        }

        public void Save() { SaveObject(); }

        public void Delete()
        {
            Model.Objects.Remove(this);
            Model.KB.Save();
        }

        protected virtual void ReadContent(XmlElement e) { }
        protected virtual void WriteContent(XmlWriter writer) { }

        internal void ReadXml(XmlElement e)
        {
            Id = int.Parse(e.GetAttribute("id"));
            Name = e.GetAttribute("name");
            Description = e.GetAttribute("description");
            KnowledgeBase.ReadProperties(e["Properties"], this);
            foreach (XmlElement p in e.GetElementsByTagName("Part").OfType<XmlElement>())
            {
                Guid partType = new Guid(p.GetAttribute("type"));
                KBObjectPart part = Parts.FirstOrDefault(x => x.Type == partType);
                if (part == null)
                    Parts.Add(part = new KBObjectPart(partType, this));
                part.Data = System.Text.Encoding.UTF8.GetBytes(p.InnerText);
            }
            XmlElement references = e["References"];
            if (references != null)
                foreach (XmlElement r in references.ChildNodes.OfType<XmlElement>())
                    storedReferences.Add(new EntityReferenceTo(new EntityKey(new Guid(r.GetAttribute("type")), int.Parse(r.GetAttribute("id"))), 1,
                        (ReferenceType)Enum.Parse(typeof(ReferenceType), r.GetAttribute("kind"))));
            foreach (XmlElement h in e.GetElementsByTagName("Saved").OfType<XmlElement>())
                history.Add(DateTime.Parse(h.GetAttribute("date"), System.Globalization.CultureInfo.InvariantCulture));
            ReadContent(e);
            foreach (KBObjectPart part in Parts)
                if (part.Data != null)
                    part.Deserialize(part.Data);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Object");
            writer.WriteAttributeString("type", Type.ToString());
            writer.WriteAttributeString("id", Id.ToString());
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("description", Description ?? "");
            KnowledgeBase.WriteProperties(writer, "Properties", this);
            foreach (KBObjectPart part in Parts)
                if (part.Data != null)
                {
                    writer.WriteStartElement("Part");
                    writer.WriteAttributeString("type", part.Type.ToString());
                    writer.WriteString(System.Text.Encoding.UTF8.GetString(part.Data));
                    writer.WriteEndElement();
                }
            // Part references are written too, so a KB read without the package still knows them.
            writer.WriteStartElement("References");
            foreach (EntityReference r in GetReferences())
            {
                writer.WriteStartElement("Reference");
                writer.WriteAttributeString("type", r.To.Type.ToString());
                writer.WriteAttributeString("id", r.To.Id.ToString());
                writer.WriteAttributeString("kind", r.ReferenceType.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("History");
            foreach (DateTime saved in history)
            {
                writer.WriteStartElement("Saved");
                writer.WriteAttributeString("date", saved.ToString("s", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            WriteContent(writer);
            writer.WriteEndElement();
        }
    }

    /// <summary>A part of an object; a package's part keeps its data through SerializeData.</summary>
    public class KBObjectPart
    {
        public KBObjectPart(Guid partType, KBObject owner)
        {
            Type = partType;
            KBObject = owner;
        }

        public Guid Type { get; private set; }
        public KBObject KBObject { get; private set; }
        public virtual string Name { get; set; }
        internal byte[] Data { get; set; }

        public virtual IEnumerable<EntityReference> GetPartReferences() { return new EntityReference[0]; }

        /// <summary>A part that keeps no data of its own gives back the data it was read with.</summary>
        protected virtual byte[] SerializeData() { return Data; }
        protected virtual void DeserializeData(byte[] data) { Data = data; }

        internal byte[] Serialize() { return SerializeData(); }
        internal void Deserialize(byte[] data) { DeserializeData(data); }
    }
}

namespace Artech.Architecture.Common.Collections
{
    public class KBPartCollection<TObject, TPart> : List<TPart> where TPart : class
    {
        public T Get<T>() where T : TPart { return this.OfType<T>().FirstOrDefault(); }
    }
}

namespace Artech.Architecture.Common.Descriptors
{
    public class KBObjectCategoryDescriptor
    {
        public KBObjectCategoryDescriptor(Guid id, string name, System.Drawing.Icon icon) { Id = id; Name = name; Icon = icon; }
        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public System.Drawing.Icon Icon { get; private set; }
    }

    /// <summary>Describes an object type: its category, name, description and icon resource.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class KBObjectDescriptorAttribute : Attribute
    {
        public KBObjectDescriptorAttribute(string category, string name, string description, string iconResource)
        {
            Category = new Guid(category); Name = name; Description = description;
        }
        public Guid Category { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class KBObjectPartDescriptorAttribute : Attribute
    {
        public KBObjectPartDescriptorAttribute(string name, string iconResource) { Name = name; }
        public string Name { get; private set; }
    }

    /// <summary>The parts an object type is made of, created with each object.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class KBObjectCompositionAttribute : Attribute
    {
        public KBObjectCompositionAttribute(bool fixedParts, params Type[] parts) { Parts = parts; }
        public Type[] Parts { get; private set; }
    }
}

namespace Artech.Architecture.Common.Events
{
    public class KBObjectCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        public KBObjectCancelEventArgs(Artech.Architecture.Common.Objects.KBObject obj) { KBObject = obj; }
        public Artech.Architecture.Common.Objects.KBObject KBObject { get; private set; }
    }
}
