/*
 * Shows test results in a report window while a run progresses. The constructor subscribes to
 * WebServiceManager: each TestSetFinalizado event calls update, which adds a tree node per test
 * set (with a child per test case for normal sets) and keeps the result in ListResults.
 * InvocacionFinalizada restores the Exit button and control box once the run ends. Selecting a
 * node looks its result up in ListResults by the node's text and writes a text report into the
 * list box through viewDetailOutputs. getInstance keeps one window, resetting it for reuse while
 * it can still take focus.
 */
using Fenvirix.Packages.GXUnit2.DataTypes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    public class OutturnResult : Form
    {
        /// <summary>
        /// The one window handed out by getInstance; it is replaced once it can no longer take
        /// focus.
        /// </summary>
        private static OutturnResult instance = null;
        /// <summary>
        /// Results in arrival order; node selection searches this list by test set name and takes
        /// the first match, so two sets with the same name both show the first one's data.
        /// </summary>
        private List<DTTestSetResult> ListResults;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.ComponentModel.IContainer components = null;

        private OutturnResult()
        {
            this.Icon = GXUnit2.Properties.Resources.logo;
            // Must run before the lines below, which use the controls it creates.
            InitializeComponent();
            WebServiceManager manager = WebServiceManager.getInstance();
            // Subscribes to the shared manager, so results arrive through these events and not
            // through direct calls; Dispose unsubscribes.
            manager.TestSetFinalizado += new EventHandler<TestSetFinalizadoArgs>(this.handleTestSetFinalizado);
            manager.InvocacionFinalizada += new EventHandler<TestSetFinalizadoArgs>(this.handleInvocacionFinalizada);
            System.Drawing.Point p = new System.Drawing.Point();
            System.Drawing.Image f = GXUnit2.Properties.Resources.failed;
            System.Drawing.Image g = GXUnit2.Properties.Resources.ok;
            //Instance attributes
            ListResults = new List<DTTestSetResult>();
            // Image index 0 is the failed picture and 1 is the ok picture; update and
            // addChildrensTree depend on this order.
            treeView1.ImageList = new ImageList();
            treeView1.ImageList.Images.Add(f);
            treeView1.ImageList.Images.Add(g);

            // Predefine TestSetName label
            p.X = (370 - ("Test Set Name".Length * 5));
            p.Y = 10;
            label1.Location = p;
            this.Icon = GXUnit2.Properties.Resources.logo;

            // Predefine form's controls
            toolStripStatusLabel1.Text = "No selection";
            label1.Text = "Test Set Name";
            // Hiding the control box and the Exit button keeps the window open during a run;
            // lastExecution brings both back.
            this.ControlBox = false;
            this.button1.Visible = false;

            // Disable rename node treeview
            treeView1.LabelEdit = false;
        }

        public static OutturnResult getInstance() {
            // CanFocus needs the form to be visible and enabled, so a window that is closed,
            // hidden or not yet shown is replaced by a new one. Otherwise the same window is reset
            // to the state the constructor leaves, with emptied text boxes, and its earlier event
            // subscriptions stay in place.
            if (instance == null || !instance.CanFocus)
            {
                instance = new OutturnResult();
            }
            else
            {
                System.Drawing.Point p = new System.Drawing.Point();
                // Predefine TestSetName label
                p.X = (370 - ("Test Set Name".Length * 5));
                p.Y = 10;
                instance.label1.Location = p;
                // Clears the nodes and ListResults together, so the tree and the lookup list stay
                // in step.
                instance.treeView1.Nodes.Clear();
                instance.ListResults.Clear();
                instance.listBox1.Items.Clear();
                instance.textBox1.Text = "";
                instance.textBox2.Text = "";
                // Predefine form's controls
                instance.toolStripStatusLabel1.Text = "No selection";
                instance.label1.Text = "Test Set Name";
                instance.ControlBox = false;
                instance.button1.Visible = false;
            }

            return instance;
        }

        /// <summary>
        /// Any result other than OK, NOTEXECUTED included, gets the failed image. Sets that are not
        /// NORMAL get no child nodes, so their detail is reachable only through the parent node.
        /// The node's Text and Name are both the test set name.
        /// </summary>
        public void update(DTTestSetResult caseExecuted) {
            // Adding new PARENT node
            TreeNode newNode = new TreeNode(caseExecuted.getTestSetName());
            //Adding image to new PARENT node
            if (caseExecuted.getTestSetResult() == EnumResult.OK)
            {
                newNode.SelectedImageIndex = 1;
                newNode.ImageIndex = 1;
            }
            else
            {
                newNode.SelectedImageIndex = 0;
                newNode.ImageIndex = 0;
            }
            // Adding new CHILD node
            if (caseExecuted.getTestSetForm() == EnumTestSetForm.NORMAL)
            {
                addChildrensTree(caseExecuted, newNode);
            }
            // Save DataTestSet (PARENT)
            newNode.Name = caseExecuted.getTestSetName();
            // Save new PARENT node in treeview
            treeView1.Nodes.Add(newNode);
            // Save in "Data Base"
            ListResults.Add(caseExecuted);
        }

        /// <summary>
        /// Adds one child per test case, with the test case name as both text and key; as with the
        /// parent, any result but OK shows image 0.
        /// </summary>
        private void addChildrensTree(DTTestSetResult casesExecuted, TreeNode parent)
        {
            TreeNode subitem = null;
            foreach (DTTestCaseResult item in casesExecuted.getTestCaseResults())
            {
                //adding new CHILD node
                subitem = new TreeNode(item.getTestCaseName());
                subitem.Name = item.getTestCaseName();
                // Adding image to CHILD node
                if (item.getResult() == EnumResult.OK) {
                    subitem.SelectedImageIndex = 1;
                    subitem.ImageIndex = 1;
                } else {
                    subitem.SelectedImageIndex = 0;
                    subitem.ImageIndex = 0;
                } 
                // Save CHILD node
                parent.Nodes.Add(subitem);
            }
        }

        /// <summary>
        /// Called when the whole invocation has finished; makes the form closable through the Exit
        /// button or the control box.
        /// </summary>
        public void lastExecution() {
            button1.Visible = true;
            this.ControlBox = true;
        }

        /// <summary>
        /// Rebuilds the report for the chosen node. Level 0 is a test set, and any other level is a
        /// test case, because update adds children only one level deep. The list box is cleared
        /// first, so each selection shows only its own report.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            int level = e.Node.Level;
            string nameNode = e.Node.Text;
            System.Drawing.Point p = new System.Drawing.Point();

            // Clean log
            listBox1.Items.Clear();
            toolStripStatusLabel1.Text = "Selected node: " + nameNode;
            if (level == 0) //Selected PARENT node
            {
                // Obtaining data by test set name
                DTTestSetResult datosTestSet = this.obtainingDataTestSet(nameNode);

                // Name and position
                p.X = (370 - (nameNode.Length * 5));
                p.Y = 10;
                label1.Location = p;
                label1.Text = nameNode;
                // Predefine: UPT name, TestSetDescription and meesage title
                textBox1.Text = datosTestSet.getProcdureName();
                textBox2.Text = datosTestSet.getTestSetDescription();
                listBox1.Items.Add("The " + nameNode + "'s execution result was:");
                listBox1.Items.Add("");

                // Setting log (for the selected node)
                switch (datosTestSet.getTestSetResult())
                {
                    case EnumResult.FAILED:
                        // Normal test set
                        if (datosTestSet.getTestSetForm() == EnumTestSetForm.NORMAL) {
                        listBox1.Items.Add(">> At least one test case failed.");
                        } else
                        {// Test set only uses UPT
                            listBox1.Items.Add(">> At least one upt failed. Detail error");
                            listBox1.Items.Add("");
                            foreach (DTTestCaseResult testCase in datosTestSet.getTestCaseResults()) {
                                this.viewDetailOutputs(null, testCase.getUptOk(), testCase.getUptFailed(), true);
                            }
                        }

                        break;
                    case EnumResult.NOTEXECUTED:
                        listBox1.Items.Add(">> This TestSet will not be executed due to a mismatch with the tested Procedure.");

                        break;
                    case EnumResult.OK:
                        // Normal test set
                        if (datosTestSet.getTestSetForm() == EnumTestSetForm.NORMAL)
                        {
                            listBox1.Items.Add(">> All test cases executed successfully.");
                        }
                        else
                        { if (datosTestSet.getTestSetForm() == EnumTestSetForm.EMPTY)//Empty test set msg
                            {
                                listBox1.Items.Add(">> Test Set is empty.");
                            }
                            else {// Test set with UPT msg
                                listBox1.Items.Add(">> All upts executed successfully. Detail");
                                listBox1.Items.Add("");
                                foreach (DTTestCaseResult testCase in datosTestSet.getTestCaseResults())
                                {
                                    this.viewDetailOutputs(null, testCase.getUptOk(), testCase.getUptFailed(), true);
                                }
                            }
                        }

                        break;
                }
            }
            else { // Selected CHILD node
               // Get parent node
                string nameTestSet = e.Node.Parent.Text;
                // Obtaining data by test set name
                DTTestSetResult datosTestSet = this.obtainingDataTestSet(nameTestSet); // PARENT TestSet data
                DTTestCaseResult datosTestCase = this.obtainingDataTestCase(datosTestSet, nameNode);//CHILD TestSet data 

                // Name and position 
                p.X = (370 - (nameTestSet.Length * 5));
                p.Y = 10;
                label1.Location = p;
                label1.Text = nameTestSet;
                // Predefine: UPT name, TestSetDescription and meesage title
                textBox1.Text = datosTestSet.getProcdureName();
                // Here the second box shows the test case name, where the parent view shows the
                // test set description.
                textBox2.Text = datosTestCase.getTestCaseName();
                listBox1.Items.Add("The " + nameNode + "'s execution result was:");
                listBox1.Items.Add("");

                // Setting log (for the selected node)
                switch (datosTestCase.getResult())
                {
                    case EnumResult.FAILED:
                        listBox1.Items.Add(">> The test case failed, detailed error");
                        // FAILED and OK both print outputs; onlyUtps is false, so the UPT-only
                        // note is never added for a single test case.
                        this.viewDetailOutputs(datosTestCase.getOutputs(), datosTestCase.getUptOk(), datosTestCase.getUptFailed(), false);
                        break;
                    case EnumResult.NOTEXECUTED:
                        listBox1.Items.Add(">> The test case cannot be executed.");
                        break;
                    case EnumResult.OK:
                        listBox1.Items.Add(">> The execution was successful. Detailed outputs");
                        this.viewDetailOutputs(datosTestCase.getOutputs(), datosTestCase.getUptOk(), datosTestCase.getUptFailed(), false);
                        break;
                }
            }
        }

        /// <summary>
        /// Appends to listBox1 without clearing it, since the caller clears it first. Each output
        /// prints name, expected and obtained lines, with labels padded to 19 and values to 30
        /// characters; for example, 'Output's name:' has 14 characters and gets 5 spaces. Null
        /// lists are skipped.
        /// </summary>
        private void viewDetailOutputs(List<DTOutputParameter> outputs, List<string> uptOk, List<string> uptFailed, Boolean onlyUtps) {

            Boolean existsUtps = false; 
            listBox1.Items.Add("");
            // Clean and print DTOutputParameter
            if (outputs != null)
            {
                foreach (DTOutputParameter parameter in outputs)
                {
                    listBox1.Items.Add("Output's name:".PadRight(19, ' ') + parameter.getName().PadRight(30, ' '));
                    listBox1.Items.Add("Expected value:".PadRight(19, ' ') + parameter.getExpected().PadRight(30, ' '));
                    // The wrong-output mark appears only when the parameter failed and its
                    // expected value is not the literal 'Not Required', so a failed output that is
                    // not required prints plainly.
                    if (!parameter.getResult() && parameter.getExpected() != "Not Required")
                    {
                        listBox1.Items.Add("Obtained value:".PadRight(19, ' ') + parameter.getObtained().PadRight(30, ' ') + "\t(Wrong output detected)");
                    }
                    else {
                        listBox1.Items.Add("Obtained value:".PadRight(19, ' ') + parameter.getObtained().PadRight(30, ' '));
                    } 
                }
            }

            // Clean and print UPTs ok
            if (uptOk != null && uptOk.Count > 0) {
                existsUtps = true;
                listBox1.Items.Add("");
                listBox1.Items.Add(">> PVUs with successful outputs:");
                listBox1.Items.Add("");
                foreach (string pvu in uptOk) {
                    listBox1.Items.Add(pvu);
                }
            }

            // Clean and print UTPs failed
            if (uptFailed != null && uptFailed.Count > 0) {
                existsUtps = true;
                listBox1.Items.Add("");
                listBox1.Items.Add(">> PVUs with unsuccessful outputs:");
                listBox1.Items.Add("");
                foreach (string pvu in uptFailed) {
                    listBox1.Items.Add(pvu);
                }
            }

            // Used only by the set-level UPT views: when neither UPT list has an entry, this note
            // explains why no detail follows.
            if (onlyUtps && !existsUtps) {
                listBox1.Items.Add("");
                listBox1.Items.Add("Note: This TestSet only has UPTs and their execution was disabled by the user.");
            }          

            listBox1.Items.Add("");
        }

        /// <summary>
        /// Linear search by name. The match is copied into a new DTTestSetResult with the same
        /// values, sharing its test case list. With no match, it returns a placeholder named ''
        /// with result OK and null test case results.
        /// </summary>
        private DTTestSetResult obtainingDataTestSet(string nameTestSet) {
            DTTestSetResult testSetData = new DTTestSetResult("", " ", EnumResult.OK, " ", null, EnumTestSetForm.NORMAL);
            foreach (DTTestSetResult testSet in ListResults) {
                if (nameTestSet == testSet.getTestSetName()) {
                    testSetData = new DTTestSetResult(testSet.getTestSetName(), testSet.getTestSetDescription(), 
                            testSet.getTestSetResult(), testSet.getProcdureName(), testSet.getTestCaseResults(), testSet.getTestSetForm());
                    break;
                }
            }
            return testSetData;
        }
          
        private DTTestCaseResult obtainingDataTestCase(DTTestSetResult dataParent, string caseName)
        {
            // Returned when no case matches: result OK with null outputs and null UPT lists, all
            // of which viewDetailOutputs skips.
            DTTestCaseResult testCase = new DTTestCaseResult("", "", EnumResult.OK, null, null, null);
            foreach (DTTestCaseResult item in dataParent.getTestCaseResults())
            {
                if (caseName == item.getTestCaseName())
                {
                    testCase = new DTTestCaseResult(item.getTestCaseDescription(), item.getTestCaseName(), item.getResult(),
                                item.getOutputs(), item.getUptOk(), item.getUptFailed());
                    break;
                }
            }
            return testCase;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Reachable only after lastExecution makes the button visible.
            this.Close();
        }

        private void handleTestSetFinalizado(object sender, TestSetFinalizadoArgs e) {
            // e.Results holds one finished test set, so each event adds exactly one parent node.
            this.update(e.Results);
        }

        private void handleInvocacionFinalizada(object sender, TestSetFinalizadoArgs e)
        {
            this.lastExecution();
        }

        private void OutturnResult_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Removing a freshly built delegate works because delegates compare equal by
                // target and method. Without this, the shared manager would keep this form alive
                // and keep calling update on it.
                WebServiceManager.getInstance().TestSetFinalizado -= new EventHandler<TestSetFinalizadoArgs>(this.handleTestSetFinalizado);
                WebServiceManager.getInstance().InvocacionFinalizada -= new EventHandler<TestSetFinalizadoArgs>(this.handleInvocacionFinalizada);
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.button1 = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.LabelEdit = true;
            this.treeView1.Location = new System.Drawing.Point(6, 10);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(127, 283);
            this.treeView1.TabIndex = 2;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(519, 319);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 35;
            this.button1.Text = "Exit";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(156, 146);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(438, 147);
            this.listBox1.TabIndex = 32;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(377, 85);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(63, 13);
            this.label10.TabIndex = 31;
            this.label10.Text = "Description:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(153, 85);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 13);
            this.label2.TabIndex = 29;
            this.label2.Text = "Procedure:";
            // 
            // label1
            // 
            this.label1.AllowDrop = true;
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label1.Location = new System.Drawing.Point(292, 10);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(97, 24);
            this.label1.TabIndex = 27;
            this.label1.Text = "TestSet 1";
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.textBox1.Location = new System.Drawing.Point(218, 85);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(153, 20);
            this.textBox1.TabIndex = 36;
            // 
            // textBox2
            // 
            this.textBox2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.textBox2.Location = new System.Drawing.Point(441, 85);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(153, 20);
            this.textBox2.TabIndex = 37;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 348);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(606, 22);
            this.statusStrip1.TabIndex = 39;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(107, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // OutturnResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(606, 370);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.treeView1);
            this.MaximizeBox = false;
            this.Name = "OutturnResult";
            this.Text = "GXUnit report";
            this.Load += new System.EventHandler(this.OutturnResult_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
