/*
 * Runs test sets as a user does and checks the results. RunDriver builds a test set from plain
 * value arrays and saves it. It then opens the Test Sets tool window, checks the named sets and
 * clicks Run, and waits until the results window can be closed. Summary and Detail read that
 * window's tree and detail list. The tests cover what each run reports and logs, sets that are
 * skipped or cannot run, when the web service procedure is rebuilt, and what deleting from the
 * tool window removes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework.Services;
using Artech.Elderen.Common.Objects;
using Fenvirix.Packages.GXUnit2;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.GXComponent;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Xunit;

namespace Elderen.Tests
{
    /// <summary>Makes test sets and runs them from the Test Sets tool window, as a user does.</summary>
    public static class RunDriver
    {
        /// <summary>
        /// Each case gives one value for every parameter of the procedure, in parameter order, and
        /// two for an INOUT one: the input, then the expected output. Increment's {"4","5"} passes
        /// Count 4 and expects 5, while Add's {"2","3","5"} fills A, B and Sum. Too few values
        /// throw IndexOutOfRangeException.
        /// </summary>
        public static void TestSet(string name, string procedure, string[][] cases, params string[] upts)
        {
            KBModel model = UIServices.KB.CurrentModel;
            IGXComponent component = Factory.getInstance().getIGXComponent();
            Collection<DTParameter> parameters = component.retrieveProcedureParameters(procedure);
            Collection<DTTestCase> testCases = new Collection<DTTestCase>();
            int number = 0;
            foreach (string[] values in cases)
            {
                Collection<DTParameter> caseParameters = new Collection<DTParameter>();
                int v = 0;
                foreach (DTParameter p in parameters)
                {
                    caseParameters.Add(new DTParameter(p.getName(), p.getType(), p.getAccessor(), values[v++]));
                    if (p.getAccessor() == "INOUT")
                        caseParameters.Add(new DTParameter(p.getName(), p.getType(), p.getAccessor(), values[v++]));
                }
                // Cases are named Caso1, Caso2 and so on, and number ends as the count of cases,
                // which is stored as the last case number.
                testCases.Add(new DTTestCase("Caso" + ++number, caseParameters));
            }
            // Each UPT is named by its procedure and stored with its id and an empty description.
            Collection<DTUpt> uptData = new Collection<DTUpt>(upts.Select(u => new DTUpt(component.retrieveProcedureData(u).getProcedureId(), "")).ToList());
            // Every parameter of the procedure is checked for testing.
            Collection<DTCheckedParameter> checkedParameters = new Collection<DTCheckedParameter>(parameters.Select(p => new DTCheckedParameter(p.getName(), true)).ToList());
            KBObject testSet = KBObject.Create(model, EditorDriver.TestSetType.GUID);
            testSet.Name = name;
            testSet.Description = name + " description";
            // The UPT flag is set only when at least one UPT is named.
            testSet.Parts.Get<TestSetPart>().loadPartData(new DTTestSet(testCases, uptData, number, component.retrieveProcedureData(procedure).getProcedureId(), upts.Length > 0, checkedParameters));
            Assert.True(testSet.SaveObject());
        }

        /// <summary>
        /// Starts the host, takes the single GXUnit2 package and asks it for the Test Sets tool
        /// window; loadTestSets refills the tree so test sets saved since then appear.
        /// </summary>
        public static ToolWindowTesteableProcs ToolWindow()
        {
            Host.Start();
            IGxPackageUI package = (IGxPackageUI)PackageManager.Manager.Packages.Single(p => p is Package);
            ToolWindowTesteableProcs window = (ToolWindowTesteableProcs)package.CreateToolWindow(ToolWindowTesteableProcs.guid);
            window.loadTestSets();
            return window;
        }

        /// <summary>
        /// Only direct children are searched, and there must be exactly one TreeView.
        /// </summary>
        public static TreeView Tree(Control parent) { return parent.Controls.OfType<TreeView>().Single(); }

        public static OutturnResult Run(bool forceBuild, params string[] testSets) { return Run(null, forceBuild, testSets); }

        /// <summary>
        /// Checks the test sets in the tool window, runs them and waits for the results window;
        /// beforeRun is given the Run button just before it is clicked.
        /// </summary>
        public static OutturnResult Run(Action<Button> beforeRun, bool forceBuild, params string[] testSets)
        {
            // Top-level nodes are procedures and their children are test sets; only the named sets
            // are checked and all others are cleared.
            ToolWindowTesteableProcs window = ToolWindow();
            foreach (TreeNode procedure in Tree(window).Nodes)
                foreach (TreeNode testSet in procedure.Nodes)
                    testSet.Checked = testSets.Contains(testSet.Text);
            ((CheckBox)window.Controls.Find("checkForceBuild", true).Single()).Checked = forceBuild;
            Button run = (Button)window.Controls.Find("buttonRun", true).Single();
            if (beforeRun != null)
                beforeRun(run);
            run.PerformClick();
            // Exactly one results window must be open, so every caller closes it once done.
            OutturnResult results = Application.OpenForms.OfType<OutturnResult>().Single();
            DateTime limit = DateTime.Now.AddSeconds(60);
            // The results window shows its ControlBox only once the run is over; messages are
            // pumped every 20 ms for at most 60 seconds.
            while (!results.ControlBox && DateTime.Now < limit)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            // Fails if the run did not finish within the limit, not merely returning an unfinished
            // window.
            Assert.True(results.ControlBox);
            return results;
        }

        /// <summary>Each test set as "name:ok" or "name:failed", with its cases the same way.</summary>
        public static string[] Summary(OutturnResult results)
        {
            // ImageIndex 1 counts as ok and any other index as failed, so a set with one failing
            // case reads "AddWrong:failed Caso1:ok Caso2:failed".
            return Tree(results).Nodes.Cast<TreeNode>().Select(n => n.Text + ":" + (n.ImageIndex == 1 ? "ok" : "failed")
                + string.Concat(n.Nodes.Cast<TreeNode>().Select(c => " " + c.Text + ":" + (c.ImageIndex == 1 ? "ok" : "failed")))).ToArray();
        }

        /// <summary>The detail lines shown for a test set, or for one of its cases.</summary>
        public static string[] Detail(OutturnResult results, string testSet, string testCase = null)
        {
            // Nodes are looked up by key; a name with no node gives null, and the selection below
            // then throws.
            TreeNode node = Tree(results).Nodes[testSet];
            if (testCase != null)
                node = node.Nodes[testCase];
            // Selecting the node fills the ListBox with its detail; trailing padding is trimmed
            // from each line.
            Tree(results).SelectedNode = node;
            return results.Controls.OfType<ListBox>().Single().Items.Cast<string>().Select(l => l.TrimEnd()).ToArray();
        }

        /// <summary>
        /// Counts build lines in Output, so the figure adds up across runs until Output is cleared.
        /// </summary>
        public static int Builds { get { return CommonServices.Output.Lines.Count(l => l == "Building GXUnit2WebService"); } }
    }

    public class RunTests
    {
        [Fact]
        public void CheckedTestSetsRunThroughTheWebServiceAndShowTheirResults()
        {
            KBModel model = Host.OpenSampleKB();
            // Logging everything makes each run write its log file; the setting is put back at the
            // end of the test.
            ConfigurationLogLevel.getInstance().LogLevelStorage = "Everything";
            RunDriver.TestSet("AddPass", "Add", new[] { new[] { "2", "3", "5" } }, "CheckAdd");
            RunDriver.TestSet("AddWrong", "Add", new[] { new[] { "2", "3", "5" }, new[] { "2", "3", "6" } });
            RunDriver.TestSet("AddUptFails", "Add", new[] { new[] { "2", "-1", "1" } }, "CheckAdd");
            RunDriver.TestSet("Counter", "Increment", new[] { new[] { "4", "5" } });
            RunDriver.TestSet("Dates", "IsAfter2000", new[] { new[] { "29022020", "true" }, new[] { "31121999", "false" } });
            // A set with only a UPT and no cases shows just its own node in the summary.
            RunDriver.TestSet("OnlyUPTs", "Answer", new string[0][], "CheckAnswer");
            RunDriver.TestSet("Decimals", "Discount", new[] { new[] { "100", "0.25", "75.00" } });
            RunDriver.TestSet("Words", "Greeting", new[] { new[] { "Ann", "Hello Ann" } });

            OutturnResult results = RunDriver.Run(true, "AddPass", "AddWrong", "AddUptFails", "Counter", "Dates", "OnlyUPTs", "Decimals", "Words");
            Assert.Equal(new[]
            {
                "AddPass:ok Caso1:ok", "AddWrong:failed Caso1:ok Caso2:failed", "AddUptFails:failed Caso1:failed",
                "Counter:ok Caso1:ok", "Dates:ok Caso1:ok Caso2:ok", "OnlyUPTs:ok", "Decimals:ok Caso1:ok", "Words:ok Caso1:ok",
            }, RunDriver.Summary(results));
            // The expected line is trimmed the same way Detail trims, so its padding does not
            // matter.
            Assert.Contains("Obtained value:    5                             \t(Wrong output detected)".TrimEnd(), RunDriver.Detail(results, "AddWrong", "Caso2"));
            Assert.Contains("Expected value:    6", RunDriver.Detail(results, "AddWrong", "Caso2"));
            // Only lines after the heading are searched, so CheckAdd must be listed among the
            // failed UPTs.
            Assert.Contains("CheckAdd", RunDriver.Detail(results, "AddUptFails", "Caso1").SkipWhile(l => l != ">> PVUs with unsuccessful outputs:"));
            Assert.Contains("CheckAnswer", RunDriver.Detail(results, "OnlyUPTs").SkipWhile(l => l != ">> PVUs with successful outputs:"));
            results.Close();

            DateTime today = DateTime.Today;
            // The log path is log/year/month under the KB, with a file named from day, month and
            // year without padding.
            string log = Path.Combine(UIServices.KB.CurrentKB.Location, "log", today.Year.ToString(), today.Month.ToString(), "log_" + today.Day + "-" + today.Month + "-" + today.Year + ".xml");
            // The log holds one TestSet element for each of the eight sets run.
            Assert.Equal(8, System.Xml.Linq.XDocument.Load(log).Root.Elements("TestSet").Count());
            ConfigurationLogLevel.getInstance().LogLevelStorage = "Only errors";
        }

        [Fact]
        public void ATestSetIsNotExecutedWhenItsProcedureChangedOrTheServiceIsUnreachable()
        {
            KBModel model = Host.OpenSampleKB();
            RunDriver.TestSet("AddPass", "Add", new[] { new[] { "2", "3", "5" } });
            RunDriver.TestSet("Words", "Greeting", new[] { new[] { "Ann", "Hello Ann" } });
            // Sum's new length no longer matches the parameters stored in AddPass.
            Procedure.Get(model, "Add").Variables.GetVariable("Sum").Length = 6;
            OutturnResult results = RunDriver.Run(true, "AddPass", "Words");
            Assert.Equal(new[] { "AddPass:failed", "Words:ok Caso1:ok" }, RunDriver.Summary(results));
            // The mismatched set is reported failed with no cases, while Words still runs.
            Assert.Contains(">> This TestSet will not be executed due to a mismatch with the tested Procedure.", RunDriver.Detail(results, "AddPass"));
            TreeView closed = RunDriver.Tree(results);
            results.Close();

            // A test set renamed after it was checked is not run; the closed results window keeps its own results.
            results = RunDriver.Run(run => model.Objects.GetAll().Single(o => o.Name == "AddPass").Name = "Renamed", false, "AddPass", "Words");
            Assert.Equal(new[] { "Words:ok Caso1:ok" }, RunDriver.Summary(results));
            // The results window closed earlier still holds its own two nodes.
            Assert.Equal(2, closed.Nodes.Count);
            results.Close();

            // Points WebRoot at an address that cannot be reached, so the case cannot be executed.
            model.KB.Environment.SetPropertyValue("WebRoot", "http://localhost:1/SampleKB/");
            results = RunDriver.Run(false, "Words");
            Assert.Equal(new[] { "Words:failed Caso1:failed" }, RunDriver.Summary(results));
            Assert.Contains(">> The test case cannot be executed.", RunDriver.Detail(results, "Words", "Caso1"));
            results.Close();
        }

        [Fact]
        public void TheServiceIsBuiltOnlyWhenItChangedOrABuildIsForced()
        {
            KBModel model = Host.OpenSampleKB();
            RunDriver.TestSet("Words", "Greeting", new[] { new[] { "Ann", "Hello Ann" } });
            // Output is cleared so Builds counts from zero.
            CommonServices.Output.Clear();
            RunDriver.Run(false, "Words").Close();
            // The first run builds the service even without forcing a build.
            Assert.Equal(1, RunDriver.Builds);
            Assert.Equal("SOAP", Procedure.Get(model, "GXUnit2WebService").GetPropertyValue<string>("CALL_PROTOCOL"));

            // After reopening, the unchanged service is not built again.
            model = Host.Reopen();
            // Run clicked twice runs the test sets once.
            OutturnResult results = RunDriver.Run(run => run.PerformClick(), false, "Words");
            // Keeps pumping messages for 2.5 seconds so a second run would have time to start and
            // show.
            for (DateTime until = DateTime.Now.AddSeconds(2.5); DateTime.Now < until; System.Threading.Thread.Sleep(20))
                Application.DoEvents();
            Assert.Equal(1, RunDriver.Builds);
            Assert.Equal(new[] { "Words:ok Caso1:ok" }, RunDriver.Summary(results));
            results.Close();

            // Forcing a build builds even though nothing changed.
            RunDriver.Run(true, "Words").Close();
            Assert.Equal(2, RunDriver.Builds);

            // Saving a new procedure changes the service, so the next run builds without being
            // forced.
            Procedure copy = (Procedure)Procedure.Get(model, "Add").CopyAs("AddAgain");
            Assert.True(copy.SaveObject());
            RunDriver.Run(false, "Words").Close();
            Assert.Equal(3, RunDriver.Builds);

            // Each signature's call passes that signature's arguments only.
            Procedure.Get(model, "Add").Rules.Source = "Parm(in: &A, in: &B, out: &Sum); Parm(in: &A, out: &Sum);";
            RunDriver.Run(false, "Words").Close();
            // The call for the second signature passes only A and Sum.
            Assert.Contains("Add.Call(  &Add_A, &Add_Sum) ", Procedure.Get(model, "GXUnit2WebService").ProcedurePart.Source);
        }

        [Fact]
        public void DeletingAProcedureTakesItsTestSetsUnlessAnotherProcedureCallsIt()
        {
            KBModel model = Host.OpenSampleKB();
            RunDriver.TestSet("AddPass", "Add", new[] { new[] { "2", "3", "5" } });
            EditorDriver editor = EditorDriver.New("Words");
            editor.Choose("Greeting");
            Assert.True(editor.Save());
            // The copy prompt is answered with "WordsCopy", a second test set for Greeting.
            UIServices.Objects.AskName = n => n + "Copy";
            Assert.NotNull(UIServices.Objects.Copy(editor.Document.Object));
            // Running once makes the service procedure exist, so its removal can be checked below.
            RunDriver.Run(false, "Words").Close();
            ToolWindowTesteableProcs window = RunDriver.ToolWindow();
            Button delete = (Button)window.Controls.Find("buttonDelete", true).Single();

            RunDriver.Tree(window).SelectedNode = RunDriver.Tree(window).Nodes["Add"];
            delete.PerformClick();
            // Add is referenced by AddTwice, so the delete is refused, an error is written and Add
            // stays.
            Assert.Equal("error: The procedure you want to delete is referenced by AddTwice", CommonServices.Output.Lines.Last());
            Assert.NotNull(Procedure.Get(model, "Add"));

            RunDriver.Tree(window).SelectedNode = RunDriver.Tree(window).Nodes["Greeting"].Nodes["Words"];
            // Deleting at the Words node removes Greeting, both of its test sets and the service
            // procedure, while AddPass stays.
            delete.PerformClick();
            string[] names = model.Objects.GetAll().Select(o => o.Name).ToArray();
            Assert.DoesNotContain("Greeting", names);
            Assert.DoesNotContain("Words", names);
            Assert.DoesNotContain("WordsCopy", names);
            Assert.DoesNotContain("GXUnit2WebService", names);
            Assert.Contains("AddPass", names);
            Assert.Equal(new[] { "Add" }, RunDriver.Tree(window).Nodes.Cast<TreeNode>().Select(n => n.Text));
            // After reopening, the same names appear in the same order, so the deletions were
            // saved.
            Assert.Equal(names, Host.Reopen().Objects.GetAll().Select(o => o.Name));
        }
    }
}
