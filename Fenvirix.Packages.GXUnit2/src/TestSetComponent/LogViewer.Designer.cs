using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.GXComponent;

namespace Fenvirix.Packages.GXUnit2.TestSetComponent {
    partial class LogViewer {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogViewer));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.search = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.testCaseGrid = new System.Windows.Forms.DataGridView();
            this.PVUgrid = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescriptionPVU = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nextTestCase = new System.Windows.Forms.Button();
            this.previousTestCase = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.testCaseInfoGrid = new System.Windows.Forms.DataGridView();
            this.ProcedureId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Message = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ResultPVU = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testSetGrid = new System.Windows.Forms.DataGridView();
            this.nextTestSet = new System.Windows.Forms.Button();
            this.previousTestSet = new System.Windows.Forms.Button();
            this.exit = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.dateIni = new System.Windows.Forms.DateTimePicker();
            this.dateEnd = new System.Windows.Forms.DateTimePicker();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.TestSetName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Result = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SuccesPercentage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Duration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestedProcedure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OKAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ErrorAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NotExecutedAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.testCaseGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PVUgrid)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.testCaseInfoGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testSetGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(109, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "From";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(355, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(22, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "To";
            // 
            // search
            // 
            this.search.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.search.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.search.ImageKey = "find.ico";
            this.search.ImageList = this.imageList1;
            this.search.Location = new System.Drawing.Point(671, 11);
            this.search.Name = "search";
            this.search.Size = new System.Drawing.Size(89, 34);
            this.search.TabIndex = 3;
            this.search.Text = "       Search";
            this.search.UseVisualStyleBackColor = true;
            this.search.Click += new System.EventHandler(this.search_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "find.ico");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.testCaseGrid);
            this.groupBox1.Controls.Add(this.PVUgrid);
            this.groupBox1.Controls.Add(this.nextTestCase);
            this.groupBox1.Controls.Add(this.previousTestCase);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(51, 219);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(645, 388);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "TestSet Information";
            // 
            // testCaseGrid
            // 
            this.testCaseGrid.AllowUserToAddRows = false;
            this.testCaseGrid.AllowUserToDeleteRows = false;
            this.testCaseGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.testCaseGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.testCaseGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.testCaseGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.testCaseGrid.Enabled = false;
            this.testCaseGrid.Location = new System.Drawing.Point(11, 129);
            this.testCaseGrid.MultiSelect = false;
            this.testCaseGrid.Name = "testCaseGrid";
            this.testCaseGrid.ReadOnly = true;
            this.testCaseGrid.RowHeadersVisible = false;
            this.testCaseGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.testCaseGrid.Size = new System.Drawing.Size(620, 118);
            this.testCaseGrid.TabIndex = 3;
            this.testCaseGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.testCaseGrid_CellClick);
            this.testCaseGrid.SelectionChanged += new System.EventHandler(this.testCaseGrid_SelectionChanged);
            // 
            // PVUgrid
            // 
            this.PVUgrid.AllowUserToAddRows = false;
            this.PVUgrid.AllowUserToDeleteRows = false;
            this.PVUgrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.PVUgrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.PVUgrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.DescriptionPVU});
            this.PVUgrid.Enabled = false;
            this.PVUgrid.Location = new System.Drawing.Point(11, 19);
            this.PVUgrid.MultiSelect = false;
            this.PVUgrid.Name = "PVUgrid";
            this.PVUgrid.ReadOnly = true;
            this.PVUgrid.RowHeadersVisible = false;
            this.PVUgrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.PVUgrid.Size = new System.Drawing.Size(403, 105);
            this.PVUgrid.TabIndex = 2;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Procedure Id";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // DescriptionPVU
            // 
            this.DescriptionPVU.HeaderText = "Description";
            this.DescriptionPVU.Name = "DescriptionPVU";
            this.DescriptionPVU.ReadOnly = true;
            this.DescriptionPVU.Width = 300;
            // 
            // nextTestCase
            // 
            this.nextTestCase.Enabled = false;
            this.nextTestCase.Location = new System.Drawing.Point(509, 353);
            this.nextTestCase.Name = "nextTestCase";
            this.nextTestCase.Size = new System.Drawing.Size(122, 23);
            this.nextTestCase.TabIndex = 1;
            this.nextTestCase.Text = "Next TestCase >>";
            this.nextTestCase.UseVisualStyleBackColor = true;
            this.nextTestCase.Click += new System.EventHandler(this.nextTestCase_Click);
            // 
            // previousTestCase
            // 
            this.previousTestCase.Enabled = false;
            this.previousTestCase.Location = new System.Drawing.Point(11, 353);
            this.previousTestCase.Name = "previousTestCase";
            this.previousTestCase.Size = new System.Drawing.Size(129, 23);
            this.previousTestCase.TabIndex = 1;
            this.previousTestCase.Text = "<< Previous TestCase";
            this.previousTestCase.UseVisualStyleBackColor = true;
            this.previousTestCase.Click += new System.EventHandler(this.previousTestCase_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.testCaseInfoGrid);
            this.groupBox2.Location = new System.Drawing.Point(146, 253);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(357, 128);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "TestCase Information";
            // 
            // testCaseInfoGrid
            // 
            this.testCaseInfoGrid.AllowUserToAddRows = false;
            this.testCaseInfoGrid.AllowUserToDeleteRows = false;
            this.testCaseInfoGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.testCaseInfoGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.testCaseInfoGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ProcedureId,
            this.Message,
            this.ResultPVU});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.testCaseInfoGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.testCaseInfoGrid.Enabled = false;
            this.testCaseInfoGrid.Location = new System.Drawing.Point(6, 19);
            this.testCaseInfoGrid.MultiSelect = false;
            this.testCaseInfoGrid.Name = "testCaseInfoGrid";
            this.testCaseInfoGrid.ReadOnly = true;
            this.testCaseInfoGrid.RowHeadersVisible = false;
            this.testCaseInfoGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.testCaseInfoGrid.Size = new System.Drawing.Size(345, 103);
            this.testCaseInfoGrid.TabIndex = 0;
            this.testCaseInfoGrid.SelectionChanged += new System.EventHandler(this.testCaseInfoGrid_SelectionChanged);
            // 
            // ProcedureId
            // 
            this.ProcedureId.HeaderText = "Procedure Id";
            this.ProcedureId.Name = "ProcedureId";
            this.ProcedureId.ReadOnly = true;
            this.ProcedureId.Width = 93;
            // 
            // Message
            // 
            this.Message.HeaderText = "Message";
            this.Message.Name = "Message";
            this.Message.ReadOnly = true;
            // 
            // ResultPVU
            // 
            this.ResultPVU.HeaderText = "Result";
            this.ResultPVU.Name = "ResultPVU";
            this.ResultPVU.ReadOnly = true;
            this.ResultPVU.Width = 148;
            // 
            // testSetGrid
            // 
            this.testSetGrid.AllowUserToAddRows = false;
            this.testSetGrid.AllowUserToDeleteRows = false;
            this.testSetGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.testSetGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.testSetGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.testSetGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TestSetName,
            this.Description,
            this.Date,
            this.Result,
            this.SuccesPercentage,
            this.Duration,
            this.TestedProcedure,
            this.OKAmount,
            this.ErrorAmount,
            this.NotExecutedAmount});
            this.testSetGrid.Enabled = false;
            this.testSetGrid.Location = new System.Drawing.Point(29, 63);
            this.testSetGrid.MultiSelect = false;
            this.testSetGrid.Name = "testSetGrid";
            this.testSetGrid.ReadOnly = true;
            this.testSetGrid.RowHeadersVisible = false;
            this.testSetGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.testSetGrid.Size = new System.Drawing.Size(723, 150);
            this.testSetGrid.TabIndex = 5;
            this.testSetGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.testSetGrid_CellClick);
            // 
            // nextTestSet
            // 
            this.nextTestSet.Enabled = false;
            this.nextTestSet.Location = new System.Drawing.Point(401, 617);
            this.nextTestSet.Name = "nextTestSet";
            this.nextTestSet.Size = new System.Drawing.Size(129, 23);
            this.nextTestSet.TabIndex = 6;
            this.nextTestSet.Text = "Next TestSet >>";
            this.nextTestSet.UseVisualStyleBackColor = true;
            this.nextTestSet.Click += new System.EventHandler(this.nextTestSet_Click);
            // 
            // previousTestSet
            // 
            this.previousTestSet.Enabled = false;
            this.previousTestSet.Location = new System.Drawing.Point(211, 617);
            this.previousTestSet.Name = "previousTestSet";
            this.previousTestSet.Size = new System.Drawing.Size(129, 23);
            this.previousTestSet.TabIndex = 7;
            this.previousTestSet.Text = "<< Previous TestSet";
            this.previousTestSet.UseVisualStyleBackColor = true;
            this.previousTestSet.Click += new System.EventHandler(this.previousTestSet_Click);
            // 
            // exit
            // 
            this.exit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.exit.Location = new System.Drawing.Point(702, 611);
            this.exit.Name = "exit";
            this.exit.Size = new System.Drawing.Size(71, 34);
            this.exit.TabIndex = 8;
            this.exit.Text = "Exit";
            this.exit.UseCompatibleTextRendering = true;
            this.exit.UseVisualStyleBackColor = true;
            this.exit.Click += new System.EventHandler(this.exit_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(208, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(10, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = " ";
            // 
            // dateIni
            // 
            this.dateIni.Location = new System.Drawing.Point(145, 25);
            this.dateIni.Name = "dateIni";
            this.dateIni.Size = new System.Drawing.Size(200, 20);
            this.dateIni.TabIndex = 4;
            // 
            // dateEnd
            // 
            this.dateEnd.Location = new System.Drawing.Point(385, 25);
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.Size = new System.Drawing.Size(200, 20);
            this.dateEnd.TabIndex = 4;
            // 
            // TestSetName
            // 
            this.TestSetName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TestSetName.HeaderText = "Name";
            this.TestSetName.Name = "TestSetName";
            this.TestSetName.ReadOnly = true;
            this.TestSetName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TestSetName.Width = 41;
            // 
            // Description
            // 
            this.Description.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Description.Width = 66;
            // 
            // Date
            // 
            this.Date.HeaderText = "Date";
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            this.Date.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Date.Width = 36;
            // 
            // Result
            // 
            this.Result.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Result.HeaderText = "Result";
            this.Result.Name = "Result";
            this.Result.ReadOnly = true;
            this.Result.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Result.Width = 43;
            // 
            // SuccesPercentage
            // 
            this.SuccesPercentage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.SuccesPercentage.HeaderText = "Success Percentage";
            this.SuccesPercentage.Name = "SuccesPercentage";
            this.SuccesPercentage.ReadOnly = true;
            this.SuccesPercentage.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SuccesPercentage.Width = 101;
            // 
            // Duration
            // 
            this.Duration.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Duration.HeaderText = "Duration";
            this.Duration.Name = "Duration";
            this.Duration.ReadOnly = true;
            this.Duration.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Duration.Width = 53;
            // 
            // TestedProcedure
            // 
            this.TestedProcedure.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TestedProcedure.HeaderText = "Tested Procedure";
            this.TestedProcedure.Name = "TestedProcedure";
            this.TestedProcedure.ReadOnly = true;
            this.TestedProcedure.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TestedProcedure.Width = 88;
            // 
            // OKAmount
            // 
            this.OKAmount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.OKAmount.HeaderText = "OK Amount";
            this.OKAmount.Name = "OKAmount";
            this.OKAmount.ReadOnly = true;
            this.OKAmount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.OKAmount.Width = 60;
            // 
            // ErrorAmount
            // 
            this.ErrorAmount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ErrorAmount.HeaderText = "Error Amount";
            this.ErrorAmount.Name = "ErrorAmount";
            this.ErrorAmount.ReadOnly = true;
            this.ErrorAmount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ErrorAmount.Width = 67;
            // 
            // NotExecutedAmount
            // 
            this.NotExecutedAmount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NotExecutedAmount.HeaderText = "Not Executed Amount";
            this.NotExecutedAmount.Name = "NotExecutedAmount";
            this.NotExecutedAmount.ReadOnly = true;
            this.NotExecutedAmount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NotExecutedAmount.Width = 105;
            // 
            // LogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(785, 656);
            this.Controls.Add(this.dateEnd);
            this.Controls.Add(this.dateIni);
            this.Controls.Add(this.exit);
            this.Controls.Add(this.previousTestSet);
            this.Controls.Add(this.nextTestSet);
            this.Controls.Add(this.testSetGrid);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.search);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Name = "LogViewer";
            this.Text = "LogViewer";
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.testCaseGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PVUgrid)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.testCaseInfoGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testSetGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Fenvirix.Packages.GXUnit2.DataTypes.DTLog log;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button search;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView testSetGrid;
        private System.Windows.Forms.Button nextTestSet;
        private System.Windows.Forms.Button previousTestSet;
        private System.Windows.Forms.Button exit;
        private System.Windows.Forms.Button nextTestCase;
        private System.Windows.Forms.Button previousTestCase;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView testCaseInfoGrid;
        private System.Windows.Forms.DataGridView testCaseGrid;
        private System.Windows.Forms.DataGridView PVUgrid;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker dateIni;
        private System.Windows.Forms.DateTimePicker dateEnd;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionPVU;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProcedureId;
        private System.Windows.Forms.DataGridViewTextBoxColumn Message;
        private System.Windows.Forms.DataGridViewTextBoxColumn ResultPVU;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestSetName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.DataGridViewTextBoxColumn Date;
        private System.Windows.Forms.DataGridViewTextBoxColumn Result;
        private System.Windows.Forms.DataGridViewTextBoxColumn SuccesPercentage;
        private System.Windows.Forms.DataGridViewTextBoxColumn Duration;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestedProcedure;
        private System.Windows.Forms.DataGridViewTextBoxColumn OKAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn ErrorAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn NotExecutedAmount;
        private IGXComponent iGXComponent = Factory.getInstance().getIGXComponent();
        private int testSetActual = 0;
        private int testCaseActual = 0;
    }
}
