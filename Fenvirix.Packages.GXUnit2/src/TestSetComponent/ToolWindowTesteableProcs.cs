/*
 * Dockable tool window that lists tested procedures as tree nodes, each with a child node per test
 * set. loadTestSets rebuilds the tree whenever the control's visibility changes, the current KB
 * changes or Refresh is pressed. Run collects the text of every checked test-set node, shows the
 * results window, and passes the names with the Force build flag to the web service manager.
 * Delete removes the selected procedure, or the parent procedure of a selected test set, through
 * the component. It then reports any failure in the Output window and reloads the tree.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Services;
using Artech.Core.UI.ToolWindows;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.GXComponent;

namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{
    /// <summary>
    /// Tool window of the tested procedures with their test sets. The checked test sets are run
    /// through the web service and their results shown in OutturnResult; a tested procedure can be
    /// deleted together with its test sets.
    /// </summary>
    public class ToolWindowTesteableProcs : UserControl, IToolWindow
    {
        public static Guid guid = new Guid("6a0f4d1e-3c52-4f0b-9d8e-2b7a9c41e5d3");

        private TreeView treeTestSets;
        private Button buttonRun;
        private Button buttonRefresh;
        private Button buttonDelete;
        private CheckBox checkForceBuild;
        private FlowLayoutPanel panelButtons;

        public ToolWindowTesteableProcs()
        {
            InitializeComponent();
            ToolName = "Test Sets";
        }

        private void InitializeComponent()
        {
            this.treeTestSets = new TreeView();
            this.panelButtons = new FlowLayoutPanel();
            this.buttonRun = new Button();
            this.buttonRefresh = new Button();
            this.buttonDelete = new Button();
            this.checkForceBuild = new CheckBox();

            this.treeTestSets.Name = "treeTestSets";
            this.treeTestSets.CheckBoxes = true;
            this.treeTestSets.Dock = DockStyle.Fill;
            this.treeTestSets.AfterCheck += new TreeViewEventHandler(treeTestSets_AfterCheck);

            this.buttonRun.Name = "buttonRun";
            this.buttonRun.Text = "Run";
            this.buttonRun.Click += new EventHandler(buttonRun_Click);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.Click += new EventHandler(buttonRefresh_Click);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Text = "Delete procedure";
            this.buttonDelete.AutoSize = true;
            this.buttonDelete.Click += new EventHandler(buttonDelete_Click);
            this.checkForceBuild.Name = "checkForceBuild";
            this.checkForceBuild.Text = "Force build";

            this.panelButtons.Dock = DockStyle.Top;
            this.panelButtons.AutoSize = true;
            this.panelButtons.Controls.AddRange(new Control[] { buttonRun, buttonRefresh, buttonDelete, checkForceBuild });

            this.Controls.Add(this.treeTestSets);
            this.Controls.Add(this.panelButtons);
            this.Name = "ToolWindowTesteableProcs";
            this.Size = new System.Drawing.Size(250, 300);
            this.VisibleChanged += new EventHandler(buttonRefresh_Click);
            UIServices.KB.Changed += new EventHandler(buttonRefresh_Click);
        }

        public Guid Id
        {
            get { return guid; }
        }

        public string ToolName { get; set; }

        /// <summary>
        /// One node per tested procedure, holding a node per test set of that procedure.
        /// </summary>
        public void loadTestSets()
        {
            // The tree is cleared first, so it stays empty while no model is open.
            treeTestSets.Nodes.Clear();
            if (UIServices.KB.CurrentModel == null)
                return;
            IGXComponent component = Factory.getInstance().getIGXComponent();
            foreach (DTTestSetProc testSetProc in component.retrieveTestSetProc())
            {
                // A test set whose procedure is not chosen yet has nothing to run.
                if (testSetProc.getProcedureId() == -1)
                    continue;
                string procedureName = component.retrieveProcedureData(testSetProc.getProcedureId()).getProcedureName();
                // Procedure nodes are keyed by procedure name. For example, sets A and B both tied
                // to procedure 7, named P, give one node P with children A and B.
                TreeNode procedureNode = treeTestSets.Nodes[procedureName];
                if (procedureNode == null)
                    procedureNode = treeTestSets.Nodes.Add(procedureName, procedureName);
                procedureNode.Nodes.Add(testSetProc.getTestSetName(), testSetProc.getTestSetName());
            }
            treeTestSets.ExpandAll();
        }

        private void treeTestSets_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Checking a procedure checks all its test sets.
            if (e.Action != TreeViewAction.Unknown)
                foreach (TreeNode child in e.Node.Nodes)
                    child.Checked = e.Node.Checked;
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            loadTestSets();
        }

        private void buttonRun_Click(object sender, EventArgs e)
        {
            // Only second-level nodes are read. A checked procedure node counts only through the
            // children its check cascaded to.
            Collection<string> names = new Collection<string>();
            foreach (TreeNode procedureNode in treeTestSets.Nodes)
                foreach (TreeNode testSetNode in procedureNode.Nodes)
                    if (testSetNode.Checked)
                        names.Add(testSetNode.Text);

            OutturnResult result = OutturnResult.getInstance();
            result.Show();
            WebServiceManager.getInstance().execute(names, checkForceBuild.Checked);
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            TreeNode node = treeTestSets.SelectedNode;
            if (node == null)
                return;
            // A selected test-set node is replaced by its procedure, because deletion works on
            // procedure names.
            if (node.Parent != null)
                node = node.Parent;
            try
            {
                Factory.getInstance().getIGXComponent().deleteProcedure(node.Text);
            }
            catch (Exception ex)
            {
                // Output is cleared so that only this error shows.
                CommonServices.Output.Clear();
                CommonServices.Output.AddErrorLine(ex.Message);
                ToolWindows.Output.MakeVisible();
            }
            // The tree is reloaded even after a failure, so it matches what remains.
            loadTestSets();
        }
    }
}
