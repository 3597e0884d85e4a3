using System;
using System.Runtime.InteropServices;

using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Events;
using Artech.Architecture.UI.Framework.Packages;
using Microsoft.Practices.CompositeUI.EventBroker;
using Artech.Common.Framework.Commands;
using System.IO;
using Artech.Common.Properties;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Services;

using Fenvirix.Packages.GXUnit2.GXComponent;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Fenvirix.Packages.GXUnit2
{
    [Guid("cd85fd3a-4de0-4816-91e5-7d25411be2b7")]
    public class Package : AbstractPackageUI
    {
        private TestSetComponent.ToolWindowTesteableProcs toolWindow;


        /// <summary>
        /// Returns the value of the current model's first property named "ExternalNamespace", or an
        /// empty string when the model has no such property.
        /// </summary>
        public static string getExternalNamespace() 
        {
            // Read the external namespace property of the model.
            Artech.Common.Properties.Property extNamespace;
            var props = UIServices.KB.CurrentModel.Properties;
            using (var enumerator = props.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    extNamespace = enumerator.Current;
                    
                    // The name match is ordinal and case-sensitive, so a property spelled with
                    // different casing is not found.
                    if (extNamespace.Name == "ExternalNamespace")
                    {
                        return extNamespace.Value.ToString();
                    }
                }
            }
            // Callers cannot tell a missing property from one whose value is empty.
            return "";
        }

        /// <summary>
        /// Gets the name that enables the identification of the package within the system.
        /// </summary>
        /// <value>The name of the package.</value>
        public
        override string Name
        {
            get
            {
                return "GXUnit2";
            }
        }

        /// <summary>
        /// Initializes the package.
        /// </summary>
        /// <param name="services">Services that the package needs.</param>
        /// <remarks>
        /// Every service availability is granted at this point of the package lifecycle.
        /// Here the package may communicate with its package complement,
        /// create its tool bars, configure options, etc.
        /// </remarks>
        public
        override void Initialize(global::Artech.Architecture.Common.Services.IGxServiceProvider services)
        {
            // The base class must be initialized before the categories, types, parts and editors
            // below are registered through it.
            base.Initialize(services);
            LoadCategories();
            LoadObjectTypes();
            LoadPartTypes();
            LoadEditors();
            LoadProperties();
            LoadCommandTargets();
            // Participating registers this instance with the event broker, which is what lets
            // OnBeforeSaveKBObject receive the before-save event.
            EventsService.Events.Participate(this);
            
            UIServices.ToolsOptions.RegisterCategory(new ConfigurationCategory("Log", ConfigurationLogLevel.getInstance()));
            // The handler is attached once, here, and never detached, so it stays subscribed for
            // the life of the package.
            UIServices.DocumentManager.BeforeOpenDocument += new EventHandler<Artech.Architecture.UI.Framework.Objects.DocumentCancelEventArgs>(DocumentManager_BeforeOpenDocument);
                        
        }


        #region Load Methods

        /// <summary>
        /// Loads the object categories.
        /// </summary>
        private void LoadCategories()
        {
            // This category id must equal the category id in the KBObjectDescriptor on TestSet, or
            // test sets will not appear under "Test".
            KBObjectCategoryDescriptor category = new KBObjectCategoryDescriptor(
                new Guid("b699f0e2-cc4f-4a49-a6fa-9957776479a5"), //GUID
                "Test",
                Properties.Resources.Folder
                );

            base.AddCategory(category.Id,
                                      category.Name,
                                      category.Icon);
        }

        /// <summary>
        /// Loads the package object types which are the GUIDs of the classes that represent the different KBObject elements.
        /// </summary>
        private void LoadObjectTypes()
        {
            base.AddObjectType<TestSetComponent.TestSet>();
        }

        /// <summary>
        /// Loads the part types.
        /// </summary>
        private void LoadPartTypes()
        {
            base.AddPart<TestSetComponent.TestSetPart>();
        }

        /// <summary>
        /// Loads the editors.
        /// </summary>
        private void LoadEditors()
        {
            // The editor is keyed by the part type's GUID, so TestSetPart must keep its Guid
            // attribute for the editor to open.
            base.AddEditor<TestSetComponent.TestSetEditor>(typeof(TestSetComponent.TestSetPart).GUID);
        }

        /// <summary>
        /// Loads the properties.
        /// </summary>
        private void LoadProperties()
        {
            // The key is computed for KBModel, so "Log Storage Path" becomes a model-level
            // property that defaults to an empty string.
            Artech.Common.Properties.PropertiesDefinition pd = new Artech.Common.Properties.PropertiesDefinition(Artech.Common.Properties.DefinitionsHelper.GetPropertiesDefinitionKey<global::Artech.Architecture.Common.Objects.KBModel>());
            object defaultValue = string.Empty;
            pd.AddDefinition("Log Storage Path", typeof(string), defaultValue, null);
            base.AddPropertiesDefinition(Artech.Common.Properties.DefinitionsHelper.GetPropertiesDefinitionKey<global::Artech.Architecture.Common.Objects.KBModel>(), pd);
        }

        #endregion

        /// <summary>
        /// Subscribes to the before save event to save the data of the test sets.
        /// </summary>
        [EventSubscription("event://KnowledgeBase/BeforeSaveKBObject")]
        public void OnBeforeSaveKBObject(object sender, Artech.Architecture.Common.Events.KBObjectCancelEventArgs args)
        {
            if (args.KBObject is TestSetComponent.TestSet)
            {
                TestSetComponent.TestSet testSet = (TestSetComponent.TestSet)args.KBObject;
                TestSetComponent.TestSetPart testSetPart = testSet.Parts.Get<TestSetComponent.TestSetPart>();
                bool save = testSetPart.saveData();
                
                if (!save)
                {
                    args.Cancel = true;
                }
            }
        }

        private void DocumentManager_BeforeOpenDocument(object sender, Artech.Architecture.UI.Framework.Objects.DocumentCancelEventArgs e)
        {

            if (e.Document.Object is TestSetComponent.TestSet)
            {
                TestSetComponent.TestSet testSet = (TestSetComponent.TestSet)e.Document.Object;
                TestSetComponent.TestSetPart testSetPart = testSet.Parts.Get<TestSetComponent.TestSetPart>();

                // The dialog is skipped when the procedure id is -1, which marks a test set that
                // is not linked to any procedure.
                if (testSetPart.inconsistentProcedureParameters() && testSetPart.getProcedureId() != -1)
                {
                    Factory factory = Factory.getInstance();

                    IGXComponent igxc = factory.getIGXComponent();
                    String procedureName = igxc.retrieveProcedureData(testSetPart.getProcedureId()).getProcedureName();
                    TestSetComponent.ProcedureChangeEditor dialogEditor = new TestSetComponent.ProcedureChangeEditor(procedureName, testSetPart, testSetPart.getProcedureParameters(), testSetPart.getTestCases());
                    // The dialog is modal, so the cancel flag is read only after the user has
                    // closed it.
                    dialogEditor.ShowDialog();
                    dialogEditor.Dispose();
                    // A value of 1 means the user cancelled the review, and the document is then
                    // not opened.
                    if (testSetPart.getCancelButtonPressed() == 1)
                    {
                        e.Cancel = true;
                    }
                }
                
            }

        }

        /// <summary>
        /// Create a ToolWindow instance from its corresponding unique Guid.
        /// </summary>
        /// <param name="toolWindowId">Identificator of the ToolWindow.</param>
        /// <returns>ToolWindow of the package identified of this toolWindowId.</returns>
        public override Artech.Architecture.UI.Framework.Controls.IToolWindow CreateToolWindow(Guid toolWindowId)
        {
            if (toolWindowId.Equals(TestSetComponent.ToolWindowTesteableProcs.guid))
            {
                // The tool window is created lazily and reused, so every request for this id
                // returns the same instance.
                if (toolWindow == null) toolWindow = new TestSetComponent.ToolWindowTesteableProcs();
                return toolWindow;

            }
            else
                return base.CreateToolWindow(toolWindowId);
        }

        /// <summary>
        /// Loads the command targets.
        /// </summary>
        private void LoadCommandTargets()
        {
            AddCommandTarget(new TestSetComponent.CommandManager());
        }
       
        /// <summary>
        /// Enables to read a data part. This implementation only calls the
        /// read part method of the part that's being read. This way the part itself
        /// is responsible for reading itself.
        /// </summary>
        /// <param name="part">
        /// Part to be read.
        /// </param>
        /// <param name="model">KnowledgeBase Model.</param>
        /// <param name="resolver">
        /// Object that enables resolution of references to other data parts.
        /// </param>
        /// <param name="partNavigator">
        /// Access to the data part attributes to be read.
        /// </param>
        /// <remarks>
        /// All data parts should be read this way when the Custom attribute is used.
        /// </remarks>
        public override void ReadPart(Artech.Architecture.Common.Objects.KBObjectPart part, Artech.Architecture.Common.Objects.KBModel model, Artech.Architecture.Common.Services.IReferenceResolver resolver, XPathNavigator partNavigator)
        {
            // This assumes every part read through this package is a TestSetPart; any other part
            // makes tsp null and the next call throws.
            TestSetComponent.TestSetPart tsp = part as TestSetComponent.TestSetPart;
            
            // The part reads its own serialized data from the navigator.
            tsp.kmwImport(model,resolver,partNavigator);            
        }
    }

}
