/*
 * Drives the main window's jobs the way a user does: the tab context menu's commands, full screen
 * and restore, moving a tool window to the navigator, the window commands and the chain of
 * command, and exit. Each test gets its window from Host.Start, and all but the window-command
 * test open the sample KB. The helpers read the private tabbed MDI manager through reflection,
 * build a fresh context menu for one form's tab and click an item by its text. Every UI step is
 * followed by Host.Pump before anything is read back. Tests close what they open and restore what
 * they change, so that later tests see the window as it was.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Framework.Commands;
using Artech.Core.UI;
using Artech.Core.UI.Controls;
using Artech.Core.UI.Documents;
using Artech.Elderen.Common.Objects;
using Artech.FrameworkDE;
using Elderen.Win.GUI;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using CommandKeys = Artech.Architecture.UI.Framework.Commands.CommandKeys;

namespace Elderen.Tests
{
    public class MainWindowJobTests
    {
        /// <summary>
        /// A tool window that is also a command target and refuses every command, since Exec and
        /// QueryState both return false. The TextBox gives the pane something to focus, which is
        /// how a test puts it into the chain of command. The fixed Id lets tests find, show and
        /// close it.
        /// </summary>
        public class CommandPane : UserControl, IToolWindow, ICommandTarget
        {
            public CommandPane() { Controls.Add(new TextBox()); }
            public Guid Id { get { return new Guid("22222222-0000-0000-0000-000000000001"); } }
            public string ToolName { get; set; }
            public bool Exec(CommandKey cmdKey, params object[] parameters) { return false; }
            public bool QueryState(CommandKey cmdKey, ICommandAdapter adap, ref CommandStatus status) { return false; }
        }

        /// <summary>
        /// A plain tool window with no command handling, used for hosting as an MDI tab and in the
        /// navigator; its fixed Id differs from CommandPane's.
        /// </summary>
        public class MdiPane : UserControl, IToolWindow
        {
            public Guid Id { get { return new Guid("22222222-0000-0000-0000-000000000002"); } }
            public string ToolName { get; set; }
        }

        /// <summary>
        /// The field is looked up on MdiMainWindow because reflection on a derived type does not
        /// return a base class's private fields. If the field is not found, GetField returns null
        /// and GetValue throws.
        /// </summary>
        private static UltraTabbedMdiManager Tabs(MainWindow window)
        {
            return (UltraTabbedMdiManager)typeof(MdiMainWindow).GetField("tabbedMdiManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }

        /// <summary>
        /// Finds the single tab whose Form is the given form (Single throws if there is none or
        /// more than one) and builds its context menu. Tests rebuild the menu before each click, so
        /// item visibility and enabled state follow the window's current state.
        /// </summary>
        private static Menu.MenuItemCollection ContextMenuOf(MainWindow window, Form form)
        {
            Menu.MenuItemCollection items = Tabs(window).BuildContextMenu(Tabs(window).Tabs.Single(t => t.Form == form)).MenuItems;
            Host.Pump();
            return items;
        }

        /// <summary>
        /// The text must match exactly one item; separators appear as "-" and are never clicked. A
        /// missing or duplicated text makes Single throw, which fails the test.
        /// </summary>
        private static void Click(Menu.MenuItemCollection items, string text)
        {
            items.Cast<MenuItem>().Single(i => i.Text == text).PerformClick();
            Host.Pump();
        }

        /// <summary>
        /// Exactly one object in the current model may carry the name. The document is opened from
        /// the saved object, not created through the editor.
        /// </summary>
        private static DocumentWindow OpenSaved(string name)
        {
            KBObject obj = UIServices.KB.CurrentModel.Objects.GetAll().Single(o => o.Name == name);
            DocumentWindow document = UIServices.DocumentManager.OpenDocument(obj);
            Host.Pump();
            return document;
        }

        [Fact]
        public void TheTabContextMenuOffersTheDocumentsAndToolWindowsCommands()
        {
            MainWindow window = Host.Start();
            KBModel model = Host.OpenSampleKB();
            DocumentWindow procedure = OpenSaved("Add");
            EditorDriver editor = EditorDriver.New("AddPass");
            editor.Choose("Add");
            Assert.True(editor.Save());
            DocumentWindow testSet = editor.Document;
            // Only visible items are compared, so commands hidden for this kind of document do not
            // appear in the expected list.
            string[] items = ContextMenuOf(window, testSet).Cast<MenuItem>().Where(i => i.Visible).Select(i => i.Text).ToArray();
            Assert.Equal(new[] { "Close All But This", "-", "Full Screen", "Locate in Folder View", "-", "Save As...", "References", "View History", "Build", "Rebuild", "Run", "View Navigation" },
                items);
            // Run is listed for the test set but disabled; later in this test it is enabled on the
            // procedure's tab.
            Assert.False(ContextMenuOf(window, testSet).Cast<MenuItem>().Single(i => i.Text == "Run").Enabled);

            Click(ContextMenuOf(window, testSet), "Locate in Folder View");
            Assert.Same(testSet.Object, UIServices.ModelTree.GetModelTree().Tree.SelectedNode.Tag);
            Click(ContextMenuOf(window, testSet), "View History");
            // Lines[0] being the heading shows that this command's output starts at the first
            // line.
            Assert.Equal("History of AddPass:", CommonServices.Output.Lines[0]);
            Click(ContextMenuOf(window, testSet), "References");
            Assert.Contains("  AddPass -> Add (Use)", CommonServices.Output.Lines);
            Click(ContextMenuOf(window, testSet), "Build");
            // Single passes only if Build left exactly one line in Output, so the lines of the
            // earlier commands are not still there.
            Assert.Equal("Building AddPass", CommonServices.Output.Lines.Single());
            // Replaces the name prompt, so Save As turns "AddPass" into "AddPassCopy" without a
            // dialog.
            UIServices.Objects.AskName = n => n + "Copy";
            Click(ContextMenuOf(window, testSet), "Save As...");
            // Count is 1: Save As made exactly one copy with the prompted name.
            Assert.Equal(1, model.Objects.GetAll().Count(o => o.Name == "AddPassCopy"));

            Click(ContextMenuOf(window, procedure), "Run");
            // Running a procedure with no arguments given lists each parameter of Add at 0.
            Assert.Equal(new[] { "Run Add:", "  A = 0", "  B = 0", "  Sum = 0" }, CommonServices.Output.Lines);
            Click(ContextMenuOf(window, procedure), "View Navigation");
            Assert.Contains("  AddTwice -> Add (CALL)", CommonServices.Output.Lines);
            // The commands of a tab that is not the active one act on that tab's document.
            Assert.NotSame(procedure, window.ActiveMdiChild);
            Click(ContextMenuOf(window, procedure), "Locate in Folder View");
            Assert.Same(procedure.Object, UIServices.ModelTree.GetModelTree().Tree.SelectedNode.Tag);

            Click(ContextMenuOf(window, procedure), "Close All But This");
            // After "Close All But This" only the procedure stays visible among the MDI children;
            // it is closed next, so the shared window is left with no documents.
            Assert.Equal(new Form[] { procedure }, window.MdiChildren.Where(f => f.Visible));
            procedure.Close();
        }

        [Fact]
        public void FullScreenHidesTheBarsAndRestoreBringsBackTheVisibleToolbars()
        {
            MainWindow window = Host.Start();
            Host.OpenSampleKB();
            DocumentWindow procedure = OpenSaved("Add");
            UltraToolbar standard = window.ToolBarManager.Toolbars.Single(t => t.Key == "Standard");
            UltraToolbar menu = window.ToolBarManager.Toolbars.Single(t => t.IsMainMenuBar);
            GxStatusBar status = window.StatusBar;

            // Full screen removes the border and hides the Standard toolbar and status bar, keeps
            // the main menu bar visible and unpins the docked tool windows.
            Click(ContextMenuOf(window, procedure), "Full Screen");
            Assert.Equal(FormBorderStyle.None, window.FormBorderStyle);
            Assert.False(standard.Visible);
            Assert.True(menu.Visible);
            Assert.False(status.Visible);
            Assert.True(window.DockManager.Unpinned);
            // While in full screen, the tab's context menu offers "Restore Workspace".
            Click(ContextMenuOf(window, procedure), "Restore Workspace");
            Assert.Equal(FormBorderStyle.Sizable, window.FormBorderStyle);
            Assert.True(standard.Visible);
            Assert.True(status.Visible);
            Assert.False(window.DockManager.Unpinned);

            // A toolbar hidden before full screen stays hidden after restore, so restore brings
            // back only the toolbars that were visible.
            standard.Visible = false;
            Click(ContextMenuOf(window, procedure), "Full Screen");
            Click(ContextMenuOf(window, procedure), "Restore Workspace");
            Assert.False(standard.Visible);
            // Shows the toolbar again, because later tests share this window.
            standard.Visible = true;
            procedure.Close();
        }

        [Fact]
        public void AToolWindowSentToTheNavigatorIsShownSelectedAndClosedThere()
        {
            MainWindow window = Host.Start();
            MdiPane pane = new MdiPane { ToolName = "Mdi Pane" };
            ((Artech.Architecture.UI.Framework.Core.IMainWindow)window).AddMdiToolWindow(pane, true);
            Host.Pump();
            // An MDI tool window is hosted in an MdiChildForm; the child is picked by the pane it
            // holds.
            MdiChildForm child = window.MdiChildren.OfType<MdiChildForm>().Single(c => c.Pane.Control == pane);
            // A tool window's tab gets "Send to Navigator" in place of the document commands of
            // the first test.
            Assert.Equal(new[] { "Close All But This", "-", "Full Screen", "Send to Navigator" }, ContextMenuOf(window, child).Cast<MenuItem>().Select(i => i.Text));
            Click(ContextMenuOf(window, child), "Send to Navigator");
            Assert.Contains(pane, UIServices.NavigatorView.ToolWindows);
            // Sending the pane moves it: the navigator lists it and its MDI child form is gone.
            Assert.DoesNotContain(child, window.MdiChildren);

            IToolWindow found;
            // The window still finds the pane by its Id after the move, and lists it among its
            // tool windows.
            Assert.True(window.TryGetToolWindow(pane.Id, out found));
            Assert.Contains(pane, window.ToolWindows);
            Assert.True(window.ShowToolWindow(UIServices.ModelTree.GetModelTree().Id, true));
            Assert.True(window.SelectToolWindow(pane.Id));
            // Selecting the pane by Id makes it the navigator's selected bar; closing it then
            // removes it from the navigator.
            Assert.Same(pane, UIServices.NavigatorView.SelectedBar);
            Assert.True(window.CloseToolWindow(pane.Id));
            Assert.DoesNotContain(pane, UIServices.NavigatorView.ToolWindows);
            // Creating the navigator tool returns the existing NavigatorView instance, not a new
            // one.
            Assert.Same(UIServices.NavigatorView, window.CreateTool(Artech.Architecture.UI.Framework.Services.ToolWindowsGuid.NavigatorView));
        }

        [Fact]
        public void WindowCommandsToggleTabsShowAboutAndFollowTheChainOfCommand()
        {
            MainWindow window = Host.Start();
            ToolStripMenuItem tabbed = (ToolStripMenuItem)((ToolStripMenuItem)window.Menu.Strip.Items["View"]).DropDownItems["TabbedDocuments"];
            // UpdateStates refreshes Checked and Text; without it the item would still show its
            // state from before the click.
            window.Menu.UpdateStates((ToolStripMenuItem)window.Menu.Strip.Items["View"]);
            Assert.True(tabbed.Checked);
            // The text names the other mode: while tabbed is checked, the item reads as the action
            // that shows multiple documents.
            Assert.Equal(Elderen.Win.Resources.Messages.ShowMultipleDocuments, tabbed.Text);
            tabbed.PerformClick();
            window.Menu.UpdateStates((ToolStripMenuItem)window.Menu.Strip.Items["View"]);
            Assert.False(tabbed.Checked);
            Assert.Equal(Elderen.Win.Resources.Messages.ShowTabbedDocuments, tabbed.Text);
            // A second click turns tabbed documents back on for the tests that follow.
            tabbed.PerformClick();

            // Dialogs.Answer runs the command and closes each dialog it shows with f.Close(); the
            // list it returns holds the single entry "About EldeRen".
            List<string> shown = Dialogs.Answer(() => window.DispatchCommand(CommandKeys.Core.AboutApplication), f => f.Close());
            Assert.Equal("About EldeRen", shown.Single());

            // ProcessCmdKey is protected, so it is called through reflection with an empty
            // Message.
            MethodInfo processCmdKey = typeof(MainWindow).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
            Message message = new Message();
            // Delete is not handled at window level here, so ProcessCmdKey returns false.
            Assert.False((bool)processCmdKey.Invoke(window, new object[] { message, Keys.Delete }));

            // With no tool window focused, the second link in the chain of command is the edition
            // commands translator.
            Assert.Same(Artech.FrameworkDE.Commands.EditionCommands.Translator(), window.CurrentChainOfCommand().ElementAt(1));
            CommandPane pane = new CommandPane { ToolName = "Command Pane" };
            ((Artech.Architecture.UI.Framework.Core.IMainWindow)window).AddToolWindow(pane, ToolDockedLocation.Bottom);
            window.ShowToolWindow(pane.Id, true);
            // Focusing the pane's TextBox makes the pane the second link, after the window, which
            // stays first.
            pane.Controls[0].Select();
            Host.Pump();
            Assert.Same(pane, window.CurrentChainOfCommand().ElementAt(1));
            Assert.Same(window, window.CurrentChainOfCommand().First());
            window.CloseToolWindow(pane.Id);

            // A package is found by the GUID of its type: the GXUnit2 package answers with its
            // test set CommandManager, Core with CoreBase.Core, and ElderenUI with null.
            Assert.IsType<Fenvirix.Packages.GXUnit2.TestSetComponent.CommandManager>(window.GetPackage(typeof(Fenvirix.Packages.GXUnit2.Package).GUID));
            Assert.Same(CoreBase.Core, window.GetPackage(UIPackageGuid.Core));
            Assert.Null(window.GetPackage(UIPackageGuid.ElderenUI));
        }

        [Fact]
        public void ExitClosesTheDocumentsUnlessOneRefusesThenWritesTheLayoutAndClosesTheKB()
        {
            MainWindow window = Host.Start();
            Host.OpenSampleKB();
            // The KB file's path is kept so the document saved on exit can be checked in it after
            // the KB is closed.
            string kb = Path.Combine(UIServices.KB.CurrentKB.Location, KnowledgeBase.FileName);
            EditorDriver editor = EditorDriver.New("Unsaved");
            editor.Choose("Add");
            // Adding a grid row leaves the new test set with unsaved changes, so exit has to
            // prompt for it.
            editor.Click("buttonAddRowGridValues");
            // The real prompt is kept and put back in the finally block, even if an assertion
            // fails.
            Func<DocumentWindow, DialogResult> answer = UIServices.DocumentManager.SavePrompt;
            // The first exit gets Cancel, which refuses to close; the second gets Yes, which saves
            // the document.
            Queue<DialogResult> answers = new Queue<DialogResult>(new[] { DialogResult.Cancel, DialogResult.Yes });
            UIServices.DocumentManager.SavePrompt = d => answers.Dequeue();
            // The shared test window stays open: its last closing handler notes whether it would close.
            bool closes = false;
            // The handler reads e.Cancel as left by the handlers added before it, then cancels the
            // close itself.
            FormClosingEventHandler keepOpen = (s, e) => { closes = !e.Cancel; e.Cancel = true; };
            window.FormClosing += keepOpen;
            MdiPane bar = new MdiPane { ToolName = "Bar" };
            try
            {
                window.DispatchCommand(CommandKeys.Core.Exit);
                // After Cancel nothing closes: one answer remains, the KB is still open and the
                // document is still listed.
                Assert.False(closes);
                Assert.Single(answers);
                Assert.NotNull(UIServices.KB.CurrentKB);
                Assert.Contains(editor.Document, UIServices.DocumentManager.Documents);

                // A bar is inserted and the old layout file deleted, so the layout read below must
                // have been written by this exit and must list the bar.
                UIServices.NavigatorView.InsertBar(bar);
                File.Delete(MdiMainWindow.LayoutFile);
                window.DispatchCommand(CommandKeys.Core.Exit);
                Assert.True(closes);
            }
            finally
            {
                window.FormClosing -= keepOpen;
                UIServices.DocumentManager.SavePrompt = answer;
            }
            // The Yes answer saved "Unsaved" into the KB file before the KB was closed.
            Assert.Contains("name=\"Unsaved\"", File.ReadAllText(kb));
            Assert.Empty(UIServices.DocumentManager.Documents);
            Assert.Null(UIServices.KB.CurrentKB);
            string layout = File.ReadAllText(MdiMainWindow.LayoutFile);
            Assert.Contains(bar.Id.ToString(), layout);
            // The written layout holds the inserted bar's Id but not the model tree's.
            Assert.DoesNotContain(UIServices.ModelTree.GetModelTree().Id.ToString(), layout);
            // Removes the layout file and the bar so other tests start without them.
            File.Delete(MdiMainWindow.LayoutFile);
            UIServices.NavigatorView.RemoveBar(bar);
        }
    }
}
