/*
 * Drives the running IDE end to end: package loading, opening the KB named by a window's LastKB,
 * the package's entries in dialogs and options, the create, validate, save and reopen cycle of a
 * test set document, cancelling an open, and loading tool windows from a package definition. Every
 * test shares the single window from Host.Start and the KB that was opened last. For that reason,
 * most tests open a fresh KB copy, and the changed log level and cancel handler are put back
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using CommandKeys = Artech.Architecture.UI.Framework.Commands.CommandKeys;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Framework.Commands;
using Artech.Common.Helpers;
using Artech.Core.UI;
using Artech.Core.UI.Documents;
using Artech.Packages.Definition;
using Elderen.Win.GUI;
using Fenvirix.Packages.GXUnit2.GXComponent;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Xunit;

namespace Elderen.Tests
{
    public class KBWorkTests
    {
        /// <summary>
        /// Resolved by full name from the assembly that holds TestSetPart. It is used both as the
        /// New command's argument and to check the package's registered object types.
        /// </summary>
        private static readonly Type TestSetType = typeof(TestSetPart).Assembly.GetType("Fenvirix.Packages.GXUnit2.TestSetComponent.TestSet");

        /// <summary>
        /// Searches all nested controls. Single throws when the name matches no control or more
        /// than one, so a renamed control fails the test at once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static DocumentWindow NewTestSet(MainWindow window, string name)
        {
            // Pumping lets the document window open before it is looked up by its object's name.
            window.DispatchCommand(CommandKeys.Core.New, TestSetType, name);
            Host.Pump();
            return UIServices.DocumentManager.Documents.Single(d => d.Object.Name == name);
        }

        [Fact]
        public void StartLoadsThePackagesAndOpensTheKBOfTheCommandLine()
        {
            Host.Start();
            // Exactly one loaded package must have this Package type; Single throws on none or
            // several.
            IGxPackage package = PackageManager.Manager.Packages.Single(p => p is Fenvirix.Packages.GXUnit2.Package);
            Assert.Contains(TestSetType, ((AbstractPackageUI)package).ObjectTypes);
            Assert.IsType<Fenvirix.Packages.GXUnit2.TestSetComponent.CommandManager>(((IGxPackageUI)package).GetCommandTarget());

            string folder = Host.CopySampleKB();
            // Showing a second main window whose LastKB names the copied folder is expected to
            // open that KB. The window is disposed at once, and the assertions read the KB that
            // stays current.
            using (MainWindow second = new MainWindow())
            {
                second.LastKB = folder;
                second.Show();
                Host.Pump();
            }
            Assert.Equal(Path.GetFullPath(folder), UIServices.KB.CurrentKB.Location);
            Assert.Contains("Add", UIServices.KB.CurrentModel.Objects.GetAll().Select(o => o.Name));
        }

        [Fact]
        public void PackageRegistrationsAreOfferedByTheIDE()
        {
            KBModel model = Host.OpenSampleKB();
            using (NewObjectDialog dialog = new NewObjectDialog())
                Assert.Equal("TestSet", dialog.Types.Nodes["Test"].Nodes.Cast<TreeNode>().Single().Text);

            // The model's property entry starts empty, and writing through the descriptor must
            // reach the model's own property.
            PropertyDescriptor path = new PropertiesView(model).GetProperties()["Log Storage Path"];
            Assert.Equal("", path.GetValue(null));
            path.SetValue(null, "/tmp/logs");
            Assert.Equal("/tmp/logs", model.GetPropertyValue<string>("Log Storage Path"));

            object settings = UIServices.ToolsOptions.Categories.Single(c => c.Name == "Log").Settings;
            PropertyDescriptor level = TypeDescriptor.GetProperties(settings)["LogLevelStorage"];
            Assert.Equal(new[] { "No log", "Only errors (Quiet)", "Only errors", "Everything (Quiet)", "Everything" },
                level.Converter.GetStandardValues().Cast<string>());
            // Everything is stored as the user setting Log Level Storage and maps to TotalAll.
            // Only errors is restored afterwards because the setting outlives this test within the
            // run.
            level.SetValue(settings, "Everything");
            Assert.Equal("Everything", ConfigurationHelper.GetUserSetting("Log Level Storage", null));
            Assert.Equal(EnumLogLevel.TotalAll, LogComponent.getInstance().getLogLevelStorage());
            level.SetValue(settings, "Only errors");
        }

        [Fact]
        public void NewTestSetOpensInItsEditorAndIsSavedOnlyWhenValid()
        {
            MainWindow window = Host.Start();
            KBModel model = Host.OpenSampleKB();
            DocumentWindow document = NewTestSet(window, "AddTests");
            Assert.IsType<TestSetEditor>(document.Editor);
            Assert.Same(document, UIServices.Environment.ActiveDocument);

            // Saving before a procedure is chosen must produce exactly one output line and leave
            // the object out of the model.
            window.DispatchCommand(CommandKeys.Core.Save);
            Assert.Equal("error: You must select a Procedure to test", CommonServices.Output.Lines.Single());
            Assert.DoesNotContain(document.Object, model.Objects.GetAll());

            Find<ComboBox>(document, "comboProcedures").SelectedItem = "Add";
            window.DispatchCommand(CommandKeys.Core.Save);
            Assert.Contains(document.Object, model.Objects.GetAll());
            // Close acts on the active document, which is this one, and pumping lets the window go
            // before the list is checked.
            window.DispatchCommand(CommandKeys.Core.Close);
            Host.Pump();
            Assert.Empty(UIServices.DocumentManager.Documents);

            // After reopening, the test set is found under the TestSet folder of the model tree
            // and opened from the KBObject held in the node's Tag.
            Host.Reopen();
            FolderView folderView = UIServices.ModelTree.GetModelTree();
            TreeNode node = folderView.Tree.Nodes[0].Nodes["TestSet"].Nodes["AddTests"];
            DocumentWindow reopened = UIServices.DocumentManager.OpenDocument((KBObject)node.Tag);
            Host.Pump();
            ComboBox procedures = Find<ComboBox>(reopened, "comboProcedures");
            Assert.Equal("Add", procedures.Text);
            Assert.False(procedures.Enabled);
            Assert.True(UIServices.DocumentManager.CloseAll());
        }

        [Fact]
        public void OpeningIsCancelledByABeforeOpenParticipant()
        {
            MainWindow window = Host.Start();
            Host.OpenSampleKB();
            // A BeforeOpenDocument handler that sets Cancel must stop the new document from
            // opening. The finally block removes the handler so that later tests open documents
            // normally.
            EventHandler<Artech.Architecture.UI.Framework.Objects.DocumentCancelEventArgs> refuse = (s, e) => e.Cancel = true;
            UIServices.DocumentManager.BeforeOpenDocument += refuse;
            try
            {
                window.DispatchCommand(CommandKeys.Core.New, TestSetType, "Refused");
            }
            finally
            {
                UIServices.DocumentManager.BeforeOpenDocument -= refuse;
            }
            Assert.Empty(UIServices.DocumentManager.Documents);
        }

        public class TargetWindow : UserControl, IToolWindow
        {
            public Guid Id { get { return new Guid("11111111-0000-0000-0000-000000000001"); } }
            public string ToolName { get; set; }
        }

        /// <summary>
        /// Re-declaring IToolWindow maps the interface's Id to this new Id instead of the inherited
        /// one, so the two windows report different ids.
        /// </summary>
        public class ServiceWindow : TargetWindow, IToolWindow
        {
            public new Guid Id { get { return new Guid("11111111-0000-0000-0000-000000000002"); } }
        }

        /// <summary>
        /// Passed to the loader under the name Windows, which is the service named by the
        /// definition's MDI tool window.
        /// </summary>
        public class WindowService : IGxService
        {
            public ServiceWindow GetWindow() { return new ServiceWindow(); }
        }

        [Fact]
        public void ToolWindowsAreLoadedByTargetServiceOrIdAndAFailureIsLogged()
        {
            MainWindow window = Host.Start();
            IGxPackageUI package = (IGxPackageUI)PackageManager.Manager.Packages.Single(p => p is Fenvirix.Packages.GXUnit2.Package);
            // Covers each way of loading: by target type, by an unregistered service, by a
            // registered service shown as an MDI child, and by the id of the package's own window.
            // Only the unregistered service is expected to fail.
            Package definition = new Package
            {
                name = "Routes",
                ToolWindows = new[]
                {
                    new ToolWindow { title = "Target", target = typeof(TargetWindow).FullName, location = ToolWindowLocation.Bottom },
                    new ToolWindow { title = "Unknown", service = "NoSuchService" },
                    new ToolWindow { title = "Service", service = "Windows", mdi = true },
                    new ToolWindow { title = "Test Sets", id = ToolWindowTesteableProcs.guid.ToString(), location = ToolWindowLocation.Left },
                }
            };
            Dictionary<string, IGxService> services = new Dictionary<string, IGxService> { { "Windows", new WindowService() } };
            // Cleared so that Single below sees only this load's errors.
            CommonServices.Output.Clear();
            PackageManager.Manager.LayerLoader.Load(definition, typeof(TargetWindow).Assembly, package, services, window.Menu);
            Host.Pump();

            IToolWindow found;
            Assert.True(window.TryGetToolWindow(new Guid("11111111-0000-0000-0000-000000000001"), out found));
            Assert.Equal("Target", found.ToolName);
            Assert.Contains(window.MdiChildren.OfType<Artech.Core.UI.Controls.MdiChildForm>(), c => c.Pane.Control is ServiceWindow);
            Assert.True(window.TryGetToolWindow(ToolWindowTesteableProcs.guid, out found));
            // Loading by id must reuse the same window the package creates for that id.
            Assert.Same(package.CreateToolWindow(ToolWindowTesteableProcs.guid), found);
            string error = CommonServices.Output.Lines.Single();
            // Formatting with an empty detail and trimming the end gives the message's fixed
            // start. The unknown-service text is then checked as its detail.
            Assert.StartsWith("error: " + Elderen.Win.Resources.Messages.FormatCannotCreateToolwindowEx("Unknown", "").TrimEnd(), error);
            Assert.Contains(Elderen.Win.Resources.Messages.FormatUnknownToolwindowService("NoSuchService"), error);
            foreach (Form child in window.MdiChildren)
                child.Close();
        }
    }
}
