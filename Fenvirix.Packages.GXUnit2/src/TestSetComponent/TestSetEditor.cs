/*
 * Provides the editor control for a test set part. The user picks a procedure, and the control
 * lists that procedure's parameters. It builds one test-case column per parameter, or two for an
 * INOUT one. It also keeps a list of user procedure tests, picked from the candidates that the
 * component returns. OnLoad either fills the procedure combo for a new part or calls loadControls,
 * which restores the saved cases, UPTs and checked parameters through loadGrids. The
 * CellValidating handlers check edits against parameter metadata and report them through
 * DocumentChanged. The public getters turn the grids back into test cases, UPTs, checked
 * parameters and the run flag; every lookup goes through Factory.getInstance().getIGXComponent().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Editors;
using Artech.Udm.Framework;
using Artech.Elderen.Common.Objects;
using Artech.Elderen.Common.Parts;
using Artech.Elderen.Common;
using Fenvirix.Packages.GXUnit2.GXComponent;
using Artech.Core.UI.ToolWindows;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Controls;
using Fenvirix.Packages.GXUnit2.DataTypes;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Artech.Elderen.Common.Types;

namespace Fenvirix.Packages.GXUnit2.TestSetComponent {
        /// <summary>
        /// Editor for a TestSetPart, reached through BaseEditor's Part property. Apart from that
        /// part, all working data lives in the grids and controls below, so the grids are the copy
        /// that the getters read back.
        /// </summary>
        public class TestSetEditor : BaseEditor {
            private System.ComponentModel.IContainer components = null;
            private ComboBox comboProcedures;
            /// <summary>
            /// One row per procedure parameter, holding name, type, accessor and a Test checkbox in
            /// column 3. Other methods address these cells by index, so the column order set in
            /// InitializeComponent must be kept.
            /// </summary>
            private DataGridView dataGridParms;
            /// <summary>
            /// Test cases. Column 0 holds the case name. loadGrids rebuilds the other columns from
            /// the parameters: one per parameter, or two (IN and OUT) for an INOUT one.
            /// </summary>
            private DataGridView dataGridValues;
            private Button buttonAddRowGridValues;
            private Button buttonDeleteRowsGridValues;
            private Label label1;
            /// <summary>
            /// Reused as column 0 of dataGridValues each time loadGrids clears and rebuilds that
            /// grid's columns.
            /// </summary>
            private DataGridViewTextBoxColumn ColumnTestCaseName;
            /// <summary>
            /// User procedure tests. Column 0 is a combo of procedure names and column 1 a free
            /// description.
            /// </summary>
            private DataGridView dataGridUPT;
            private GroupBox groupBox1;
            private GroupBox groupBox2;
            private GroupBox groupBox3;
            private Button buttonDeleteRowGridUPT;
            private Button buttonAddRowGridUPT;
            /// <summary>
            /// Starts checked. The handlers uncheck and disable it when the procedure has an IN or
            /// INOUT parameter but no test case exists.
            /// </summary>
            private CheckBox uptCheckBox;
            private DataGridViewTextBoxColumn ColumnName;
            private DataGridViewTextBoxColumn ColumnType;
            private DataGridViewTextBoxColumn ColumnMode;
            private DataGridViewCheckBoxColumn ColumnCheckParameter;
            private DataGridViewComboBoxColumn ColumnUPTName;
            private DataGridViewTextBoxColumn ColumnUPTDsc;
            

            /// <summary>
            /// Disposes the designer container's components only when disposing is true, then lets
            /// the base class release the rest.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Builds the layout and wires the combo, button and checkbox events here. The grid
            /// validation, dirty-state and value-changed handlers are left to attachToEvents, so
            /// they are not subscribed while OnLoad fills the grids.
            /// </summary>
            private void InitializeComponent()
            {
              this.comboProcedures = new System.Windows.Forms.ComboBox();
              this.dataGridParms = new System.Windows.Forms.DataGridView();
              this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
              this.ColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
              this.ColumnMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
              this.ColumnCheckParameter = new System.Windows.Forms.DataGridViewCheckBoxColumn();
              this.dataGridValues = new System.Windows.Forms.DataGridView();
              this.ColumnTestCaseName = new System.Windows.Forms.DataGridViewTextBoxColumn();
              this.buttonAddRowGridValues = new System.Windows.Forms.Button();
              this.buttonDeleteRowsGridValues = new System.Windows.Forms.Button();
              this.label1 = new System.Windows.Forms.Label();
              this.dataGridUPT = new System.Windows.Forms.DataGridView();
              this.ColumnUPTName = new System.Windows.Forms.DataGridViewComboBoxColumn();
              this.ColumnUPTDsc = new System.Windows.Forms.DataGridViewTextBoxColumn();
              this.groupBox1 = new System.Windows.Forms.GroupBox();
              this.groupBox2 = new System.Windows.Forms.GroupBox();
              this.uptCheckBox = new System.Windows.Forms.CheckBox();
              this.buttonDeleteRowGridUPT = new System.Windows.Forms.Button();
              this.buttonAddRowGridUPT = new System.Windows.Forms.Button();
              this.groupBox3 = new System.Windows.Forms.GroupBox();
              ((System.ComponentModel.ISupportInitialize)(this.dataGridParms)).BeginInit();
              ((System.ComponentModel.ISupportInitialize)(this.dataGridValues)).BeginInit();
              ((System.ComponentModel.ISupportInitialize)(this.dataGridUPT)).BeginInit();
              this.groupBox1.SuspendLayout();
              this.groupBox2.SuspendLayout();
              this.groupBox3.SuspendLayout();
              this.SuspendLayout();
              // 
              // comboProcedures
              // 
              this.comboProcedures.FormattingEnabled = true;
              this.comboProcedures.Location = new System.Drawing.Point(91, 7);
              this.comboProcedures.Name = "comboProcedures";
              this.comboProcedures.Size = new System.Drawing.Size(205, 21);
              this.comboProcedures.TabIndex = 0;
              this.comboProcedures.SelectedIndexChanged += new System.EventHandler(this.comboProcedures_SelectedIndexChanged);
              // 
              // dataGridParms
              // 
              this.dataGridParms.AllowUserToAddRows = false;
              this.dataGridParms.AllowUserToDeleteRows = false;
              this.dataGridParms.AllowUserToResizeColumns = false;
              this.dataGridParms.AllowUserToResizeRows = false;
              this.dataGridParms.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
              this.dataGridParms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
              this.dataGridParms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnType,
            this.ColumnMode,
            this.ColumnCheckParameter});
              this.dataGridParms.Location = new System.Drawing.Point(16, 21);
              this.dataGridParms.Name = "dataGridParms";
              this.dataGridParms.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
              this.dataGridParms.RowHeadersVisible = false;
              this.dataGridParms.RowTemplate.Height = 25;
              this.dataGridParms.Size = new System.Drawing.Size(449, 108);
              this.dataGridParms.TabIndex = 1;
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
              // ColumnCheckParameter
              // 
              this.ColumnCheckParameter.HeaderText = "Test";
              this.ColumnCheckParameter.Name = "ColumnCheckParameter";
              // 
              // dataGridValues
              // 
              this.dataGridValues.AllowUserToAddRows = false;
              this.dataGridValues.AllowUserToDeleteRows = false;
              this.dataGridValues.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
              this.dataGridValues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
              this.dataGridValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnTestCaseName});
              this.dataGridValues.Location = new System.Drawing.Point(16, 19);
              this.dataGridValues.Name = "dataGridValues";
              this.dataGridValues.RowTemplate.Height = 25;
              this.dataGridValues.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
              this.dataGridValues.Size = new System.Drawing.Size(449, 146);
              this.dataGridValues.TabIndex = 2;
              // 
              // ColumnTestCaseName
              // 
              this.ColumnTestCaseName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
              this.ColumnTestCaseName.HeaderText = "Name";
              this.ColumnTestCaseName.Name = "ColumnTestCaseName";
              this.ColumnTestCaseName.Width = 60;
              // 
              // buttonAddRowGridValues
              // 
              this.buttonAddRowGridValues.Location = new System.Drawing.Point(471, 25);
              this.buttonAddRowGridValues.Name = "buttonAddRowGridValues";
              this.buttonAddRowGridValues.Size = new System.Drawing.Size(76, 20);
              this.buttonAddRowGridValues.TabIndex = 3;
              this.buttonAddRowGridValues.Text = "Add";
              this.buttonAddRowGridValues.UseVisualStyleBackColor = true;
              this.buttonAddRowGridValues.Click += new System.EventHandler(this.buttonAddRowGridValues_Click);
              // 
              // buttonDeleteRowsGridValues
              // 
              this.buttonDeleteRowsGridValues.Location = new System.Drawing.Point(471, 52);
              this.buttonDeleteRowsGridValues.Name = "buttonDeleteRowsGridValues";
              this.buttonDeleteRowsGridValues.Size = new System.Drawing.Size(76, 20);
              this.buttonDeleteRowsGridValues.TabIndex = 3;
              this.buttonDeleteRowsGridValues.Text = "Delete";
              this.buttonDeleteRowsGridValues.UseVisualStyleBackColor = true;
              this.buttonDeleteRowsGridValues.Click += new System.EventHandler(this.buttonDeleteRowGridValues_Click);
              // 
              // label1
              // 
              this.label1.AutoSize = true;
              this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
              this.label1.Location = new System.Drawing.Point(20, 10);
              this.label1.Name = "label1";
              this.label1.Size = new System.Drawing.Size(65, 13);
              this.label1.TabIndex = 4;
              this.label1.Text = "Procedure";
              // 
              // dataGridUPT
              // 
              this.dataGridUPT.AllowUserToAddRows = false;
              this.dataGridUPT.AllowUserToDeleteRows = false;
              this.dataGridUPT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
              this.dataGridUPT.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnUPTName,
            this.ColumnUPTDsc});
              this.dataGridUPT.Location = new System.Drawing.Point(16, 20);
              this.dataGridUPT.Name = "dataGridUPT";
              this.dataGridUPT.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
              this.dataGridUPT.Size = new System.Drawing.Size(449, 113);
              this.dataGridUPT.TabIndex = 9;
              // 
              // ColumnUPTName
              // 
              this.ColumnUPTName.HeaderText = "Name";
              this.ColumnUPTName.Name = "ColumnUPTName";
              this.ColumnUPTName.Width = 120;
              // 
              // ColumnUPTDsc
              // 
              this.ColumnUPTDsc.HeaderText = "Description";
              this.ColumnUPTDsc.Name = "ColumnUPTDsc";
              this.ColumnUPTDsc.Width = 280;
              // 
              // groupBox1
              // 
              this.groupBox1.Controls.Add(this.dataGridValues);
              this.groupBox1.Controls.Add(this.buttonAddRowGridValues);
              this.groupBox1.Controls.Add(this.buttonDeleteRowsGridValues);
              this.groupBox1.Location = new System.Drawing.Point(16, 175);
              this.groupBox1.Name = "groupBox1";
              this.groupBox1.Size = new System.Drawing.Size(561, 177);
              this.groupBox1.TabIndex = 10;
              this.groupBox1.TabStop = false;
              this.groupBox1.Text = "Test Cases";
              // 
              // groupBox2
              // 
              this.groupBox2.Controls.Add(this.uptCheckBox);
              this.groupBox2.Controls.Add(this.buttonDeleteRowGridUPT);
              this.groupBox2.Controls.Add(this.buttonAddRowGridUPT);
              this.groupBox2.Controls.Add(this.dataGridUPT);
              this.groupBox2.Location = new System.Drawing.Point(16, 358);
              this.groupBox2.Name = "groupBox2";
              this.groupBox2.Size = new System.Drawing.Size(561, 139);
              this.groupBox2.TabIndex = 11;
              this.groupBox2.TabStop = false;
              this.groupBox2.Text = "User Procedure Test";
              // 
              // uptCheckBox
              // 
              this.uptCheckBox.AutoSize = true;
              this.uptCheckBox.Checked = true;
              this.uptCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
              this.uptCheckBox.Location = new System.Drawing.Point(473, 116);
              this.uptCheckBox.Name = "uptCheckBox";
              this.uptCheckBox.Size = new System.Drawing.Size(76, 17);
              this.uptCheckBox.TabIndex = 12;
              this.uptCheckBox.Text = "Run UPTs";
              this.uptCheckBox.UseVisualStyleBackColor = true;
              this.uptCheckBox.Click += new System.EventHandler(this.uptCheckBox_Click);
              // 
              // buttonDeleteRowGridUPT
              // 
              this.buttonDeleteRowGridUPT.Location = new System.Drawing.Point(473, 54);
              this.buttonDeleteRowGridUPT.Name = "buttonDeleteRowGridUPT";
              this.buttonDeleteRowGridUPT.Size = new System.Drawing.Size(76, 20);
              this.buttonDeleteRowGridUPT.TabIndex = 11;
              this.buttonDeleteRowGridUPT.Text = "Delete";
              this.buttonDeleteRowGridUPT.UseVisualStyleBackColor = true;
              this.buttonDeleteRowGridUPT.Click += new System.EventHandler(this.buttonDeleteRowGridUPT_Click);
              // 
              // buttonAddRowGridUPT
              // 
              this.buttonAddRowGridUPT.Location = new System.Drawing.Point(473, 27);
              this.buttonAddRowGridUPT.Name = "buttonAddRowGridUPT";
              this.buttonAddRowGridUPT.Size = new System.Drawing.Size(76, 20);
              this.buttonAddRowGridUPT.TabIndex = 10;
              this.buttonAddRowGridUPT.Text = "Add";
              this.buttonAddRowGridUPT.UseVisualStyleBackColor = true;
              this.buttonAddRowGridUPT.Click += new System.EventHandler(this.buttonAddRowGridUPT_Click);
              // 
              // groupBox3
              // 
              this.groupBox3.Controls.Add(this.dataGridParms);
              this.groupBox3.Location = new System.Drawing.Point(16, 34);
              this.groupBox3.Name = "groupBox3";
              this.groupBox3.Size = new System.Drawing.Size(479, 135);
              this.groupBox3.TabIndex = 12;
              this.groupBox3.TabStop = false;
              this.groupBox3.Text = "Parameters";
              // 
              // TestSetEditor
              // 
              this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
              this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
              this.AutoScroll = true;
              this.Controls.Add(this.groupBox3);
              this.Controls.Add(this.groupBox2);
              this.Controls.Add(this.groupBox1);
              this.Controls.Add(this.label1);
              this.Controls.Add(this.comboProcedures);
              this.Name = "TestSetEditor";
              this.Size = new System.Drawing.Size(616, 509);
              ((System.ComponentModel.ISupportInitialize)(this.dataGridParms)).EndInit();
              ((System.ComponentModel.ISupportInitialize)(this.dataGridValues)).EndInit();
              ((System.ComponentModel.ISupportInitialize)(this.dataGridUPT)).EndInit();
              this.groupBox1.ResumeLayout(false);
              this.groupBox2.ResumeLayout(false);
              this.groupBox2.PerformLayout();
              this.groupBox3.ResumeLayout(false);
              this.ResumeLayout(false);
              this.PerformLayout();

            }

            /// <summary>
            /// Only builds the controls; no part data is read until OnLoad.
            /// </summary>
            public TestSetEditor():base() {
            InitializeComponent();               
        }

            protected override void OnLoad(EventArgs e)
            {
                this.Initialize();
                if (this.TestSetPart != null)
                {
                    this.TestSetPart.AttachEditor(this);
                }
                IGXComponent component = Factory.getInstance().getIGXComponent();
                // The value of getCancelButtonPressed selects the path. With a value other than 1
                // or 2, a part whose procedure id is -1 gets the combo filled with the procedures
                // to test, and any other part has its saved data restored. With 2, the saved data
                // is restored and the document is marked changed. With 1, nothing is loaded and
                // only the handlers are attached.
                if (this.TestSetPart.getCancelButtonPressed() != 1 && this.TestSetPart.getCancelButtonPressed() != 2)
                {
                    if (this.TestSetPart.getProcedureId() == -1)
                    {
                        // With id -1 the editor starts empty. Picking a procedure in the combo
                        // then raises comboProcedures_SelectedIndexChanged, which builds the
                        // grids.
                        foreach (DTProcedureData data in component.retrieveProceduresToTest())
                        {
                            comboProcedures.Items.Add(data.getProcedureName());
                        }
                    }
                    else
                    {
                        loadControls();
                    }
                }
                else if (this.TestSetPart.getCancelButtonPressed() == 2)
                {
                    loadControls();
                    DocumentChanged();
                }
                // Attached last so that filling the grids above raises none of these handlers. In
                // particular, dataGridUPT_CellValueChanged would otherwise call DocumentChanged
                // for every loaded UPT row.
                attachToEvents();
            }

            /// <summary>
            /// Restores a saved part. It finds the procedure by the stored id, offers its current
            /// UPT candidates in the UPT combo column and loads the grids from the stored test
            /// cases and UPTs. It then sets the run flag and the enabled state of the buttons and
            /// checkbox.
            /// </summary>
            private void loadControls()
            {
                IGXComponent component = Factory.getInstance().getIGXComponent();
                // Collects, one per line, the names of stored UPTs that are no longer offered for
                // this procedure; any text here triggers the warning below.
                String msgUPT = "";
                String procedureName = 
                component.retrieveProcedureData(this.TestSetPart.getProcedureId()).getProcedureName();
                Collection<DTProcedureData> uptList = 
                component.retrieveUPTs(procedureName);

                // Column 0 of dataGridUPT is the combo column, so its Items list is the set of
                // names a UPT row can show.
                DataGridViewComboBoxColumn comboBoxCol = (DataGridViewComboBoxColumn)
                dataGridUPT.Columns[0];

                foreach (DTProcedureData procData in uptList)
                {
                    comboBoxCol.Items.Add(procData.getProcedureName());
                }
                // A stored UPT missing from the candidate list is still added to the combo items,
                // so its row can display the name, and the name is collected for the warning. The
                // test uses Collection.Contains, so it depends on how DTProcedureData compares for
                // equality.
                foreach (UPT uptElem in this.TestSetPart.getUPTs())
                {
                    DTProcedureData uptProcData = component.retrieveProcedureData(uptElem.getUPTId());
                    if (!uptList.Contains(uptProcData))
                    {
                        comboBoxCol.Items.Add(uptProcData.getProcedureName());
                        msgUPT = msgUPT + uptProcData.getProcedureName() + "\n";
                    }
                }
                
                // A part that already has a procedure keeps it, so the combo is disabled.
                comboProcedures.Text = procedureName;
                comboProcedures.Enabled = false;
                // loadGrids also applies the stored checked parameters, and the checks on
                // dataGridParms rows below rely on the grids being filled first.
                loadGrids(procedureName, this.TestSetPart.getTestCases(), this.TestSetPart.getUPTs());
                
                if (dataGridParms.Rows.Count == 0)
                {
                    buttonAddRowGridValues.Enabled = false;
                    buttonDeleteRowsGridValues.Enabled = false;
                }
                // The stored run flag is applied first; the block below may still force it off.
                uptCheckBox.Checked = this.TestSetPart.getRunUPTs();
                if (msgUPT != "")
                {
                    MessageBox.Show("Some parameters were modified and the following user test procedures will not test " + procedureName + " anymore: \n" + msgUPT, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Same rules as in comboProcedures_SelectedIndexChanged, except that an enabled
                // checkbox keeps its stored value instead of being checked again. Without
                // parameters, the test-case buttons stay off.
                if (dataGridParms.Rows.Count != 0)
                {
                // hasParameterInOrInout decides whether test cases are required before UPTs may
                // run. A procedure with only OUT parameters never has the checkbox disabled here.
                if (component.hasParameterInOrInout(comboProcedures.Text))
                {
                    if (dataGridValues.Rows.Count == 0)
                    {
                        uptCheckBox.Checked = false;
                        uptCheckBox.Enabled = false;
                    }
                    else
                    {
                        buttonAddRowGridValues.Enabled = true;
                        buttonDeleteRowsGridValues.Enabled = true;
                        uptCheckBox.Enabled = true;
                    }
                }
                else
                {
                    buttonAddRowGridValues.Enabled = true;
                    buttonDeleteRowsGridValues.Enabled = true;
                    uptCheckBox.Enabled = true;
                }
                }
                else
                {
                buttonAddRowGridValues.Enabled = false;
                buttonDeleteRowsGridValues.Enabled = false;
                    uptCheckBox.Enabled = true;
                }


            }

            /// <summary>
            /// Called once from OnLoad. Calling it again would subscribe each handler a second
            /// time, so each event would be handled twice.
            /// </summary>
            private void attachToEvents()
            {
                this.dataGridValues.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridValues_CellValidating);
                this.dataGridUPT.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridUPT_CellValidating);
                this.dataGridValues.CurrentCellDirtyStateChanged += new EventHandler(dataGridValues_CurrentCellDirtyStateChanged);
                this.dataGridUPT.CurrentCellDirtyStateChanged += new EventHandler(dataGridUPT_CurrentCellDirtyStateChanged);
                this.dataGridUPT.CellValueChanged += new DataGridViewCellEventHandler(dataGridUPT_CellValueChanged);
                this.dataGridParms.CurrentCellDirtyStateChanged += new EventHandler(dataGridParms_CurrentCellDirtyStateChanged);
            }

            /// <summary>
            /// Only re-attaches the editor; the grid content is loaded in OnLoad, not here.
            /// </summary>
            protected override void LoadDocument(KBObjectPart data)
            {
                this.TestSetPart.AttachEditor(this);
            }

            /// <summary>
            /// Part cast with as, so it is null when the part is of another type.
            /// </summary>
            public TestSetPart TestSetPart { get{return this.Part as TestSetPart;}}

            /// <summary>
            /// Switching procedures discards the current UPT rows and test cases. It refills the
            /// UPT name choices for the new procedure and rebuilds both grids with no stored data,
            /// since loadGrids gets nulls.
            /// </summary>
            private void comboProcedures_SelectedIndexChanged(Object sender, EventArgs e)
            {
                try
                {
                    IGXComponent component = Factory.getInstance().getIGXComponent();
                    // Rows are removed from the last index down, so the indices still to be
                    // removed stay valid.
                    for (int rowIndex = dataGridUPT.Rows.Count - 1; rowIndex >= 0; rowIndex--)
                    {
                        dataGridUPT.Rows.RemoveAt(rowIndex);
                    }

                    Collection<DTProcedureData> uptList = component.retrieveUPTs(comboProcedures.Text);

                    DataGridViewComboBoxColumn comboBoxCol = (DataGridViewComboBoxColumn)dataGridUPT.Columns[0];
                    comboBoxCol.Items.Clear();
                    foreach (DTProcedureData procData in uptList)
                    {
                        comboBoxCol.Items.Add(procData.getProcedureName());
                    }

                    loadGrids(comboProcedures.Text, null, null);

                    // In each enabled case the run box is also checked again. Example: a procedure
                    // with an IN parameter starts with no test cases, so Run UPTs ends unchecked
                    // and disabled until a case is added. A procedure with only OUT parameters
                    // gets both buttons enabled and the box checked.
                    if (dataGridParms.Rows.Count != 0)
                    {
                        if (component.hasParameterInOrInout(comboProcedures.Text))
                        {
                            if (dataGridValues.Rows.Count == 0)
                            {
                                uptCheckBox.Checked = false;
                                uptCheckBox.Enabled = false;
                            }
                            else
                            {
                                buttonAddRowGridValues.Enabled = true;
                                buttonDeleteRowsGridValues.Enabled = true;
                                uptCheckBox.Checked = true;
                                uptCheckBox.Enabled = true;
                            }
                        }
                        else
                        {
                            buttonAddRowGridValues.Enabled = true;
                            buttonDeleteRowsGridValues.Enabled = true;
                            uptCheckBox.Checked = true;
                            uptCheckBox.Enabled = true;
                        }
                    }
                    else
                    {
                        buttonAddRowGridValues.Enabled = false;
                        buttonDeleteRowsGridValues.Enabled = false;
                        uptCheckBox.Checked = true;
                        uptCheckBox.Enabled = true;
                    }
                }
                catch (Exception exception)
                {
                    comboProcedures.Text = "";
                    dataGridValues.Rows.Clear();
                    dataGridValues.Columns.Clear();
                    dataGridParms.Rows.Clear();
                    dataGridUPT.Rows.Clear();
                    CommonServices.Output.Clear();
                    CommonServices.Output.AddErrorLine(exception.Message);
                    ToolWindows.Output.MakeVisible();
                }
            }

            /// <summary>
            /// Rebuilds dataGridParms and the dataGridValues columns from the procedure's
            /// parameters. It then fills rows from casoCol and uptCol when they are not null, and
            /// finally re-applies the part's stored checkbox states. Example: parameters a (IN), b
            /// (INOUT) and c (OUT) give the value columns Name, a, b IN, b OUT, c.
            /// </summary>
            private void loadGrids(String procedureName, Collection<TestCase> casoCol, Collection<UPT> uptCol){
                IGXComponent component = Factory.getInstance().getIGXComponent();

                Collection<DTParameter> parmCol = component.retrieveProcedureParameters(procedureName);
                int i = 0;

                // Columns are cleared along with the rows because each procedure has its own
                // parameter set. ColumnTestCaseName is then added back as column 0.
                dataGridValues.Rows.Clear();
                dataGridValues.Columns.Clear();

                dataGridValues.Columns.AddRange(new DataGridViewColumn[] {
                this.ColumnTestCaseName});
                this.ColumnTestCaseName.HeaderText = "Name";
                this.ColumnTestCaseName.Name = "ColumnTestCaseName";
                this.ColumnTestCaseName.ReadOnly = false;
                
                dataGridParms.Rows.Clear();

                foreach (DTParameter parameter in parmCol)
                {
                    DataGridViewTextBoxColumn columna;
                    dataGridParms.Rows.Add();
                    dataGridParms.Rows[i].Cells[0].Value = parameter.getName();
                    dataGridParms.Rows[i].Cells[1].Value = parameter.getType();
                    dataGridParms.Rows[i].Cells[2].Value = parameter.getAccessor();
                    ((DataGridViewCheckBoxCell)dataGridParms.Rows[i].Cells[3]).Value = true;
                    if (parameter.getAccessor().Equals("IN"))
                    {
                        dataGridParms.Rows[i].Cells[3].ReadOnly = true;
                    }
                    // Accessor strings are compared exactly with IN and INOUT; any other value,
                    // such as OUT, gets a single column.
                    if (parameter.getAccessor().Equals("INOUT"))
                    {
                        columna = null;
                        columna = new DataGridViewTextBoxColumn();
                        dataGridValues.Columns.AddRange(new DataGridViewColumn[] {
                                columna});
                        columna.HeaderText = parameter.getName()+ " IN";
                        columna.Name = parameter.getName() + " IN";
                        columna.ReadOnly = false;
                        columna = new DataGridViewTextBoxColumn();
                        dataGridValues.Columns.AddRange(new DataGridViewColumn[] {
                                columna});
                        columna.HeaderText = parameter.getName() + " OUT";
                        columna.Name = parameter.getName() + " OUT";
                        columna.ReadOnly = false;
                    }
                    else
                    {
                        columna = new DataGridViewTextBoxColumn();
                        dataGridValues.Columns.AddRange(new DataGridViewColumn[] {
                                columna});
                        columna.HeaderText = parameter.getName();
                        columna.Name = parameter.getName();
                        columna.ReadOnly = false;
                    }
                    i++;

                }

                dataGridParms.ClearSelection();
                
                // Stored parameter values are placed by position: the value at index j-1 goes to
                // column j. This matches the column layout above when the stored list has one
                // entry per column, as getTestCasesEditor produces it.
                if (casoCol != null)
                {
                    for (int z = 0; z < casoCol.Count; z++)
                    {
                    dataGridValues.Rows.Add();
                    dataGridValues.Rows[dataGridValues.Rows.Count-1].Cells[0].Value = casoCol[z].name;
                    for (int j = 1; j <= casoCol[z].parameters.Count; j++){
                            dataGridValues.Rows[dataGridValues.Rows.Count-1].Cells[j].Value = casoCol[z].parameters[j - 1].getValue();
                        }
                    }
                }

                // UPT rows are addressed by j, which relies on dataGridUPT being empty on entry,
                // as it is when loading.
                if (uptCol != null)
                {
                    for (int j = 0; j < uptCol.Count; j++)
                    {
                        DTProcedureData procData = component.retrieveProcedureData(uptCol[j].getUPTId());
                        dataGridUPT.Rows.Add();
                        dataGridUPT.Rows[j].Cells[0].Value = procData.getProcedureName();
                        dataGridUPT.Rows[j].Cells[1].Value = uptCol[j].getUPTDescription();
                    }
                }

                // Stored checks override, row by row, the default true values set above.
                if (this.TestSetPart.getCheckedParametersToTest().Count != 0)
                {
                    loadCheckedParameters(this.TestSetPart.getCheckedParametersToTest());
                }
            }

            /// <summary>
            /// Only marks the document changed; the flag itself is read later through getRunUPTs.
            /// </summary>
            private void uptCheckBox_Click(Object sender, EventArgs e)
            {
                DocumentChanged();
            }

            /// <summary>
            /// Committing on the first change makes a checkbox toggle take effect at once rather
            /// than when the cell loses focus, so getCheckedParameters sees it.
            /// </summary>
            private void dataGridParms_CurrentCellDirtyStateChanged(Object sender, EventArgs e)
            {
                if (dataGridParms.IsCurrentCellDirty)
                {
                    dataGridParms.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    DocumentChanged();
                }
            }

            /// <summary>
            /// Entries are matched to parameter rows by position only, not by name. The list must
            /// therefore be in row order and no longer than dataGridParms.
            /// </summary>
            private void loadCheckedParameters(Collection<CheckedParameter> checkedParmList)
            {
                int row = 0;
                foreach (CheckedParameter checkedParm in checkedParmList)
                {
                    ((DataGridViewCheckBoxCell)dataGridParms.Rows[row].Cells[3]).Value = checkedParm.getIsChecked();
                    row++;
                }
            }

            /// <summary>
            /// A new case is added only when the procedure has parameters and the last existing
            /// case has a name. The new row is named Caso followed by the number that
            /// incLastNumberCase returns, so numbering comes from the part rather than from the row
            /// count.
            /// </summary>
            private void buttonAddRowGridValues_Click(object sender, EventArgs e)
            {
                if (dataGridParms.Rows.Count != 0)
                {
                    if (dataGridValues.Rows.Count != 0)
                    {
                        String lastCellValue = (String)dataGridValues.Rows[dataGridValues.Rows.Count - 1].Cells[0].Value;
                        if (!String.IsNullOrEmpty(lastCellValue))
                        {
                            String caseName = "Caso" + Convert.ToString(this.TestSetPart.incLastNumberCase());
                            dataGridValues.Rows.Add();
                            dataGridValues.Rows[dataGridValues.Rows.Count - 1].Cells[0].Value = caseName;
                            uptCheckBox.Enabled = true;
                            DocumentChanged();
                        }
                        else
                        {
                            CommonServices.Output.Clear();
                            CommonServices.Output.AddErrorLine("You must insert the Test Case name");
                            ToolWindows.Output.MakeVisible();
                        }
                    }
                    else
                    {
                        String caseName = "Caso" + Convert.ToString(this.TestSetPart.incLastNumberCase());
                        dataGridValues.Rows.Add();
                        dataGridValues.Rows[dataGridValues.Rows.Count - 1].Cells[0].Value = caseName;
                        uptCheckBox.Enabled = true;
                        DocumentChanged();
                    }
                }
                else
                {
                    CommonServices.Output.Clear();
                    CommonServices.Output.AddErrorLine("You must select a procedure with parameters");
                    ToolWindows.Output.MakeVisible();
                }
                
            }

            /// <summary>
            /// Removes the selected cases. When this leaves none and the procedure has an IN or
            /// INOUT parameter, Run UPTs is unchecked and disabled, matching the rule used on load.
            /// Nothing is marked changed when no row was selected.
            /// </summary>
            private void buttonDeleteRowGridValues_Click(object sender, EventArgs e)
            {
                IGXComponent component = Factory.getInstance().getIGXComponent();
                bool borro = false;

                foreach (DataGridViewRow row in dataGridValues.SelectedRows)
                {
                    dataGridValues.Rows.RemoveAt(row.Index);
                    borro = true;
                }
                if (borro)
                {
                    if (dataGridValues.Rows.Count == 0)
                    {
                        if (component.hasParameterInOrInout(comboProcedures.Text))
                        {
                            uptCheckBox.Checked = false;
                            uptCheckBox.Enabled = false;
                        }
                    }
                    DocumentChanged();
                }
            }

            /// <summary>
            /// Column 0 guards against duplicate case names. The other columns check the typed text
            /// against the parameter's type from retrieveProcedureParameterData. Cancelling keeps
            /// the cell in edit mode with its text, and the reason goes to the output window. Both
            /// checks need the cell to be in edit mode, so values set from code are not checked.
            /// </summary>
            private void dataGridValues_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
            {
                if (e.ColumnIndex == 0)
                {
                    if (dataGridValues.Rows[e.RowIndex].IsNewRow) {
                        return;
                    }
                    // Every other row is compared; the row being edited is skipped, so
                    // re-committing an unchanged name is accepted.
                    int contadorFilas = dataGridValues.Rows.Count;
                    for (int i = contadorFilas - 1; i >= 0; i--)
                    {
                        String rowValue = (String)dataGridValues.Rows[i].Cells[0].Value;
                        if (i != e.RowIndex && e.FormattedValue.ToString().Equals(rowValue) && dataGridValues[e.ColumnIndex, e.RowIndex].IsInEditMode)
                        {
                            e.Cancel = true;
                            CommonServices.Output.Clear();
                            CommonServices.Output.AddErrorLine("You can't repeat the name for the Test Case");
                            ToolWindows.Output.MakeVisible();
                        }
                    }
                }
                else
                {
                    // The output window is cleared on every validation of a value cell, so an
                    // earlier error disappears when a valid value is validated.
                    CommonServices.Output.Clear();
                    if (dataGridValues[e.ColumnIndex, e.RowIndex].IsInEditMode)
                    {
                        String formattedvalue = e.FormattedValue.ToString();
                        Boolean isDateType = true;
                        // The enumerator is advanced ColumnIndex+1 times, so Current is the column
                        // being edited.
                        IEnumerator columnNames = dataGridValues.Columns.GetEnumerator();
                        for (int i = 0; i <= e.ColumnIndex; i++)
                        {
                            columnNames.MoveNext();
                        }
                        // DataGridViewColumn.ToString gives text like DataGridViewTextBoxColumn {
                        // Name=b IN, Index=3 }. Splitting on space, '=' and ',' puts the first
                        // word of the column name at index 3, so both b IN and b OUT yield the
                        // parameter name b.
                        string param = columnNames.Current.ToString().Split(new char[] { ' ', '=', ',' })[3];
                        var counterRow = 0;
                        // Finds the parameter's row by name to get its type text for the error
                        // messages.
                        while (dataGridParms[0, counterRow].Value.ToString() != param)
                        {
                            counterRow++;
                        }
                        var paramTypeString = dataGridParms[1, counterRow].Value.ToString();

                        DTParameterData procedureParameter = Factory.getInstance().getIGXComponent().retrieveProcedureParameterData(comboProcedures.Text, param);
                        // For NUMERIC, the integer part may have at most defaultLength digits: the
                        // full length with no decimals, otherwise length minus decimals minus one
                        // for the point. Example: length 5 and decimals 2 give 2, so 12, 12.5 and
                        // 12.34 pass, while 123 and 1.234 fail.
                        if (procedureParameter.getType() == eDBType.NUMERIC)
                        {
                            int Decimals = int.Parse(procedureParameter.getDecimals());
                            // Unsigned numbers allow only digits and one point; a sign fails the
                            // pattern.
                            if (procedureParameter.getSigned() == false)
                            {
                                int defaultLength;
                                if (Decimals == 0)
                                {
                                    defaultLength = int.Parse(procedureParameter.getLength());
                                }
                                else
                                {
                                    defaultLength = int.Parse(procedureParameter.getLength()) - int.Parse(procedureParameter.getDecimals()) - 1;
                                }
                                if (Decimals == 0)
                                {
                                    string regexp = "^([0-9]{1," + defaultLength.ToString() + "})$";
                                    Regex reg = new Regex(regexp);
                                    MatchCollection col = reg.Matches(formattedvalue);
                                    if (col.Count == 0)
                                    {
                                        // Empty text is accepted, which leaves the parameter
                                        // blank.
                                        if (formattedvalue != "")
                                        {
                                            e.Cancel = true;
                                            String msg = "The parameter type must be: " + paramTypeString;
                                            CommonServices.Output.Clear();
                                            CommonServices.Output.AddErrorLine(msg);
                                            ToolWindows.Output.MakeVisible();
                                        }
                                    }
                                }
                                else
                                {
                                    string regexp1 = "^([0-9]{1," + defaultLength.ToString()
                                            + "}\\.{1}[0-9]{1," + Decimals.ToString() + "})$";
                                    Regex reg1 = new Regex(regexp1);
                                    MatchCollection col1 = reg1.Matches(formattedvalue);

                                    string regexp2 = "^([0-9]{1," + defaultLength.ToString() + "})$";
                                    Regex reg2 = new Regex(regexp2);
                                    MatchCollection col2 = reg2.Matches(formattedvalue);
                                    if (col1.Count == 0 && col2.Count == 0)
                                    {
                                        if (formattedvalue != "")
                                        {
                                            e.Cancel = true;
                                            String msg = "The parameter type must be: " + paramTypeString;
                                            CommonServices.Output.Clear();
                                            CommonServices.Output.AddErrorLine(msg);
                                            ToolWindows.Output.MakeVisible();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Signed numbers use the same limits with an optional leading
                                // sign. Example: -12.34 passes for length 5 and decimals 2.
                                int defaultLength;
                                if (Decimals == 0)
                                {
                                    defaultLength = int.Parse(procedureParameter.getLength());
                                }
                                else
                                {
                                    defaultLength = int.Parse(procedureParameter.getLength()) - int.Parse(procedureParameter.getDecimals()) - 1;
                                }
                                if (Decimals == 0)
                                {
                                    // An optional '+' or '-' sign leads the digits.
                                    string regexp = "^([\\+\\-]{0,1}[0-9]{1," + defaultLength.ToString() + "})$";
                                    Regex reg = new Regex(regexp);
                                    MatchCollection col = reg.Matches(formattedvalue);
                                    if (col.Count == 0)
                                    {
                                        if (formattedvalue != "")
                                        {
                                            e.Cancel = true;
                                            String msg = "The parameter type must be: " + paramTypeString;
                                            CommonServices.Output.Clear();
                                            CommonServices.Output.AddErrorLine(msg);
                                            ToolWindows.Output.MakeVisible();
                                        }
                                    }
                                }
                                else
                                {
                                    string regexp1 = "^([\\+\\-]{0,1}[0-9]{1," + defaultLength.ToString()
                                            + "}\\.{1}[0-9]{1," + Decimals.ToString() + "})$";
                                    Regex reg1 = new Regex(regexp1);
                                    MatchCollection col1 = reg1.Matches(formattedvalue);

                                    string regexp2 = "^([\\+\\-]{0,1}[0-9]{1," + defaultLength.ToString() + "})$";
                                    Regex reg2 = new Regex(regexp2);
                                    MatchCollection col2 = reg2.Matches(formattedvalue);
                                    if (col1.Count == 0 && col2.Count == 0)
                                    {
                                        if (formattedvalue != "")
                                        {
                                            e.Cancel = true;
                                            String msg = "The parameter type must be: " + paramTypeString;
                                            CommonServices.Output.Clear();
                                            CommonServices.Output.AddErrorLine(msg);
                                            ToolWindows.Output.MakeVisible();
                                        }
                                    }
                                }
                            }
                        }
                        else
                            if (procedureParameter.getType() == eDBType.DATE)
                            {
                                // A DATE value must be exactly eight digits, read as DDMMYYYY;
                                // empty text is accepted.
                                string regexp = "^([0-9]{8})$";
                                Regex reg = new Regex(regexp);
                                MatchCollection col = reg.Matches(formattedvalue);
                                if (col.Count == 0)
                                {
                                    if (formattedvalue != "")
                                    {
                                        e.Cancel = true;
                                        String msg = "The parameter type must be Date (DDMMYYYY)";
                                        CommonServices.Output.Clear();
                                        CommonServices.Output.AddErrorLine(msg);
                                        ToolWindows.Output.MakeVisible();
                                    }
                                }
                                else
                                {
                                    // The digits are split by position. Example: 31122020 gives
                                    // day 31, month 12, year 2020. 30022020 passes the pattern but
                                    // fails in the DateTime constructor and is rejected.
                                    string dia = formattedvalue[0].ToString() + formattedvalue[1].ToString();
                                    string month = formattedvalue[2].ToString() + formattedvalue[3].ToString();
                                    string year = formattedvalue[4].ToString() + formattedvalue[5].ToString() + formattedvalue[6].ToString() + formattedvalue[7].ToString();
                                    int diaInt = int.Parse(dia.ToString());
                                    int mesInt = int.Parse(month.ToString());
                                    int anioInt = int.Parse(year.ToString());
                                    try
                                    {
                                        // Used only for its exception: the DateTime constructor
                                        // throws for an out-of-range day, month or year, which
                                        // clears isDateType.
                                        DateTime dt1 = new DateTime(anioInt, mesInt, diaInt);
                                    }
                                    catch (Exception e1)
                                    {
                                        isDateType = false;
                                    }
                                    if (!isDateType)
                                    {
                                        if (formattedvalue != "")
                                        {
                                            e.Cancel = true;
                                            String msg = "The parameter type must be: DATE(DDMMYYYY)";
                                            CommonServices.Output.Clear();
                                            CommonServices.Output.AddErrorLine(msg);
                                            ToolWindows.Output.MakeVisible();
                                        }
                                    }
                                }
                            }
                            else
                                if (procedureParameter.getType() == eDBType.LONGVARCHAR || procedureParameter.getType() == eDBType.CHARACTER || procedureParameter.getType() == eDBType.VARCHAR)
                                {
                                    // Text types only limit length: the value may have at most
                                    // getLength characters, so empty text passes.
                                    if (int.Parse(procedureParameter.getLength()) < formattedvalue.Length)
                                    {
                                        e.Cancel = true;
                                        String msg = "The parameter type must be: " + paramTypeString;
                                        CommonServices.Output.Clear();
                                        CommonServices.Output.AddErrorLine(msg);
                                        ToolWindows.Output.MakeVisible();

                                    }
                                }
                                else
                                    if (procedureParameter.getType() == eDBType.BOOLEAN)
                                    {
                                        // BOOLEAN accepts only the exact lowercase strings true
                                        // and false; unlike the other types, empty text is
                                        // rejected too.
                                        if (formattedvalue != "true" && formattedvalue != "false")
                                        {
                                            e.Cancel = true;
                                            String msg = "The parameter type must be: " + paramTypeString;
                                            CommonServices.Output.Clear();
                                            CommonServices.Output.AddErrorLine(msg);
                                            ToolWindows.Output.MakeVisible();
                                        }
                                    }
                    }
                }
            }

            /// <summary>
            /// Marks the document as soon as a value cell becomes dirty. Unlike the other two
            /// grids, the edit is not committed here; the grid commits it when the cell is left.
            /// </summary>
            private void dataGridValues_CurrentCellDirtyStateChanged(Object sender, EventArgs e)
            {
                if (dataGridValues.IsCurrentCellDirty)
                {
                    DocumentChanged();
                }
            }

            /// <summary>
            /// A new UPT row needs a procedure in the combo. When rows already exist, the last one
            /// must have a chosen name, so another empty row cannot be added after an unnamed one.
            /// </summary>
            private void buttonAddRowGridUPT_Click(Object sender, EventArgs e)
            {
                if (!String.IsNullOrEmpty(comboProcedures.Text))
                {
                    if (dataGridUPT.Rows.Count != 0)
                    {
                        String lastCellValue = (String)dataGridUPT.Rows[dataGridUPT.Rows.Count - 1].Cells[0].Value;
                        if (!String.IsNullOrEmpty(lastCellValue))
                        {
                            dataGridUPT.Rows.Add();
                            DocumentChanged();
                        }
                        else
                        {
                            CommonServices.Output.Clear();
                            CommonServices.Output.AddErrorLine("You must select a user procedure test");
                            ToolWindows.Output.MakeVisible();
                        }
                    }
                    else
                    {
                        dataGridUPT.Rows.Add();
                        DocumentChanged();
                    }
                }
                else
                {
                    CommonServices.Output.Clear();
                    CommonServices.Output.AddErrorLine("You must select a procedure to test");
                    ToolWindows.Output.MakeVisible();
                }
            }

            /// <summary>
            /// DocumentChanged is called once per removed row; nothing happens when no row is
            /// selected.
            /// </summary>
            private void buttonDeleteRowGridUPT_Click(Object sender, EventArgs e)
            {
                foreach (DataGridViewRow row in dataGridUPT.SelectedRows)
                {
                    dataGridUPT.Rows.RemoveAt(row.Index);
                    DocumentChanged();
                }
            }

            /// <summary>
            /// On a duplicate UPT name, the cell value is set to empty and the edit cancelled, so
            /// the row is left without the repeated name. The check is skipped when the stored
            /// value is already empty.
            /// </summary>
            private void dataGridUPT_CellValidating(Object sender, DataGridViewCellValidatingEventArgs e)
            {
                if (e.ColumnIndex == 0)
                {
                    if (dataGridUPT.Rows[e.RowIndex].IsNewRow)
                    {
                        return;
                    }
                    int rowCount = dataGridUPT.Rows.Count;
                    String currentCelString = (String)dataGridUPT.Rows[e.RowIndex].Cells[0].Value;
                    for (int i = 0; i < rowCount; i++)
                    {
                        if (e.RowIndex != i)
                        {
                            String rowValue = (String)dataGridUPT.Rows[i].Cells[0].Value;
                            if (e.FormattedValue.ToString().Equals(rowValue) &&
                                dataGridUPT[e.ColumnIndex, e.RowIndex].IsInEditMode &&
                                dataGridUPT.Rows[e.RowIndex].Cells[0].Value.ToString() != "")
                            {
                                dataGridUPT.Rows[e.RowIndex].Cells[0].Value =  "";
                                e.Cancel = true;
                                CommonServices.Output.Clear();
                                CommonServices.Output.AddErrorLine("You can't repeat the name for the User Procedure Test");
                                ToolWindows.Output.MakeVisible();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Committing as soon as the cell turns dirty makes a combo selection raise
            /// CellValueChanged right away rather than when the cell is left.
            /// </summary>
            private void dataGridUPT_CurrentCellDirtyStateChanged(Object sender, EventArgs e)
            {
                if (dataGridUPT.IsCurrentCellDirty)
                {
                    dataGridUPT.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    DocumentChanged();
                }

            }

            /// <summary>
            /// Only column 0 counts here, so picking a UPT name marks the document through this
            /// handler.
            /// </summary>
            private void dataGridUPT_CellValueChanged(Object sender, DataGridViewCellEventArgs e)
            {
                if (e.ColumnIndex == 0)
                {
                    DocumentChanged();
                }
            }

            /// <summary>
            /// Reports the checkbox as it stands, which the handlers may have forced off.
            /// </summary>
            public Boolean getRunUPTs()
            {
                return uptCheckBox.Checked;
            }

            /// <summary>
            /// Returns the combo text, which the loading failure path resets to empty.
            /// </summary>
            public String getProcedureName(){
                return comboProcedures.Text;
            }

            /// <summary>
            /// Builds one entry per parameter row in grid order, the same order
            /// loadCheckedParameters expects. An unset checkbox value counts as false.
            /// </summary>
            public Collection<CheckedParameter> getCheckedParameters()
            {
                Collection<CheckedParameter> checkedParmCol = new Collection<CheckedParameter>();
                foreach (DataGridViewRow rowParmeter in dataGridParms.Rows)
                {
                    CheckedParameter checkedParm = null;
                    if (((DataGridViewCheckBoxCell)rowParmeter.Cells[3]).Value == null)
                    {
                        checkedParm = new CheckedParameter(rowParmeter.Cells[0].Value.ToString(), false);
                    }
                    else
                    {
                        checkedParm = new CheckedParameter(rowParmeter.Cells[0].Value.ToString(), (Boolean)((DataGridViewCheckBoxCell)rowParmeter.Cells[3]).Value);
                    }
                    checkedParmCol.Add(checkedParm);
                }
                return checkedParmCol;
            }

            /// <summary>
            /// Turns each case row into a TestCase whose parameters follow dataGridParms order. An
            /// INOUT parameter contributes two Parametro entries, the IN value then the OUT value,
            /// both with the same name, type and accessor. Each case is also handed to the part's
            /// addOrModifyTestCase, and the procedure combo is disabled afterwards.
            /// </summary>
            public Collection<TestCase> getTestCasesEditor(){
                Collection<TestCase> casos = new Collection<TestCase>();
                Parametro param; TestCase auxTestCase;
                String paramNameValue, paramType, paramAccessor, paramValue;

                for(int cantRow = 0; cantRow < dataGridValues.Rows.Count; cantRow++){
                auxTestCase = new TestCase((String)dataGridValues.Rows[cantRow].Cells[0].Value, null);
                // cantColums walks the value columns in step with the parameter rows. Example: for
                // a (IN), b (INOUT) and c (OUT), it reads column 1 for a, columns 2 and 3 for b,
                // then column 4 for c.
                int cantColums = 1;
                for (int i = 0; i < dataGridParms.RowCount; i++){

                paramNameValue = (String)dataGridParms.Rows[i].Cells[0].Value;
                paramType = (String)dataGridParms.Rows[i].Cells[1].Value;
                paramAccessor = (String)dataGridParms.Rows[i].Cells[2].Value;
                // A cell still being edited has not stored its text yet, so the edited formatted
                // value is read instead, and focus is moved to dataGridParms.
                if (dataGridValues.Rows[cantRow].Cells[cantColums].IsInEditMode){
                paramValue = (String)dataGridValues.Rows[cantRow].Cells[cantColums].GetEditedFormattedValue(cantRow, DataGridViewDataErrorContexts.LeaveControl);
                    dataGridParms.Focus();
                }
                else{
                    paramValue = (String)dataGridValues.Rows[cantRow].Cells[cantColums].Value;
                }
                
                param = new Parametro(paramNameValue, paramType, paramAccessor, paramValue);
                auxTestCase.parameters.Add(param);
                
                // For INOUT, the next column holds the OUT value, so the index moves one extra
                // step.
                if ("INOUT".Equals((String)dataGridParms.Rows[i].Cells[2].Value)){
                    cantColums++;
                    if (dataGridValues.Rows[cantRow].Cells[cantColums].IsInEditMode) {
                        paramValue = (String)dataGridValues.Rows[cantRow].Cells[cantColums].GetEditedFormattedValue(cantRow, DataGridViewDataErrorContexts.LeaveControl);
                        dataGridParms.Focus();
                    }
                    else{
                        paramValue = (String)dataGridValues.Rows[cantRow].Cells[cantColums].Value;
                    }
                    param = new Parametro(paramNameValue, paramType, paramAccessor, paramValue);
                    auxTestCase.parameters.Add(param);
                }
                    cantColums++;
                }
                
                casos.Add(auxTestCase);
                // The part is updated as a side effect, so each call writes every case row into
                // it.
                this.TestSetPart.addOrModifyTestCase(auxTestCase);
                }
                comboProcedures.Enabled = false;
                return casos;
            }

            /// <summary>
            /// Builds UPTs from rows whose name cell has a non-empty value, looking up each
            /// procedure id by name. Rows without a name are skipped, and a missing description
            /// becomes an empty string. If any name cell is still in edit mode, the method returns
            /// null rather than a partial list.
            /// </summary>
            public Collection<UPT> getUPTs(){
                IGXComponent component = Factory.getInstance().getIGXComponent();
                Collection<UPT> uptList = new Collection<UPT>();

                for (int i = 0; i < dataGridUPT.Rows.Count; i++)
                {
                    if (!dataGridUPT.Rows[i].Cells[0].IsInEditMode)
                    {
                        if (dataGridUPT.Rows[i].Cells[0].Value != null)
                        {
                            if (!string.IsNullOrEmpty(dataGridUPT.Rows[i].Cells[0].Value.ToString()))
                            {
                                String procedureName = dataGridUPT.Rows[i].Cells[0].Value.ToString();
                                // Looked up by name here, while loadGrids looks procedures up by
                                // id: the rows hold names and the part holds ids.
                                DTProcedureData procedureData = component.retrieveProcedureData(procedureName);

                                String procedureDescription = null;
                                if (dataGridUPT.Rows[i].Cells[1].Value != null)
                                {
                                    procedureDescription = dataGridUPT.Rows[i].Cells[1].Value.ToString();
                                }
                                else
                                {
                                    procedureDescription = "";
                                }
                                UPT uptElem = new UPT(procedureData.getProcedureId(), procedureDescription);
                                uptList.Add(uptElem);
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                return uptList;

            }
        }
    
}
