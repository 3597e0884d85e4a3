/*
 * Starts the main window and checks what start leaves behind: the splash form is gone, the top
 * menus and the View menu hold the expected items, and the Test Sets and Output tool windows are
 * registered; with the sample KB open, the GXUnit2 LogViewer item opens a LogViewer form.
 */
using System.Linq;
using System.Windows.Forms;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Core.UI.ToolWindows;
using Elderen.Win.GUI;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Xunit;

namespace Elderen.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartShowsTheCoreAndPackageMenusAndToolWindows()
        {
            MainWindow window = Host.Start();
            Assert.Null(SplashScreen.SplashForm);
            MenuStrip menu = window.Menu.Strip;
            // Items with an empty Name are skipped, so only the named top-level menus are
            // compared, in order.
            Assert.Equal(new[] { "File", "Edit", "View", "Tools", "GXUnit2", "Help" }, menu.Items.Cast<ToolStripItem>().Where(i => i.Name != "").Select(i => i.Name));

            Assert.Equal(new[] { "Output", "FolderView", "TabbedDocuments" }, ((ToolStripMenuItem)menu.Items["View"]).DropDownItems.Cast<ToolStripItem>().Select(i => i.Name));

            IToolWindow testSets;
            // The Test Sets tool window is registered under its own guid and has the
            // ToolWindowTesteableProcs type.
            Assert.True(window.TryGetToolWindow(ToolWindowTesteableProcs.guid, out testSets));
            Assert.IsType<ToolWindowTesteableProcs>(testSets);
            Assert.Equal("Test Sets", testSets.ToolName);
            IToolWindow output;
            Assert.True(window.TryGetToolWindow(OutputToolWindow.ToolId, out output));

            Host.OpenSampleKB();
            ToolStripMenuItem logViewer = (ToolStripMenuItem)((ToolStripMenuItem)menu.Items["GXUnit2"]).DropDownItems["LogViewer"];
            logViewer.PerformClick();
            // Exactly one LogViewer must be open after the click; it is closed so later tests do
            // not find it.
            LogViewer viewer = Application.OpenForms.OfType<LogViewer>().Single();
            viewer.Close();
        }
    }
}
