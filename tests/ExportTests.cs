/*
 * Exports a saved test set of the Add procedure to an XML file, then imports it into a copy of the
 * sample KB whose procedures were re-created under the same names. The tests check that procedure
 * and UPT links are matched by name to the new ids. ExportAddTests writes the file from the first
 * KB, and OpenOtherKB then makes the second KB current, so the export must run first. A UPT whose
 * procedure is missing from the second KB is expected to be dropped.
 */
using System.IO;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Services;
using Artech.Core.UI.Managers;
using Artech.Elderen.Common.Objects;
using Elderen.Win.GUI;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Xunit;
using CommandKeys = Artech.Architecture.UI.Framework.Commands.CommandKeys;

namespace Elderen.Tests
{
    public class ExportTests
    {
        /// <summary>Saves a test set of Add in the editor and exports it with File > Export.</summary>
        private static string ExportAddTests()
        {
            MainWindow window = Host.Start();
            Host.OpenSampleKB();
            EditorDriver editor = EditorDriver.New("AddTests");
            editor.Choose("Add");
            // Two case rows are added, which the import expects as Caso1 and Caso2 with a last
            // case number of 2.
            editor.Click("buttonAddRowGridValues");
            editor.Click("buttonAddRowGridValues");
            Assert.True(editor.Edit(editor.Cases, 0, "A", "2"));
            Assert.True(editor.Edit(editor.Cases, 0, "Sum", "5"));
            editor.Click("buttonAddRowGridUPT");
            Assert.True(editor.Edit(editor.UPTs, 0, "ColumnUPTName", "CheckAdd"));
            Assert.True(editor.Edit(editor.UPTs, 0, "ColumnUPTDsc", "sum not below A"));
            // Sets the second parameter row, B, to false, so the import reads the checked flags
            // back as true, false, true.
            editor.Parameters.Rows[1].Cells[3].Value = false;
            Assert.True(editor.Save());
            string file = Path.Combine(UIServices.KB.CurrentKB.Location, "AddTests.xml");
            window.DispatchCommand(CommandKeys.Core.Export, file);
            editor.Document.Close();
            return file;
        }

        /// <summary>A copy of the sample KB whose objects have other ids, without the named procedures.</summary>
        private static KBModel OpenOtherKB(params string[] without)
        {
            string folder = Host.CopySampleKB();
            KnowledgeBaseManager.Open("gx://" + folder);
            KBModel model = UIServices.KB.CurrentModel;
            foreach (Procedure p in Procedure.GetAll(model).ToList())
            {
                // Each procedure is copied under its own name before the original is deleted,
                // which keeps the name but gives a new id. ToList takes the procedures first so
                // that deleting does not change the sequence being walked.
                Procedure copy = (Procedure)p.CopyAs(p.Name);
                p.Delete();
                // Procedures named in without are deleted and their copies are never saved, so
                // they are absent from this KB.
                if (!without.Contains(p.Name))
                    Assert.True(copy.SaveObject());
            }
            return model;
        }

        [Fact]
        public void AnExportedTestSetIsImportedByNameIntoAKBWithOtherIds()
        {
            string file = ExportAddTests();
            KBModel model = OpenOtherKB();
            // Host.Start returns the window made during the export, and the import goes into the
            // other KB, which is now current.
            Host.Start().DispatchCommand(CommandKeys.Core.Import, file);
            KBObject testSet = Host.Reopen().Objects.GetAll().Single(o => o.Name == "AddTests");
            TestSetPart part = testSet.Parts.Get<TestSetPart>();
            Assert.Equal(Procedure.Get(UIServices.KB.CurrentModel, "Add").Id, part.getProcedureId());
            Assert.Equal(new[] { "Caso1", "Caso2" }, part.getTestCases().Select(c => c.name));
            Assert.Equal(new[] { "A:IN:NUMERIC(4.0):2", "B:IN:NUMERIC(4.0):", "Sum:OUT:NUMERIC(5.0):5" },
                part.getTestCases()[0].parameters.Select(p => p.getName() + ":" + p.getMode() + ":" + p.getType() + ":" + p.getValue()));
            Assert.Equal(Procedure.Get(UIServices.KB.CurrentModel, "CheckAdd").Id, part.getUPTs().Single().getUPTId());
            Assert.Equal("sum not below A", part.getUPTs().Single().getUPTDescription());
            Assert.Equal(new[] { true, false, true }, part.getCheckedParametersToTest().Select(c => c.getIsChecked()));
            Assert.Equal(2, part.getLastNumberCase());
            Assert.False(part.getRunUPTs());
            // References are sorted by name because their order is not asserted.
            Assert.Equal(new[] { "Add", "CheckAdd" }, testSet.GetReferences().Select(r => UIServices.KB.CurrentModel.Objects.Get(r.To).Name).OrderBy(n => n));
            Assert.True(UIServices.DocumentManager.CloseAll());
        }

        [Fact]
        public void AUPTMissingFromTheImportingKBIsDropped()
        {
            string file = ExportAddTests();
            OpenOtherKB("CheckAdd");
            Host.Start().DispatchCommand(CommandKeys.Core.Import, file);
            TestSetPart part = UIServices.KB.CurrentModel.Objects.GetAll().Single(o => o.Name == "AddTests").Parts.Get<TestSetPart>();
            // CheckAdd was left out of this KB, so its UPT is dropped, no reference is null, and
            // both cases remain.
            Assert.Empty(part.getUPTs());
            Assert.DoesNotContain(null, part.GetPartReferences());
            Assert.Equal(2, part.getTestCases().Count);
            Assert.True(UIServices.DocumentManager.CloseAll());
        }
    }
}
