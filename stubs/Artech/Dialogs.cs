// Stand-in for the IDE core's dialogs: File > New and the properties of the knowledge base.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Common.Properties;

namespace Artech.Core.UI
{
    /// <summary>File > New: the registered object types under their categories, and a name.</summary>
    public class NewObjectDialog : Form
    {
        private readonly TreeView types = new TreeView { Name = "types", Dock = DockStyle.Fill, HideSelection = false };
        private readonly TextBox name = new TextBox { Name = "name", Dock = DockStyle.Bottom };

        public NewObjectDialog()
        {
            Text = "New Object";
            ClientSize = new Size(320, 300);
            Button ok = new Button { Text = "Create", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(types);
            Controls.Add(name);
            Controls.Add(ok);
            AcceptButton = ok;
            foreach (AbstractPackageUI package in PackageManager.Manager.Packages.OfType<AbstractPackageUI>())
                foreach (Type type in package.ObjectTypes)
                {
                    KBObjectDescriptorAttribute descriptor = (KBObjectDescriptorAttribute)type.GetCustomAttributes(typeof(KBObjectDescriptorAttribute), false).FirstOrDefault();
                    KBObjectCategoryDescriptor category = descriptor == null ? null : package.Categories.FirstOrDefault(c => c.Id == descriptor.Category);
                    string categoryName = category == null ? "Objects" : category.Name;
                    TreeNode categoryNode = types.Nodes[categoryName] ?? types.Nodes.Add(categoryName, categoryName);
                    categoryNode.Nodes.Add(new TreeNode(descriptor == null ? type.Name : descriptor.Name) { Tag = type, Name = type.Name });
                }
            types.ExpandAll();
            types.AfterSelect += (s, e) => SelectedType = e.Node.Tag as Type;
        }

        public TreeView Types { get { return types; } }
        public Type SelectedType { get; private set; }
        public string ObjectName { get { return name.Text.Trim(); } }
    }

    /// <summary>The properties of the model in a property grid; OK writes them to the KB.</summary>
    public class PropertiesDialog : Form
    {
        public PropertiesDialog(KBModel model)
        {
            Text = "Knowledge Base Properties";
            ClientSize = new Size(420, 300);
            PropertyGrid grid = new PropertyGrid { Name = "grid", Dock = DockStyle.Fill, ToolbarVisible = false };
            grid.SelectedObject = new PropertiesView(model);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(grid);
            Controls.Add(ok);
            AcceptButton = ok;
            FormClosed += (s, e) => { if (DialogResult == DialogResult.OK) model.KB.Save(); };
        }
    }

    /// <summary>Shows each defined property of an owner, with its value, as an editable property.</summary>
    public class PropertiesView : CustomTypeDescriptor
    {
        private readonly PropertiesObject owner;
        private readonly string key;

        public PropertiesView(KBModel model)
        {
            owner = model;
            key = DefinitionsHelper.GetPropertiesDefinitionKey<KBModel>();
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return GetProperties(); }

        public override PropertyDescriptorCollection GetProperties()
        {
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            List<PropertiesDefinition> definitions;
            if (PropertiesDefinition.Registered.TryGetValue(key, out definitions))
                foreach (Property p in definitions.SelectMany(d => d.Definitions))
                    list.Add(new ValueDescriptor(owner, p.Name));
            return new PropertyDescriptorCollection(list.ToArray());
        }

        private class ValueDescriptor : PropertyDescriptor
        {
            private readonly PropertiesObject owner;

            public ValueDescriptor(PropertiesObject owner, string name) : base(name, new Attribute[0]) { this.owner = owner; }

            public override Type ComponentType { get { return typeof(PropertiesView); } }
            public override bool IsReadOnly { get { return false; } }
            public override Type PropertyType { get { return typeof(string); } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
            public override object GetValue(object component) { return owner.GetPropertyValue<string>(Name); }
            public override void SetValue(object component, object value) { owner.SetPropertyValue(Name, value); }
        }
    }
}
