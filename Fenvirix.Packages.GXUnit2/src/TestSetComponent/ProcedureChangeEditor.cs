/*
 * Shows a dialog for a procedure whose parameters changed. The upper grids hold the old parameters
 * and old test cases, and the lower grids hold the parameters read now through the component
 * factory, with one value column per parameter and two for each INOUT one. The user builds new
 * test cases by adding named rows, by deleting selected rows, or by right-dragging an old test
 * case onto the new grid, where values are copied by matching column header text. Confirm
 * validates the new values against per-parameter data, then writes the checked parameters and the
 * new test cases to the shared TestSetPart and sets its cancel flag to 2. Cancel, or any other
 * close, sets that flag to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Collections.ObjectModel;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Artech.Elderen.Common;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.UI.Framework.Helper;
using Fenvirix.Packages.GXUnit2.GXComponent;
using Artech.Architecture.Common.Services;
using Artech.Core.UI.ToolWindows;
using System.Text.RegularExpressions;

namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{
    /// <summary>
    /// Holds the caller's data in four fields that only the full constructor sets; the loading,
    /// validation and confirm steps read them.
    /// </summary>
    public class ProcedureChangeEditor : Form
    {
        /// <summary>
        /// Used in the title, to list the new parameters, and during validation to fetch each
        /// parameter's type data.
        /// </summary>
        String procedureName;
        /// <summary>
        /// Old parameter list and old test cases; they are only read to fill the upper grids.
        /// </summary>
        Collection<Parametro> paramsOld;
        Collection<TestCase> testCasesOld;
        /// <summary>
        /// Receives the result: the checked parameters, the new test cases and the cancel flag (1
        /// cancelled, 2 confirmed). It also supplies the numbers used to name added test cases.
        /// </summary>
        TestSetPart testSetPart;

        private System.ComponentModel.IContainer components = null;

        private GroupBox groupBox3;
        private DataGridView oldDataGridParms;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewTextBoxColumn ColumnType;
        private DataGridViewTextBoxColumn ColumnMode;
        private GroupBox groupBox1;
        private DataGridView oldDataGridValues;
        private DataGridViewTextBoxColumn ColumnTestCaseName;
        private GroupBox groupBox2;
        private DataGridView newDataGridParams;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private GroupBox groupBox4;
        private DataGridView newDataGridValues;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private Button buttonDelete;
        private Button buttonAdd;
        private Button buttonCancel;
        private Button buttonConfirm;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer-built layout with four group boxes (old parameters and old test cases on top,
        /// new parameters and new test cases below), Confirm and Cancel buttons, and the event
        /// wiring. MouseDown on the old test case grid starts a drag, DragEnter and DragDrop on the
        /// new test case grid receive it, Add and Delete edit the new grid, and FormClosing records
        /// cancellation. Both parameter grids are read-only, and both test case grids accept drops
        /// but not user-added rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.oldDataGridParms = new System.Windows.Forms.DataGridView();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.oldDataGridValues = new System.Windows.Forms.DataGridView();
            this.ColumnTestCaseName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.newDataGridParams = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.newDataGridValues = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonConfirm = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oldDataGridParms)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.oldDataGridValues)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.newDataGridParams)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.newDataGridValues)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.oldDataGridParms);
            this.groupBox3.Location = new System.Drawing.Point(3, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(399, 177);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Old Parameters";
            // 
            // oldDataGridParms
            // 
            this.oldDataGridParms.AllowUserToAddRows = false;
            this.oldDataGridParms.AllowUserToDeleteRows = false;
            this.oldDataGridParms.AllowUserToResizeColumns = false;
            this.oldDataGridParms.AllowUserToResizeRows = false;
            this.oldDataGridParms.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.oldDataGridParms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.oldDataGridParms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnType,
            this.ColumnMode});
            this.oldDataGridParms.Location = new System.Drawing.Point(9, 19);
            this.oldDataGridParms.MultiSelect = false;
            this.oldDataGridParms.Name = "oldDataGridParms";
            this.oldDataGridParms.ReadOnly = true;
            this.oldDataGridParms.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.oldDataGridParms.RowHeadersVisible = false;
            this.oldDataGridParms.RowTemplate.Height = 25;
            this.oldDataGridParms.Size = new System.Drawing.Size(381, 146);
            this.oldDataGridParms.TabIndex = 1;
            // 
            // ColumnName
            // 
            this.ColumnName.HeaderText = "Name";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnType
            // 
            this.ColumnType.HeaderText = "Type";
            this.ColumnType.Name = "ColumnType";
            this.ColumnType.ReadOnly = true;
            this.ColumnType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnMode
            // 
            this.ColumnMode.HeaderText = "Mode";
            this.ColumnMode.Name = "ColumnMode";
            this.ColumnMode.ReadOnly = true;
            this.ColumnMode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.oldDataGridValues);
            this.groupBox1.Location = new System.Drawing.Point(408, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(462, 177);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Old Test Cases";
            // 
            // oldDataGridValues
            // 
            this.oldDataGridValues.AllowDrop = true;
            this.oldDataGridValues.AllowUserToAddRows = false;
            this.oldDataGridValues.AllowUserToDeleteRows = false;
            this.oldDataGridValues.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.oldDataGridValues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.oldDataGridValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnTestCaseName});
            this.oldDataGridValues.Location = new System.Drawing.Point(6, 19);
            this.oldDataGridValues.MultiSelect = false;
            this.oldDataGridValues.Name = "oldDataGridValues";
            this.oldDataGridValues.RowTemplate.Height = 25;
            this.oldDataGridValues.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.oldDataGridValues.Size = new System.Drawing.Size(449, 146);
            this.oldDataGridValues.TabIndex = 2;
            this.oldDataGridValues.MouseDown += new System.Windows.Forms.MouseEventHandler(this.oldDataGridValues_MouseDown);
            // 
            // ColumnTestCaseName
            // 
            this.ColumnTestCaseName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.ColumnTestCaseName.HeaderText = "Name";
            this.ColumnTestCaseName.Name = "ColumnTestCaseName";
            this.ColumnTestCaseName.Width = 60;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.newDataGridParams);
            this.groupBox2.Location = new System.Drawing.Point(3, 218);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(399, 177);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "New Parameters";
            // 
            // newDataGridParams
            // 
            this.newDataGridParams.AllowUserToAddRows = false;
            this.newDataGridParams.AllowUserToDeleteRows = false;
            this.newDataGridParams.AllowUserToResizeColumns = false;
            this.newDataGridParams.AllowUserToResizeRows = false;
            this.newDataGridParams.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.newDataGridParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.newDataGridParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
            this.newDataGridParams.Location = new System.Drawing.Point(9, 21);
            this.newDataGridParams.Name = "newDataGridParams";
            this.newDataGridParams.ReadOnly = true;
            this.newDataGridParams.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.newDataGridParams.RowHeadersVisible = false;
            this.newDataGridParams.RowTemplate.Height = 25;
            this.newDataGridParams.Size = new System.Drawing.Size(381, 144);
            this.newDataGridParams.TabIndex = 1;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Type";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Mode";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.buttonDelete);
            this.groupBox4.Controls.Add(this.buttonAdd);
            this.groupBox4.Controls.Add(this.newDataGridValues);
            this.groupBox4.Location = new System.Drawing.Point(408, 218);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(462, 201);
            this.groupBox4.TabIndex = 15;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "New Test Cases";
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(380, 171);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 5;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(299, 171);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // newDataGridValues
            // 
            this.newDataGridValues.AllowDrop = true;
            this.newDataGridValues.AllowUserToAddRows = false;
            this.newDataGridValues.AllowUserToDeleteRows = false;
            this.newDataGridValues.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.newDataGridValues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.newDataGridValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn4});
            this.newDataGridValues.Location = new System.Drawing.Point(6, 19);
            this.newDataGridValues.Name = "newDataGridValues";
            this.newDataGridValues.RowTemplate.Height = 25;
            this.newDataGridValues.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.newDataGridValues.Size = new System.Drawing.Size(449, 146);
            this.newDataGridValues.TabIndex = 2;
            this.newDataGridValues.DragEnter += new System.Windows.Forms.DragEventHandler(this.newDataGridValues_DragEnter);
            this.newDataGridValues.DragDrop += new System.Windows.Forms.DragEventHandler(this.newDataGridValues_DragDrop);
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dataGridViewTextBoxColumn4.HeaderText = "Name";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 60;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(93, 454);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonConfirm
            // 
            this.buttonConfirm.Location = new System.Drawing.Point(12, 454);
            this.buttonConfirm.Name = "buttonConfirm";
            this.buttonConfirm.Size = new System.Drawing.Size(75, 23);
            this.buttonConfirm.TabIndex = 6;
            this.buttonConfirm.Text = "Confirm";
            this.buttonConfirm.UseVisualStyleBackColor = true;
            this.buttonConfirm.Click += new System.EventHandler(this.buttonConfirm_Click);
            // 
            // ProcedureChangeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(878, 481);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.buttonConfirm);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Name = "ProcedureChangeEditor";
            this.Text = "ProcedureChangeEditor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProcedureChangeEditor_FormClosing);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.oldDataGridParms)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.oldDataGridValues)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.newDataGridParams)).EndInit();
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.newDataGridValues)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Builds the controls only; the fields stay null and no grid is loaded.
        /// </summary>
        public ProcedureChangeEditor()
        {
            InitializeComponent();
        }
        public ProcedureChangeEditor(String procedureName, TestSetPart testSetPart, Collection<Parametro> paramsOld, Collection<TestCase> testCasesOld)
        {
            this.Icon = global::Fenvirix.Packages.GXUnit2.Properties.Resources.logo;
            this.procedureName = procedureName;
            this.paramsOld = paramsOld;
            this.testCasesOld = testCasesOld;
            this.testSetPart = testSetPart;
            InitializeComponent();
            // Set after InitializeComponent, which assigns the form's Text and would otherwise
            // overwrite this title.
            this.Text = "Procedure which changed parameters :: "+procedureName;
            Factory factory = Factory.getInstance();
            IGXComponent gxcomponent = factory.getIGXComponent();
            // The procedure's current parameter list, which drives the new parameter grid and the
            // new value columns.
            Collection<DTParameter> paramsNew = gxcomponent.retrieveProcedureParameters(this.procedureName);

            loadGrids(this.paramsOld, paramsNew, this.testCasesOld);


            // With no new parameters there are no value columns to fill, so adding, deleting and
            // dropping onto the new grid are all turned off.
            if (newDataGridParams.Rows.Count == 0)
            {
                buttonAdd.Enabled = false;
                buttonDelete.Enabled = false;
                newDataGridValues.Enabled = false;
            }
        }

        /// <summary>
        /// Fills the four grids: one row per parameter in each parameter grid, value columns in the
        /// test case grids that mirror those parameters, then the old test cases as rows. Only the
        /// old test case grid's columns are rebuilt; the new one keeps its designer name column and
        /// gets the new value columns appended.
        /// </summary>
        private void loadGrids(Collection<Parametro> paramsOld, Collection<DTParameter> paramsNew, Collection<TestCase> testCasesOld)
        {
            int i = 0, j;
            this.oldDataGridValues.Rows.Clear();
            // Clearing the columns also drops the name column, so it is re-added first to stay at
            // index 0, and each value column is appended after it in parameter order.
            this.oldDataGridValues.Columns.Clear();
            this.oldDataGridValues.Columns.AddRange(this.ColumnTestCaseName);
            this.ColumnTestCaseName.HeaderText = "Name";
            this.ColumnTestCaseName.Name = "ColumnTestCaseName";
            this.ColumnTestCaseName.ReadOnly = false;
            this.oldDataGridParms.Rows.Clear();
            foreach (Parametro p in paramsOld)
            {
                this.oldDataGridParms.Rows.Add();
                this.oldDataGridParms.Rows[i].Cells[0].Value = p.getName();
                this.oldDataGridParms.Rows[i].Cells[1].Value = p.getType();
                this.oldDataGridParms.Rows[i].Cells[2].Value = p.getMode();
                // An INOUT parameter gets two value columns with " IN" and " OUT" suffixes;
                // validation later recovers the name by splitting the header at the first space.
                if (p.getMode().Equals("INOUT"))
                {
                    DataGridViewTextBoxColumn newCol = null;
                    newCol = new DataGridViewTextBoxColumn();
                    this.oldDataGridValues.Columns.AddRange(newCol);
                    newCol.HeaderText = p.getName() + " IN";
                    newCol.Name = p.getName() + " IN";
                    newCol.ReadOnly = false; 

                    newCol = new DataGridViewTextBoxColumn();
                    this.oldDataGridValues.Columns.AddRange(newCol);
                    newCol.HeaderText = p.getName() + " OUT";
                    newCol.Name = p.getName() + " OUT";
                    newCol.ReadOnly = false; 
                }
                else
                {
                    DataGridViewTextBoxColumn newCol = new DataGridViewTextBoxColumn();
                    this.oldDataGridValues.Columns.AddRange(newCol);
                    newCol.HeaderText = p.getName();
                    newCol.Name = p.getName();
                    newCol.ReadOnly = false; 
                }
                i++;
            }
            this.oldDataGridParms.ClearSelection();
            // Each old test case fills cell 0 with its name and cells 1..n positionally from its
            // parameter values, so its list must line up with the columns built above. For
            // example, parameters A(IN) and B(INOUT) give columns Name, A, B IN, B OUT and need
            // three values.
            for (int x = 0; x < testCasesOld.Count; x++)
            {
                this.oldDataGridValues.Rows.Add();
                this.oldDataGridValues.Rows[this.oldDataGridValues.Rows.Count - 1].Cells[0].Value = testCasesOld[x].name;
                for (int y = 1; y <= testCasesOld[x].parameters.Count; y++)
                {
                    this.oldDataGridValues.Rows[this.oldDataGridValues.Rows.Count - 1].Cells[y].Value = testCasesOld[x].parameters[y-1].getValue();
                }
            }

            j = 0;
            newDataGridParams.Rows.Clear();
            // Same layout for the new grids, with the mode taken from getAccessor; these header
            // texts are what the drag-and-drop copy and the validator match on.
            foreach (DTParameter p in paramsNew)
            {
                newDataGridParams.Rows.Add();
                newDataGridParams.Rows[j].Cells[0].Value = p.getName();
                newDataGridParams.Rows[j].Cells[1].Value = p.getType();
                newDataGridParams.Rows[j].Cells[2].Value = p.getAccessor();
                if (p.getAccessor().Equals("INOUT"))
                {
                    DataGridViewTextBoxColumn newCol = null;
                    newCol = new DataGridViewTextBoxColumn();
                    this.newDataGridValues.Columns.AddRange(newCol);
                    newCol.HeaderText = p.getName() + " IN";
                    newCol.Name = p.getName() + " IN";
                    newCol.ReadOnly = false;
                    newCol = new DataGridViewTextBoxColumn();
                    this.newDataGridValues.Columns.AddRange(newCol);
                    newCol.HeaderText = p.getName() + " OUT";
                    newCol.Name = p.getName() + " OUT";
                    newCol.ReadOnly = false; 
                }
                else
                {
                    DataGridViewTextBoxColumn newCol = new DataGridViewTextBoxColumn();
                    this.newDataGridValues.Columns.AddRange(newCol);
                    newCol.HeaderText = p.getName();
                    newCol.Name = p.getName();
                    newCol.ReadOnly = false; 
                }
                j++;
            }
            // Add and Delete stay enabled only when at least one new parameter exists.
            if (paramsNew.Count == 0)
            {
                buttonAdd.Enabled = false;
                buttonDelete.Enabled = false;
            }
            newDataGridParams.ClearSelection();
            oldDataGridParms.ClearSelection();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // A further row is added only once the last row has a name; otherwise an error goes to
            // the output window, which is then made visible.
            if (newDataGridValues.Rows.Count != 0)
            {
                string testCaseName = (string)newDataGridValues.Rows[newDataGridValues.Rows.Count - 1].Cells[0].Value;
                if (!string.IsNullOrEmpty(testCaseName))
                {
                    // Names are "Caso" plus the number returned by the test set part, e.g. a
                    // return of 4 gives "Caso4".
                    string newTestCaseName = "Caso" + Convert.ToString(testSetPart.incLastNumberCase());
                    newDataGridValues.Rows.Add();
                    newDataGridValues.Rows[newDataGridValues.Rows.Count - 1].Cells[0].Value = newTestCaseName;
                }
                else
                {
                    CommonServices.Output.AddErrorLine("You must insert the Test Case name");
                    ToolWindows.Output.MakeVisible();
                }
            }
            else {
                // The grid is empty, so the first row needs no name check.
                string newTestCaseName = "Caso" + Convert.ToString(testSetPart.incLastNumberCase());
                newDataGridValues.Rows.Add();
                newDataGridValues.Rows[newDataGridValues.Rows.Count - 1].Cells[0].Value = newTestCaseName;  
            }
        }

        /// <summary>
        /// Removes the selected rows of the new test case grid only; the old grids are not touched
        /// here.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in newDataGridValues.SelectedRows)
            {
                newDataGridValues.Rows.RemoveAt(row.Index);
            }

        }

        /// <summary>
        /// Starts a copy drag of an old test case row, but only on the right mouse button and only
        /// when there are new parameters to receive it.
        /// </summary>
        private void oldDataGridValues_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.newDataGridParams.RowCount != 0)
            {
                if (e.Button == MouseButtons.Right)
                {
                    DataGridView.HitTestInfo hti = this.oldDataGridValues.HitTest(e.X, e.Y);
                    // RowIndex is -1 on the header row or an empty area, so only data rows start a
                    // drag.
                    if (hti.RowIndex >= 0)
                    {
                        // The row's whole cell collection is the drag payload, which the drop
                        // handler reads back by type.
                        DataGridViewCellCollection dragData = this.oldDataGridValues.Rows[hti.RowIndex].Cells;
                        if (dragData != null)
                            this.oldDataGridValues.DoDragDrop(dragData, DragDropEffects.Copy);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one row to the new test case grid and fills it from the dropped old row.
        /// </summary>
        private void newDataGridValues_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DataGridViewCellCollection)))
            {
                this.newDataGridValues.Rows.Add();
                DataGridViewCellCollection dragData = (DataGridViewCellCollection)e.Data.GetData(typeof(DataGridViewCellCollection));
                // Each new column takes the value of the first old column with the same header
                // text. For example, old Name, A, B IN, B OUT dropped on new Name, B IN, B OUT, C
                // copies Name, B IN and B OUT and leaves C empty. Old headers are read from
                // oldDataGridValues at the same index j as the dragged cells.
                for (int i = 0; i < newDataGridValues.Columns.Count; i++)
                {
                    for (int j = 0; j < dragData.Count; j++)
                    {
                        if (newDataGridValues.Columns[i].HeaderText == oldDataGridValues.Columns[j].HeaderText)
                        {
                            this.newDataGridValues.Rows[newDataGridValues.Rows.Count - 1].Cells[i].Value = dragData[j].Value;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts any drag as a copy; the drop handler ignores payloads that are not a cell
        /// collection.
        /// </summary>
        private void newDataGridValues_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Records cancellation (1) on the test set part before closing.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            testSetPart.setCancelButtonPressed(1);
            Close();
        }

        /// <summary>
        /// Runs on every close, including Cancel, Confirm and the window's close box: any state but
        /// a confirmed 2 becomes 1.
        /// </summary>
        private void ProcedureChangeEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (testSetPart.getCancelButtonPressed() != 2)
            {
                testSetPart.setCancelButtonPressed(1);
            }
        }

        /// <summary>
        /// Nothing is written to the test set part unless all new values validate; on failure the
        /// dialog stays open.
        /// </summary>
        private void buttonConfirm_Click(object sender, EventArgs e)
        {
            if (isNewDataValid())
            {
                Collection<CheckedParameter> parametrosAVerificar = new Collection<CheckedParameter>();
                foreach (DataGridViewRow r in newDataGridParams.Rows)
                {
                    // Every new parameter is marked as checked.
                    parametrosAVerificar.Add(new CheckedParameter(r.Cells[0].Value.ToString(), true));
                }
                testSetPart.setCheckedParametersToTest(parametrosAVerificar);
                testSetPart.setTestCases(getNewTestCases());
                // Set to 2 before Close so the closing handler keeps it instead of resetting it to
                // 1.
                testSetPart.setCancelButtonPressed(2);
                Close();
            }
        }

        /// <summary>
        /// Checks every cell of the new test case grid against the new parameters' database types.
        /// It shows a message box and returns false on the first name problem or after collecting
        /// all value errors.
        /// </summary>
        private bool isNewDataValid()
        {
            string message = "";
            Collection<string> names = new Collection<string>();
            for (int i = 0; i < newDataGridValues.Rows.Count; i++)
            {
                for (int j = 0; j < newDataGridValues.Columns.Count; j++)
                {
                    // Column 0 holds the test case name: a missing or repeated name stops
                    // validation at once with its own message box, unlike value errors, which are
                    // collected.
                    if (j == 0) //Test Case Name
                    {
                        if (newDataGridValues.Rows[i].Cells[j].Value != null)
                        {
                            // Names are compared by exact string equality, so "Caso1" and "caso1"
                            // count as different.
                            if (!names.Contains(newDataGridValues.Rows[i].Cells[j].Value.ToString()))
                            {
                                names.Add(newDataGridValues.Rows[i].Cells[j].Value.ToString());
                            }
                            else {
                                 string Error = newDataGridValues.Rows[i].Cells[j].Value.ToString();
                                System.Windows.Forms.MessageBox.Show("You can't repeat the Test Case name: " + Error,
                                                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return false;
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("You must insert the Test Case name in New Test Cases grid, at row: "+Convert.ToString(i+1),
                            "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false; 
                        }
                    }
                    else
                    {
                        // Cells whose Value is null are not checked, and an empty string passes
                        // every check below except BOOLEAN; types not handled below are not
                        // checked.
                        if (newDataGridValues.Rows[i].Cells[j].Value != null)
                        {
                            string value = newDataGridValues.Rows[i].Cells[j].Value.ToString();
                            Boolean isValid = true;
                            // Splitting at the first space, '=' or ',' turns headers such as "B
                            // IN" or "B OUT" back into the parameter name "B".
                            string param = newDataGridValues.Columns[j].HeaderText.Split(new char[] { ' ', '=', ',' })[0];
                            int k = 0;
                            // Finds the new parameter row with that name; its type text in column
                            // 1 is used only in error messages.
                            while (newDataGridParams[0, k].Value.ToString() != param)
                            {
                                k++;
                            }
                            string type = newDataGridParams[1, k].Value.ToString();

                            // Type, length, decimals and sign come from a per-cell lookup through
                            // the component factory, not from the grid.
                            DTParameterData paramData = 
                                Factory.getInstance().
                                getIGXComponent().
                                retrieveProcedureParameterData(procedureName, param);
                            if (paramData.getType() == eDBType.NUMERIC)
                            {
                                int decimals = int.Parse(paramData.getDecimals());
                                int length;
                                if (!paramData.getSigned())
                                {
                                    // Length counts the whole number, so with decimals the integer
                                    // digits are length minus decimals minus one for the point:
                                    // length 10 with 2 decimals allows up to 7 integer digits.
                                    if (decimals == 0)
                                        length = int.Parse(paramData.getLength());
                                    else
                                        length = int.Parse(paramData.getLength()) - int.Parse(paramData.getDecimals()) - 1;
                                    if (decimals == 0)
                                    {
                                        string validation = "^([0-9]{1," + length.ToString() + "})$";
                                        Regex rgex = new Regex(validation);
                                        MatchCollection match = rgex.Matches(value);
                                        if (match.Count == 0)
                                        {
                                            if (value != "")
                                                message +=
                                                "The parameter type must be: " + type +
                                                " at case " + newDataGridValues[0, i].Value.ToString() +
                                                " parameter " + newDataGridValues.Columns[j].HeaderText + "\n";
                                        }
                                    }
                                    else
                                    {
                                        // Accepts either an integer part alone, or an integer
                                        // part, one '.', and 1..decimals fractional digits. With 7
                                        // integer digits and 2 decimals, "1234567.89" and "12"
                                        // pass, while "12.345" and "1,5" fail.
                                        string validation = "^([0-9]{1," + length.ToString() + "}\\.{1}[0-9]{1," + decimals.ToString() + "})$";
                                        Regex rgex = new Regex(validation);
                                        MatchCollection match = rgex.Matches(value);
                                        string validation2 = "^([0-9]{1," + length.ToString() + "})$";
                                        Regex rgex2 = new Regex(validation2);
                                        MatchCollection match2 = rgex2.Matches(value);
                                        if (match.Count == 0 && match2.Count == 0)
                                        {
                                            if (value != "")
                                                message +=
                                                "The parameter type must be: " + type +
                                                " at case " + newDataGridValues[0, i].Value.ToString() +
                                                " parameter " + newDataGridValues.Columns[j].HeaderText + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    // Signed values use the same digit counts; the optional
                                    // leading '+' or '-' is not counted among the digits.
                                    if (decimals == 0)
                                    {
                                        length = int.Parse(paramData.getLength());
                                    }
                                    else
                                    {
                                        length = int.Parse(paramData.getLength()) - int.Parse(paramData.getDecimals()) - 1;
                                    }
                                    if (decimals == 0)
                                    {
                                        // Signed numbers may start with one '+' or '-'.
                                        string validation = "^([\\+\\-]{0,1}[0-9]{1," + length.ToString() + "})$";
                                        Regex rgex = new Regex(validation);
                                        MatchCollection match = rgex.Matches(value);
                                        if (match.Count == 0)
                                        {
                                            if (value != "")
                                                message +=
                                                    "The parameter type must be: " + type +
                                                    " at case " + newDataGridValues[0, i].Value.ToString() +
                                                    " parameter " + newDataGridValues.Columns[j].HeaderText + "\n";
                                        }
                                    }
                                    else
                                    {
                                        string validation = "^([\\+\\-]{0,1}[0-9]{1," + length.ToString() + "}\\.{1}[0-9]{1," + decimals.ToString() + "})$";
                                        Regex rgex = new Regex(validation);
                                        MatchCollection match = rgex.Matches(value);
                                        string validation2 = "^([\\+\\-]{0,1}[0-9]{1," + length.ToString() + "})$";
                                        Regex rgex2 = new Regex(validation2);
                                        MatchCollection match2 = rgex2.Matches(value);
                                        if (match.Count == 0 && match2.Count == 0)
                                        {
                                            if (value != "")
                                                message +=
                                                "The parameter type must be: " + type +
                                                " at case " + newDataGridValues[0, i].Value.ToString() +
                                                " parameter " + newDataGridValues.Columns[j].HeaderText + "\n";
                                        }
                                    }
                                }
                            }
                            else if (paramData.getType() == eDBType.DATE)
                            {
                                // DATE values must be exactly eight digits, read as DDMMYYYY.
                                string validation = "^([0-9]{8})$";
                                Regex rgex = new Regex(validation);
                                MatchCollection match = rgex.Matches(value);
                                if (match.Count == 0)
                                {
                                    if (value != "")
                                        message +=
                                            "The parameter type must be: DATE(DDMMYYYY) at case " + newDataGridValues[0, i].Value.ToString() +
                                            " parameter " + newDataGridValues.Columns[j].HeaderText + "\n";
                                }
                                else
                                {
                                    string d2, m2, y4;
                                    // Digits are split by position, e.g. "15032021" gives day 15,
                                    // month 3, year 2021.
                                    d2 = value[0].ToString() + value[1].ToString();
                                    m2 = value[2].ToString() + value[3].ToString();
                                    y4 = value[4].ToString() + value[5].ToString() + value[6].ToString() + value[7].ToString();
                                    int d, m, y;
                                    d = int.Parse(d2.ToString());
                                    m = int.Parse(m2.ToString());
                                    y = int.Parse(y4.ToString());
                                    DateTime date;
                                    // DateTime throws for impossible dates such as "31022021" (31
                                    // February) or year 0000, and that is turned into a validation
                                    // message.
                                    try
                                    {
                                        date = new DateTime(y, m, d);
                                    }
                                    catch (Exception e)
                                    {
                                        e.GetType();
                                        isValid = false;
                                    }
                                    if (!isValid)
                                    {
                                        if (value != "")
                                            message +=
                                             "The parameter type must be: DATE(DDMMYYYY) at case " + newDataGridValues[0, i].Value.ToString() +
                                             " parameter " + newDataGridValues.Columns[j].HeaderText + "\n";
                                    }
                                }
                            }
                            else if (paramData.getType() == eDBType.VARCHAR || paramData.getType() == eDBType.CHARACTER || paramData.getType() == eDBType.LONGVARCHAR)
                            {
                                // Only an upper bound is checked: text longer than the declared
                                // length is reported, and shorter text, including empty, passes.
                                if (int.Parse(paramData.getLength()) < value.Length)
                                {
                                    message +=
                                        "The parameter type must be: " + type +
                                        " at case " + newDataGridValues[0, i].Value.ToString() +
                                        " parameter " + newDataGridValues.Columns[j].HeaderText + "\n";
                                }
                            }
                            else if (paramData.getType() == eDBType.BOOLEAN)
                            {
                                // Requires an exact lower-case match, so "True" or an empty string
                                // is reported.
                                if (value != "true" && value != "false")
                                {
                                    message +=
                                        "The parameter type must be: " + type +
                                        " at case " + newDataGridValues[0, i].Value.ToString() +
                                        " parameter " + newDataGridValues.Columns[j].HeaderText + "\n";
                                }
                            }
                        }
                    }
                    
                }
            }
            // Value errors from all cells are shown together in one message box.
            if (message == "")
            {
                return true;
            }
            else {
                System.Windows.Forms.MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        /// <summary>
        /// Turns each row of the new test case grid into a TestCase whose parameters follow the new
        /// parameter grid's order.
        /// </summary>
        private Collection<TestCase> getNewTestCases()
        {
            Collection<TestCase> testCases = new Collection<TestCase>();
            for (int i = 0; i < this.newDataGridValues.Rows.Count; i++)
            {
                TestCase tc = new TestCase((string)newDataGridValues.Rows[i].Cells[0].Value, null);
                Parametro p;
                // x walks the value columns from 1 in step with the parameter rows. An INOUT
                // parameter consumes two columns and yields two Parametro entries, IN value first:
                // for A(IN), B(INOUT), C(OUT) the columns read are 1, 2, 3 and 4.
                int x = 1;
                for (int j = 0; j < this.newDataGridParams.RowCount; j++)
                {
                    string name = (string)newDataGridParams.Rows[j].Cells[0].Value;
                    string type = (string)newDataGridParams.Rows[j].Cells[1].Value;
                    string mode = (string)newDataGridParams.Rows[j].Cells[2].Value;
                    // Cells are cast to string, so a cell never given a value yields a null value
                    // in the Parametro.
                    string value = (string)newDataGridValues.Rows[i].Cells[x].Value;
                    p = new Parametro(name, type, mode, value);
                    tc.parameters.Add(p);
                    if ("INOUT".Equals((string)newDataGridParams.Rows[j].Cells[2].Value))
                    {
                        x++;
                        value = (string)newDataGridValues.Rows[i].Cells[x].Value;
                        p = new Parametro(name, type, mode, value);
                        tc.parameters.Add(p);
                    }
                    x++;
                }
                testCases.Add(tc);
            }
            return testCases;
            
            
        }
    }
}
