// Stand-in for the IDE's export and import of KB objects (the KMW format): an object's parts are
// written through their [KmwElement]/[KmwCollection] properties, and read back by the package
// that registered the part, through its ReadPart.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Packages;

namespace Artech.Common.Helpers.Kmw
{
    public class KBReferenceResolver : IReferenceResolver
    {
    }

    public static class KmwExporter
    {
        /// <summary>
        /// Writes the object with each part's exported properties: scalars as elements with text,
        /// collections as elements holding one element per item, whose simple properties are
        /// attributes and whose collections are elements one level down.
        /// </summary>
        public static void Export(KBObject obj, string file)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(file, settings))
            {
                writer.WriteStartElement("ExportFile");
                writer.WriteStartElement("Object");
                writer.WriteAttributeString("type", obj.Type.ToString());
                writer.WriteAttributeString("name", obj.Name);
                writer.WriteAttributeString("description", obj.Description ?? "");
                foreach (KBObjectPart part in obj.Parts.Where(p => Exported(p.GetType()).Any()))
                {
                    writer.WriteStartElement("Part");
                    writer.WriteAttributeString("type", part.Type.ToString());
                    foreach (PropertyInfo p in Exported(part.GetType()))
                    {
                        if (p.IsDefined(typeof(KmwCollectionAttribute), true))
                            WriteCollection(writer, p.Name, (IEnumerable)p.GetValue(part, null));
                        else
                            writer.WriteElementString(p.Name, Text(p.GetValue(part, null)));
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        private static PropertyInfo[] Exported(Type type)
        {
            return type.GetProperties().Where(p => p.IsDefined(typeof(KmwElementAttribute), true) || p.IsDefined(typeof(KmwCollectionAttribute), true)).ToArray();
        }

        private static void WriteCollection(XmlWriter writer, string name, IEnumerable items)
        {
            writer.WriteStartElement(name);
            foreach (object item in items ?? new object[0])
            {
                writer.WriteStartElement(item.GetType().Name);
                PropertyInfo[] properties = Exported(item.GetType());
                foreach (PropertyInfo p in properties.Where(p => !p.IsDefined(typeof(KmwCollectionAttribute), true)))
                    writer.WriteAttributeString(p.Name, Text(p.GetValue(item, null)));
                foreach (PropertyInfo p in properties.Where(p => p.IsDefined(typeof(KmwCollectionAttribute), true)))
                    WriteCollection(writer, p.Name, (IEnumerable)p.GetValue(item, null));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static string Text(object value)
        {
            return value == null ? "" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the objects of an export file into the model: an object of the same type and name
        /// is updated, else one is created. Each part is read by the package that registered it.
        /// </summary>
        public static KBObject Import(KBModel model, string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            KBObject last = null;
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Object"))
            {
                Guid type = new Guid(e.GetAttribute("type"));
                KBObject obj = model.Objects.GetAll().FirstOrDefault(o => o.Type == type && o.Name == e.GetAttribute("name"));
                if (obj == null)
                {
                    obj = KBObject.Create(model, type);
                    obj.Name = e.GetAttribute("name");
                }
                obj.Description = e.GetAttribute("description");
                foreach (XmlElement partElement in e.SelectNodes("Part"))
                {
                    KBObjectPart part = obj.Parts.FirstOrDefault(p => p.Type == new Guid(partElement.GetAttribute("type")));
                    AbstractPackageUI package = PackageManager.Manager.Packages.OfType<AbstractPackageUI>().FirstOrDefault(p => part != null && p.PartTypes.Contains(part.GetType()));
                    if (package != null)
                        package.ReadPart(part, model, new KBReferenceResolver(), partElement.CreateNavigator());
                }
                if (obj.SaveObject())
                    last = obj;
            }
            return last;
        }
    }
}
