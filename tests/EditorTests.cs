/*
 * Tests that drive the test set editor through its document window, as a user would. EditorDriver
 * creates a test set through the main window's New command, or opens a saved one through the
 * document manager, and then finds the editor's controls by name. It chooses procedures, clicks
 * buttons and types into grid cells. Each test opens the sample KB first, and most of them read
 * the last output line through Error to see which message the editor gave. Tests that reopen a
 * test set use Dialogs to answer the modal windows that opening shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Services;
using Artech.Core.UI.Documents;
using Artech.Elderen.Common.Objects;
using Artech.Udm.Framework.References;
using Elderen.Win.GUI;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Xunit;
using CommandKeys = Artech.Architecture.UI.Framework.Commands.CommandKeys;

namespace Elderen.Tests
{
    /// <summary>Drives a test set's editor in its document window, as a user does.</summary>
    public class EditorDriver
    {
        /// <summary>
        /// The type is looked up by its full name in the assembly that holds TestSetPart, and New
        /// passes it to the New command as the kind of object to create.
        /// </summary>
        public static readonly Type TestSetType = typeof(TestSetPart).Assembly.GetType("Fenvirix.Packages.GXUnit2.TestSetComponent.TestSet");
        public readonly DocumentWindow Document;

        public EditorDriver(DocumentWindow document) { Document = document; }

        public static EditorDriver New(string name)
        {
            MainWindow window = Host.Start();
            window.DispatchCommand(CommandKeys.Core.New, TestSetType, name);
            Host.Pump();
            // Single throws unless exactly one open document has this name, so each test uses its
            // own name and closes its document at the end.
            return new EditorDriver(UIServices.DocumentManager.Documents.Single(d => d.Object.Name == name));
        }

        public static EditorDriver Open(string name)
        {
            KBObject obj = UIServices.KB.CurrentModel.Objects.GetAll().Single(o => o.Name == name);
            DocumentWindow document = UIServices.DocumentManager.OpenDocument(obj);
            Host.Pump();
            // A null document, as when the parameter-change dialog is cancelled, gives a null
            // driver instead of a throw, which is what
            // ChangedParametersAreReviewedBeforeTheTestSetOpens asserts.
            return document == null ? null : new EditorDriver(document);
        }

        /// <summary>
        /// The search goes through all nested controls, and Single throws when the name is missing
        /// or appears more than once.
        /// </summary>
        private T Find<T>(string name) where T : Control { return (T)Document.Controls.Find(name, true).Single(); }

        public ComboBox Procedures { get { return Find<ComboBox>("comboProcedures"); } }
        public DataGridView Parameters { get { return Find<DataGridView>("dataGridParms"); } }
        public DataGridView Cases { get { return Find<DataGridView>("dataGridValues"); } }
        public DataGridView UPTs { get { return Find<DataGridView>("dataGridUPT"); } }
        public CheckBox RunUPTs { get { return Find<CheckBox>("uptCheckBox"); } }

        public void Choose(string procedure) { Procedures.SelectedItem = procedure; Host.Pump(); }
        public void Click(string button) { Find<Button>(button).PerformClick(); Host.Pump(); }


        /// <summary>Clicks a check box, which toggles it.</summary>
        public void Click(CheckBox box)
        {
            // CheckBox has no PerformClick, so its protected OnClick is called through reflection;
            // this toggles the box and raises Click just as a mouse click does.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
        }

        /// <summary>Types a value in a cell; false when the editor refuses it.</summary>
        public bool Edit(DataGridView grid, int row, string column, string text)
        {
            // Making the cell current and then calling BeginEdit creates the editing control that
            // the rest of the method types into.
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(true);
            ComboBox choice = grid.EditingControl as ComboBox;
            if (choice != null)
            {
                // A choice is committed as soon as it is made; a refused one leaves the cell blank.
                choice.SelectedItem = text;
                // The result is read from the cell's value and not from the combo box; a null
                // value compares unequal, so a choice that was refused returns false.
                bool chosen = text.Equals(grid.CurrentCell.Value);
                // The choice is already in the cell at this point, so CancelEdit drops only the
                // pending edit, and EndEdit then leaves edit mode.
                grid.CancelEdit();
                grid.EndEdit();
                return chosen;
            }
            grid.EditingControl.Text = text;
            // EndEdit returns false when the grid's validation refuses the text, for example
            // "12345" in a NUMERIC(4.0) column.
            bool accepted = grid.EndEdit();
            if (!accepted)
                grid.CancelEdit();
            return accepted;
        }

        public string[] Column(DataGridView grid, int index)
        {
            // The cast needs each cell to hold a string or null; an empty cell gives a null entry.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[index].Value).ToArray();
        }

        public bool Save()
        {
            // Clearing the output first makes Error show only what this save wrote, or null if it
            // wrote nothing.
            CommonServices.Output.Clear();
            return Document.Save();
        }
    }

    public class EditorTests
    {
        /// <summary>
        /// Null when the output has no lines.
        /// </summary>
        private static string Error { get { return CommonServices.Output.Lines.LastOrDefault(); } }

        [Fact]
        public void ChoosingAProcedureFillsTheParametersCasesAndUPTs()
        {
            Host.OpenSampleKB();
            EditorDriver editor = EditorDriver.New("Fill");
            string[] offered = editor.Procedures.Items.Cast<string>().ToArray();
            Assert.Contains("Discount", offered);
            // PictureSize is left out of the list; when it is typed in, the save is refused as not
            // valid.
            Assert.DoesNotContain("PictureSize", offered);

            editor.Choose("Discount");
            Assert.Equal(new[] { "Price", "Rate", "Total" }, editor.Column(editor.Parameters, 0));
            Assert.Equal(new[] { "NUMERIC(10.2)(Signed)", "NUMERIC(4.2)", "NUMERIC(10.2)(Signed)" }, editor.Column(editor.Parameters, 1));
            Assert.Equal(new[] { "IN", "IN", "OUT" }, editor.Column(editor.Parameters, 2));
            // The check cell in column 3 is read-only for the IN parameter Price and editable for
            // the OUT parameter Total.
            Assert.True(editor.Parameters.Rows[0].Cells[3].ReadOnly);
            Assert.False(editor.Parameters.Rows[2].Cells[3].ReadOnly);
            Assert.False(editor.RunUPTs.Checked);
            // Discount offers no UPTs, so the box is cleared and disabled, while for Answer it is
            // checked and enabled.
            Assert.False(editor.RunUPTs.Enabled);

            editor.Choose("Increment");
            // The INOUT parameter Count gets two value columns, one for its input and one for its
            // output, after the Name column.
            Assert.Equal(new[] { "Name", "Count IN", "Count OUT" }, editor.Cases.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));

            editor.Choose("Answer");
            Assert.Equal(new[] { "CheckAnswer" }, ((DataGridViewComboBoxColumn)editor.UPTs.Columns[0]).Items.Cast<string>());
            Assert.True(editor.RunUPTs.Checked);
            Assert.True(editor.RunUPTs.Enabled);
            editor.Document.Close();
        }

        [Fact]
        public void TestCasesAreAddedDeletedAndTheirValuesChecked()
        {
            Host.OpenSampleKB();
            EditorDriver editor = EditorDriver.New("Cases");
            editor.Click("buttonAddRowGridValues");
            // Adding a case before any procedure is chosen is refused, and only the error is
            // written.
            Assert.Equal("error: You must select a procedure with parameters", Error);

            editor.Choose("Add");
            editor.Click("buttonAddRowGridValues");
            editor.Click("buttonAddRowGridValues");
            Assert.Equal(new[] { "Caso1", "Caso2" }, editor.Column(editor.Cases, 0));
            // Renaming the first case to the second case's name is refused, while giving it back
            // its own name is accepted.
            Assert.False(editor.Edit(editor.Cases, 0, "ColumnTestCaseName", "Caso2"));
            Assert.Equal("error: You can't repeat the name for the Test Case", Error);
            Assert.True(editor.Edit(editor.Cases, 0, "ColumnTestCaseName", "Caso1"));
            Assert.True(editor.RunUPTs.Enabled);
            // A blank name is accepted in the cell, but the next Add is refused and no third row
            // appears.
            Assert.True(editor.Edit(editor.Cases, 1, "ColumnTestCaseName", ""));
            editor.Click("buttonAddRowGridValues");
            Assert.Equal("error: You must insert the Test Case name", Error);
            Assert.Equal(2, editor.Cases.Rows.Count);

            Assert.True(editor.Edit(editor.Cases, 0, "A", "1234"));
            // A is NUMERIC(4.0), so four digits pass and a fifth is refused.
            Assert.False(editor.Edit(editor.Cases, 0, "A", "12345"));
            Assert.Equal("error: The parameter type must be: NUMERIC(4.0)", Error);
            Assert.False(editor.Edit(editor.Cases, 0, "B", "-1"));

            editor.Cases.ClearSelection();
            editor.Cases.Rows[0].Selected = true;
            editor.Cases.Rows[1].Selected = true;
            editor.Click("buttonDeleteRowsGridValues");
            // Deleting every case clears and disables RunUPTs.
            Assert.Equal(0, editor.Cases.Rows.Count);
            Assert.False(editor.RunUPTs.Checked);
            Assert.False(editor.RunUPTs.Enabled);
            editor.Click("buttonAddRowGridValues");
            // The numbering goes on from the last number used and does not reuse freed names, so
            // the next case after Caso1 and Caso2 is Caso3.
            Assert.Equal("Caso3", editor.Column(editor.Cases, 0).Single());
            editor.Document.Close();
        }

        [Fact]
        public void EachTypeValidatesItsValues()
        {
            Host.OpenSampleKB();
            EditorDriver editor = EditorDriver.New("Types");
            editor.Choose("Discount");
            editor.Click("buttonAddRowGridValues");
            // Price is NUMERIC(10.2)(Signed): seven integer digits with a sign and two decimals
            // pass, and eight integer digits are refused.
            Assert.True(editor.Edit(editor.Cases, 0, "Price", "-1234567.89"));
            Assert.True(editor.Edit(editor.Cases, 0, "Price", "+12"));
            Assert.False(editor.Edit(editor.Cases, 0, "Price", "12345678"));
            // Rate is NUMERIC(4.2) and unsigned, so a third decimal is refused, a minus sign is
            // refused, and 0.12 passes.
            Assert.False(editor.Edit(editor.Cases, 0, "Rate", "0.125"));
            Assert.False(editor.Edit(editor.Cases, 0, "Rate", "-0.1"));
            Assert.True(editor.Edit(editor.Cases, 0, "Rate", "0.12"));

            editor.Choose("IsAfter2000");
            editor.Click("buttonAddRowGridValues");
            // 29 February is accepted in 2020, a leap year, and refused in 2021; a seven-digit
            // value fails a different check, whose message has no colon.
            Assert.True(editor.Edit(editor.Cases, 0, "Day", "29022020"));
            Assert.False(editor.Edit(editor.Cases, 0, "Day", "29022021"));
            Assert.Equal("error: The parameter type must be: DATE(DDMMYYYY)", Error);
            Assert.False(editor.Edit(editor.Cases, 0, "Day", "2902202"));
            Assert.Equal("error: The parameter type must be Date (DDMMYYYY)", Error);
            Assert.True(editor.Edit(editor.Cases, 0, "After", "true"));
            Assert.False(editor.Edit(editor.Cases, 0, "After", "yes"));
            Assert.Equal("error: The parameter type must be: BOOLEAN", Error);

            editor.Choose("Greeting");
            editor.Click("buttonAddRowGridValues");
            // VARCHAR(40) takes exactly 40 characters and refuses 41.
            Assert.True(editor.Edit(editor.Cases, 0, "Name", new string('x', 40)));
            Assert.False(editor.Edit(editor.Cases, 0, "Name", new string('x', 41)));
            Assert.Equal("error: The parameter type must be: VARCHAR(40)", Error);
            editor.Document.Close();
        }

        [Fact]
        public void UPTsAreChosenOnceEach()
        {
            Host.OpenSampleKB();
            EditorDriver editor = EditorDriver.New("Upts");
            editor.Click("buttonAddRowGridUPT");
            Assert.Equal("error: You must select a procedure to test", Error);
            editor.Choose("Answer");
            editor.Click("buttonAddRowGridUPT");
            // The first click adds a blank UPT row, and the second is refused while that row has
            // no UPT chosen.
            editor.Click("buttonAddRowGridUPT");
            Assert.Equal("error: You must select a user procedure test", Error);
            Assert.True(editor.Edit(editor.UPTs, 0, "ColumnUPTName", "CheckAnswer"));
            editor.Click("buttonAddRowGridUPT");
            // A UPT already chosen in one row cannot be chosen again in another.
            Assert.False(editor.Edit(editor.UPTs, 1, "ColumnUPTName", "CheckAnswer"));
            Assert.Equal("error: You can't repeat the name for the User Procedure Test", Error);
            editor.UPTs.ClearSelection();
            editor.UPTs.Rows[1].Selected = true;
            editor.Click("buttonDeleteRowGridUPT");
            Assert.Equal(new[] { "CheckAnswer" }, editor.Column(editor.UPTs, 0));
            editor.Click(editor.RunUPTs);
            Assert.False(editor.RunUPTs.Checked);
            // Toggling RunUPTs is enough to mark the document as changed.
            Assert.True(editor.Document.IsDirty);
            editor.Document.Close();
        }

        [Fact]
        public void SaveIsRefusedUntilTheTestSetIsValid()
        {
            Host.OpenSampleKB();
            EditorDriver editor = EditorDriver.New("Refused");
            // Typing a name that is not in the list bypasses the selection, and the save then
            // checks it against the model.
            editor.Procedures.Text = "Nope";
            Assert.False(editor.Save());
            Assert.Equal("error: The procedure to test does not exist", Error);

            editor.Choose("Answer");
            editor.Click("buttonAddRowGridUPT");
            editor.UPTs.CurrentCell = editor.UPTs[0, 0];
            editor.UPTs.BeginEdit(true);
            // A UPT row left in edit mode blocks the save; the expected message ends with a space.
            Assert.False(editor.Save());
            Assert.Equal("error: Can't save UPTs, you are editing the row ", Error);
            editor.UPTs.CancelEdit();
            editor.Document.Close();

            editor = EditorDriver.New("Invalid");
            editor.Procedures.Text = "PictureSize";
            Assert.False(editor.Save());
            Assert.Equal("error: The procedure to test is not valid", Error);
            // A refused save does not add the new object to the model.
            Assert.DoesNotContain(editor.Document.Object, UIServices.KB.CurrentModel.Objects.GetAll());
            editor.Choose("Greeting");
            Assert.True(editor.Save());
            editor.Document.Close();
        }

        /// <summary>
        /// Builds and saves a test set on Add with two cases (the second with only A filled), one
        /// described UPT, the third parameter's check cleared and RunUPTs toggled, and returns the
        /// saved object; after the save the procedure can no longer be changed.
        /// </summary>
        private static KBObject SaveAddTests()
        {
            EditorDriver editor = EditorDriver.New("AddTests");
            editor.Choose("Add");
            editor.Click("buttonAddRowGridValues");
            editor.Click("buttonAddRowGridValues");
            Assert.True(editor.Edit(editor.Cases, 0, "A", "2"));
            Assert.True(editor.Edit(editor.Cases, 0, "B", "3"));
            Assert.True(editor.Edit(editor.Cases, 0, "Sum", "5"));
            Assert.True(editor.Edit(editor.Cases, 1, "A", "7"));
            editor.Click("buttonAddRowGridUPT");
            Assert.True(editor.Edit(editor.UPTs, 0, "ColumnUPTName", "CheckAdd"));
            Assert.True(editor.Edit(editor.UPTs, 0, "ColumnUPTDsc", "sum not below A"));
            // The value is set directly, without an edit, so Sum is stored as not checked: true,
            // true, false.
            editor.Parameters.Rows[2].Cells[3].Value = false;
            // The toggle leaves the box checked, which is how
            // AGoodSaveStoresTheTestSetAndItsReferences reads it back.
            editor.Click(editor.RunUPTs);
            Assert.True(editor.Save());
            Assert.False(editor.Procedures.Enabled);
            KBObject testSet = editor.Document.Object;
            editor.Document.Close();
            return testSet;
        }

        [Fact]
        public void AGoodSaveStoresTheTestSetAndItsReferences()
        {
            KBModel model = Host.OpenSampleKB();
            KBObject testSet = SaveAddTests();
            // The part is read from the model that Reopen returns, so the asserts check what was
            // stored and not what the editor still holds.
            TestSetPart part = Host.Reopen().Objects.GetAll().Single(o => o.Name == "AddTests").Parts.Get<TestSetPart>();
            Assert.Equal(new[] { "Caso1", "Caso2" }, part.getTestCases().Select(c => c.name));
            Assert.Equal(new[] { "2", "3", "5" }, part.getTestCases()[0].parameters.Select(p => p.getValue()));
            Assert.Equal(new[] { "7", null, null }, part.getTestCases()[1].parameters.Select(p => p.getValue()));
            Assert.Equal("sum not below A", part.getUPTs().Single().getUPTDescription());
            Assert.Equal(new[] { true, true, false }, part.getCheckedParametersToTest().Select(c => c.getIsChecked()));
            Assert.True(part.getRunUPTs());
            // Two cases were numbered, so the last number stored is 2.
            Assert.Equal(2, part.getLastNumberCase());
            // Distinct is applied because several references can lead to the same object; the
            // names are sorted so the comparison does not depend on reference order.
            string[] referenced = UIServices.KB.CurrentModel.Objects.GetAll().Single(o => o.Name == "AddTests").GetReferences()
                .Select(r => UIServices.KB.CurrentModel.Objects.Get(r.To).Name).Distinct().OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "Add", "CheckAdd" }, referenced);
        }

        [Fact]
        public void ReopeningShowsWhatWasSavedAndWarnsOfUPTsNoLongerOffered()
        {
            KBModel model = Host.OpenSampleKB();
            SaveAddTests();
            // Changing CheckAdd's rules changes its parameters, so on opening it is no longer
            // offered for Add and a message box lists it.
            Procedure.Get(model, "CheckAdd").Rules.Source = "Parm(in: &A, out: AddIsValid);";
            EditorDriver editor = null;
            // Acknowledge closes that message box; the UPT still stays in the grid, as the asserts
            // below show.
            List<string> warnings = Dialogs.Acknowledge(() => editor = EditorDriver.Open("AddTests"));
            Assert.Equal("Some parameters were modified and the following user test procedures will not test Add anymore: \nCheckAdd\n", warnings.Single());
            Assert.Equal("Add", editor.Procedures.Text);
            Assert.Equal(new[] { "Caso1", "Caso2" }, editor.Column(editor.Cases, 0));
            Assert.Equal("5", editor.Cases["Sum", 0].Value);
            Assert.Equal(new[] { "CheckAdd" }, editor.Column(editor.UPTs, 0));
            Assert.False((bool)editor.Parameters.Rows[2].Cells[3].Value);
            editor.Document.Close();
        }

        /// <summary>
        /// Simulates dropping one row of the old cases onto the new-cases grid by calling the
        /// dialog's private drop handler with a DataObject holding that row's cells.
        /// </summary>
        private static void Drag(Form dialog, int oldRow)
        {
            DataGridView oldCases = (DataGridView)dialog.Controls.Find("oldDataGridValues", true).Single();
            DataGridView newCases = (DataGridView)dialog.Controls.Find("newDataGridValues", true).Single();
            DataObject data = new DataObject(oldCases.Rows[oldRow].Cells);
            dialog.GetType().GetMethod("newDataGridValues_DragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(dialog, new object[] { newCases, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
        }

        [Fact]
        public void ChangedParametersAreReviewedBeforeTheTestSetOpens()
        {
            KBModel model = Host.OpenSampleKB();
            SaveAddTests();
            // Changing the length of Sum changes Add's parameters, so opening the test set shows
            // ProcedureChangeEditor first.
            Procedure.Get(model, "Add").Variables.GetVariable("Sum").Length = 6;

            // Cancelling the change dialog makes OpenDocument give null, and the only text
            // captured is the dialog's.
            List<string> seen = Dialogs.Answer(() => Assert.Null(EditorDriver.Open("AddTests")), f => Dialogs.Click(f, "buttonCancel"));
            Assert.Equal("Procedure which changed parameters :: Add", seen.Single());

            EditorDriver editor = null;
            seen = Dialogs.Answer(() => editor = EditorDriver.Open("AddTests"), f =>
            {
                if (f is ProcedureChangeEditor)
                {
                    // Row 0 is dropped twice, so both new cases are named Caso1 and the first
                    // confirm is refused.
                    Drag(f, 0);
                    Drag(f, 0);
                    Dialogs.Click(f, "buttonConfirm");
                    DataGridView newCases = (DataGridView)f.Controls.Find("newDataGridValues", true).Single();
                    newCases[0, 1].Value = "Caso9";
                    // Six digits are used here because Sum's length was just set to 6.
                    newCases["Sum", 1].Value = "123456";
                    Dialogs.Click(f, "buttonConfirm");
                }
                else
                    Dialogs.Click(f, "OK");
            });
            Assert.Equal("You can't repeat the Test Case name: Caso1", seen[1]);
            Assert.Equal(2, seen.Count);
            Assert.Equal(new[] { "Caso1", "Caso9" }, editor.Column(editor.Cases, 0));
            Assert.Equal("123456", editor.Cases["Sum", 1].Value);
            // Cases reviewed on opening are not saved yet, so the document starts out changed.
            Assert.True(editor.Document.IsDirty);
            editor.Document.Close();
        }

        [Fact]
        public void AnInoutParameterIsStoredAsAnInAndOutPair()
        {
            KBModel model = Host.OpenSampleKB();
            EditorDriver editor = EditorDriver.New("Counter");
            editor.Choose("Increment");
            editor.Click("buttonAddRowGridValues");
            Assert.True(editor.Edit(editor.Cases, 0, "Count IN", "4"));
            Assert.True(editor.Edit(editor.Cases, 0, "Count OUT", "5"));
            Assert.True(editor.Save());
            TestSetPart part = editor.Document.Object.Parts.Get<TestSetPart>();
            // The INOUT parameter is stored as two entries, both in INOUT mode, with its input
            // value and then its output value.
            Assert.Equal(new[] { "INOUT:4", "INOUT:5" }, part.getTestCases()[0].parameters.Select(p => p.getMode() + ":" + p.getValue()));
            Assert.Equal("Count", part.getProcedureParameters().Single().getName());
            Assert.False(part.inconsistentProcedureParameters());
            // After Count becomes an IN parameter only, the stored parameters no longer match the
            // procedure.
            Procedure.Get(model, "Increment").Rules.Source = "Parm(in: &Count);";
            Assert.True(part.inconsistentProcedureParameters());
            editor.Document.Close();
        }
    }
}
