/*
 * Lets the user pick a date range, fetch the logged test-set runs in it through the GX component,
 * and browse them in three linked grids. search_Click fills the test-set grid and resets the two
 * cursors, testSetActual and testCaseActual. Every navigation handler moves those cursors before
 * calling showCurrentTestSet or showCurrentTestCase. showCurrentTestSet rebuilds the procedure
 * grid and the test-case grid for the current set, then calls showCurrentTestCase, which fills the
 * per-case result grid. Only sets whose Level is "long" carry test-case detail; for any other
 * level the detail grids stay disabled and empty.
 */
using System;
using System.Drawing;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework;
using Artech.Elderen.Common;

using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.GXComponent;

namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{
  public partial class LogViewer : Form
  {
    // The bold and regular row fonts are made once and shared by the rows of both grids.
    private readonly Font boldRowFont = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
    private readonly Font regularRowFont = new Font("Microsoft Sans Serif", 8, FontStyle.Regular);

    /// <summary>
    /// Sets the window icon and an empty log before the controls are built, so the log is not null
    /// before the first search and count checks see zero sets.
    /// </summary>
    public LogViewer ()
    {
      Icon = Properties.Resources.logo;

      log = new DTLog(new Collection<DTTestSetLog>());

      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

    }

    /// <summary>
    /// Moves one test set back, stopping at the first. The case cursor resets only when the set
    /// actually changes, and the view is redrawn either way.
    /// </summary>
    private void previousTestSet_Click(object sender, System.EventArgs e)
    {
      if (testSetActual > 0)
      {
        testSetActual--;
        testCaseActual = 0;

      }
      showCurrentTestSet();
    }

    /// <summary>
    /// Moves one test set forward, bounded by Count - 1. With three sets, indices run 0 to 2, so
    /// clicking Next at 2 leaves the cursor at 2.
    /// </summary>
    private void nextTestSet_Click(object sender, System.EventArgs e)
    {
      if (testSetActual < log.TestSets.Count - 1)
      {
        testSetActual++;
        testCaseActual = 0;
      }
      showCurrentTestSet();
    }

    private void exit_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Only "long" sets have a test-case list to step through; for any other level the click does
    /// nothing.
    /// </summary>
    private void previousTestCase_Click(object sender, System.EventArgs e)
    {
      if (log.TestSets[testSetActual].Level == "long")
      {
        if (testCaseActual > 0)
        {
          testCaseActual--;
        }
        showCurrentTestCase();
      }
    }

    private void nextTestCase_Click(object sender, System.EventArgs e)
    {
      if (log.TestSets[testSetActual].Level == "long")
      {
        // The bound is the current set's case count minus one, so with four cases the cursor tops
        // out at 3.
        if (testCaseActual < ((DTTestSetLongLog) log.TestSets[testSetActual]).TestCaseSet.Count - 1)
        {
          testCaseActual++;
        }
        showCurrentTestCase();
      }
    } 

    private void search_Click(object sender, System.EventArgs e)
    {

      // Clearing the test-set rows first makes each search replace the earlier results rather than
      // append to them.
      testSetGrid.Rows.Clear();
      testSetGrid.Enabled = true;

      // Compares calendar dates only, ignoring time of day. A start date after the end date clears
      // every detail grid, turns off all navigation and shows a warning instead of running the
      // query.
      if (dateIni.Value.Date.CompareTo(dateEnd.Value.Date) == 1)
      {
        log = null;

        testCaseInfoGrid.Enabled = false;
        PVUgrid.Enabled = false;
        PVUgrid.Rows.Clear();
        testCaseGrid.Rows.Clear();
        testCaseGrid.Columns.Clear();
        testCaseGrid.Enabled = false;
        previousTestCase.Enabled = false;
        nextTestCase.Enabled = false;
        previousTestSet.Enabled = false;
        nextTestSet.Enabled = false;

        MessageBox.Show("The initial date is later than the final date", "Invalid date range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else
      {
        log = iGXComponent.getDTLogByDate(dateIni.Value, dateEnd.Value);

        int length = log.TestSets.Count;
        for (int i = 0; i < length; i++)
        {
          // Builds one row per test set, in the same order as the ten designer columns: name,
          // description, date, result, success percentage, duration, procedure, then the OK, error
          // and not-executed counts. Row index i therefore equals the test-set index that the
          // cursors use.
          string[] row = new string[] { log.TestSets[i].Name, log.TestSets[i].Description, log.TestSets[i].Result.Date, (log.TestSets[i].Result.Result).ToString(), (log.TestSets[i].Result.SuccessPercentage).ToString(), (log.TestSets[i].Result.ExecutionTime).ToString(), log.TestSets[i].ProcedureName, log.TestSets[i].Result.SuccessfulCases.ToString(), log.TestSets[i].Result.ErrorCases.ToString(), log.TestSets[i].Result.NotExecutedCases.ToString() };
          testSetGrid.Rows.Add(row);
        }

        // A new search always starts at the first set and its first case.
        testSetActual = 0;
        testCaseActual = 0;
        showCurrentTestSet();
      }
    }

    /// <summary>
    /// Redraws everything below the test-set grid for the set at testSetActual. The old rows of all
    /// three detail grids are cleared first, so switching sets never mixes their data.
    /// </summary>
    public void showCurrentTestSet()
    {

      PVUgrid.Rows.Clear();
      testCaseInfoGrid.Rows.Clear();
      testCaseGrid.Rows.Clear();

      groupBox1.Text = "TestSet Information";
      groupBox2.Text = "TestCase Information";

      // The Previous and Next set buttons follow the cursor's position. With a single set both are
      // off, and with no sets both are off too.
      if (log.TestSets.Count > 0)
      {
        testSetGrid.Rows[testSetActual].Selected = true;
        if (testSetActual == log.TestSets.Count - 1) nextTestSet.Enabled = false;
        else nextTestSet.Enabled = true;
        if (testSetActual == 0) previousTestSet.Enabled = false;
        else previousTestSet.Enabled = true;
      }
      else
      {
        previousTestSet.Enabled = false;
        nextTestSet.Enabled = false;
      }

      // The test-case columns are hidden by default and shown again only for a "long" set, so a
      // set of another level never shows the previous set's headers.
      for (int j = 0; j < testCaseGrid.Columns.Count; j++)
        testCaseGrid.Columns[j].Visible = false;

      if (log.TestSets.Count > 0 && log.TestSets[testSetActual].Level == "long")
      {
        PVUgrid.Enabled = true;
        groupBox1.Text = "TestSet Information: " + log.TestSets[testSetActual].Name;

        for (int j = 0; j < testCaseGrid.Columns.Count; j++)
          testCaseGrid.Columns[j].Visible = true;


        // Both case buttons are switched on here and then narrowed by showCurrentTestCase to the
        // cursor's actual position.
        previousTestCase.Enabled = true;
        nextTestCase.Enabled = true;

        int pvuCount = ((DTTestSetLongLog)log.TestSets[testSetActual]).PVUSet.Count;

        for (int j = 0; j < pvuCount; j++)
        {
          string[] row = { ((DTTestSetLongLog)log.TestSets[testSetActual]).PVUSet[j].Name, ((DTTestSetLongLog)log.TestSets[testSetActual]).PVUSet[j].Description };
          PVUgrid.Rows.Add(row);
        }


        if (((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet.Count > 0)
        {
          // A set whose only case is flagged TestSetEmpty is treated like one with no cases: its
          // grids stay empty and the case buttons are disabled.
          if (((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet.Count > 1 || !((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].TestSetEmpty)
          {
            testCaseInfoGrid.Enabled = true;
            testCaseGrid.Enabled = true;

            // The column layout comes from the first case alone. Every case in the set is
            // therefore expected to have the same number of inputs, expected outputs and real
            // outputs as case 0.
            int inputCount = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].Inputs.Count;
            int expectedOutputCount = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].ExpectedOutputs.Count;
            int realOutputCount = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].RealOutputs.Count;

            // Three fixed columns come before the value columns. For example, 2 inputs, 1 expected
            // and 1 real output give 7 columns: 0 to 2 are fixed, 3 and 4 hold Input 1 and 2, 5
            // holds Expected Output 1 and 6 holds Real Output 1.
            testCaseGrid.ColumnCount = 3 + inputCount + expectedOutputCount + realOutputCount;

            testCaseGrid.Columns[0].Name = "Test Case Id";
            testCaseGrid.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            testCaseGrid.Columns[1].Name = "Description";
            testCaseGrid.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            testCaseGrid.Columns[2].Name = "Result";
            testCaseGrid.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

            // Each group's headers are numbered from 1 by subtracting the group's start offset.
            // The tooltip carries the parameter's name and type, taken from case 0.
            for (int j = 3; j < 3 + inputCount; j++)
            {
              testCaseGrid.Columns[j].Name = "Input " + (j - 2);
              testCaseGrid.Columns[j].ToolTipText = "Name: " + ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].Inputs[j - 3].Name + "\nType: " + ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].Inputs[j - 3].Type;
              testCaseGrid.Columns[j].MinimumWidth = 70;
              testCaseGrid.Columns[j].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            for (int j = 3 + inputCount; j < 3 + inputCount + expectedOutputCount; j++)
            {
              testCaseGrid.Columns[j].Name = "Expected Output " + (j - inputCount - 2);
              testCaseGrid.Columns[j].ToolTipText = "Name: " + ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].ExpectedOutputs[j - 3 - inputCount].Name + "\nType: " + ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].ExpectedOutputs[j - 3 - inputCount].Type;
              testCaseGrid.Columns[j].MinimumWidth = 120;
              testCaseGrid.Columns[j].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            for (int j = 3 + inputCount + expectedOutputCount; j < 3 + inputCount + expectedOutputCount + realOutputCount; j++)
            {
              testCaseGrid.Columns[j].Name = "Real Output " + (j - inputCount - expectedOutputCount - 2);
              testCaseGrid.Columns[j].ToolTipText = "Name: " + ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].RealOutputs[j - 3 - inputCount - expectedOutputCount].Name + "\nType: " + ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[0].RealOutputs[j - 3 - inputCount - expectedOutputCount].Type;
              testCaseGrid.Columns[j].MinimumWidth = 100;
              testCaseGrid.Columns[j].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Each row lists one case: its id, description and result, then its values in the same
            // input, expected, real order as the headers.
            for (int i = 0; i < ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet.Count; i++)
            {
              string[] rowText = new string[3 + inputCount + expectedOutputCount + realOutputCount];
              rowText[0] = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].Name;
              rowText[1] = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].Description;
              rowText[2] = (((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].Result).ToString();


              for (int j = 3; j < 3 + inputCount; j++)
                rowText[j] = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].Inputs[j - 3].Value;
              for (int j = 3 + inputCount; j < 3 + inputCount + expectedOutputCount; j++)
                rowText[j] = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].ExpectedOutputs[j - 3 - inputCount].Value;
              for (int j = 3 + inputCount + expectedOutputCount; j < 3 + inputCount + expectedOutputCount + realOutputCount; j++)
                rowText[j] = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].RealOutputs[j - 3 - inputCount - expectedOutputCount].Value;

              testCaseGrid.Rows.Add(rowText);
              // The result sets the colour of the whole row. The selection colours are set equal
              // to the row colours so a selected row keeps its colour, and the SelectionChanged
              // handler's bold font marks the selection instead. Results other than these three
              // keep the grid's default style.
              if (((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].Result == DTTestCaseEnumResult.Fail)
              {
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.BackColor = Color.IndianRed;
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.ForeColor = Color.White;
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.SelectionBackColor = Color.IndianRed;
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.SelectionForeColor = Color.White;
              }
              else if (((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].Result == DTTestCaseEnumResult.OK)
              {
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.BackColor = Color.FromArgb(192, 255, 192);
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.ForeColor = Color.Black;
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.SelectionBackColor = Color.FromArgb(192, 255, 192);
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.SelectionForeColor = Color.Black;
              }
              else if (((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].Result == DTTestCaseEnumResult.NotExecuted)
              {
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.BackColor = Color.FromArgb(224, 224, 224);
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.ForeColor = Color.Black;
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.SelectionBackColor = Color.FromArgb(224, 224, 224);
                testCaseGrid.Rows[testCaseGrid.RowCount - 1].DefaultCellStyle.SelectionForeColor = Color.Black;
              }

              // Pairs the j-th expected output with the j-th real output. When the expected value
              // is "Not Required", both cells are greyed; a cell's own style takes precedence over
              // the row's default style.
              for (int j = 0; j < realOutputCount; j++)
              {
                string realValue = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[i].ExpectedOutputs[j].Value;
                int ColPosReal = j + 3 + inputCount + expectedOutputCount;
                int ColPosExpc = j + 3 + inputCount;

                if (realValue == "Not Required")
                {
                  testCaseGrid.Rows[testCaseGrid.RowCount - 1].Cells[ColPosReal].Style.BackColor = Color.FromArgb(224, 224, 224);
                  testCaseGrid.Rows[testCaseGrid.RowCount - 1].Cells[ColPosReal].Style.ForeColor = Color.Black;
                  testCaseGrid.Rows[testCaseGrid.RowCount - 1].Cells[ColPosExpc].Style.BackColor = Color.FromArgb(224, 224, 224);
                  testCaseGrid.Rows[testCaseGrid.RowCount - 1].Cells[ColPosExpc].Style.ForeColor = Color.Black;
                }
              }

            }
          }
          else
          {
            previousTestCase.Enabled = false;
            nextTestCase.Enabled = false;
          }

          // Runs for any set with at least one case, including one marked empty, and recomputes
          // the case buttons and the info grid for testCaseActual.
          showCurrentTestCase();
        }
        else
        {
          previousTestCase.Enabled = false;
          nextTestCase.Enabled = false;
        }
      }
      else
      {
        testCaseInfoGrid.Enabled = false;
        PVUgrid.Enabled = false;
        testCaseGrid.Enabled = false;
        previousTestCase.Enabled = false;
        nextTestCase.Enabled = false;
      }
    }

    /// <summary>
    /// Shows the PVU results of the case at testCaseActual in the info grid. It also syncs the
    /// test-case grid's selection and the case buttons to that case.
    /// </summary>
    public void showCurrentTestCase()
    {
      if (((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet.Count > 0)
      {
        testCaseInfoGrid.Rows.Clear();

        // The test-case grid can be empty while the set still has a case, as with a lone
        // empty-marked case, so selecting a row is skipped then.
        if (testCaseGrid.Rows.Count > 0)
        {
          testCaseGrid.Rows[testCaseActual].Selected = true;
        }
        // Next is off on the last case and Previous is off on the first, so a single case disables
        // both.
        if (testCaseActual == ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet.Count - 1) nextTestCase.Enabled = false;
        else nextTestCase.Enabled = true;
        if (testCaseActual == 0) previousTestCase.Enabled = false;
        else previousTestCase.Enabled = true;

        if (log.TestSets[testSetActual].Level == "long")
        {
          int count = ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[testCaseActual].PVUResults.Count;

          groupBox2.Text = "TestCase Information: " + ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[testCaseActual].Name;


          for (int i = 0; i < count; i++)
          {
            string[] row = { ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[testCaseActual].PVUResults[i].Name, ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[testCaseActual].PVUResults[i].Message, ((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[testCaseActual].PVUResults[i].Result };
            testCaseInfoGrid.Rows.Add(row);

            // Results are matched as exact strings: "false" is shown red, "true" green, and any
            // other text keeps the grid's default style.
            if (((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[testCaseActual].PVUResults[i].Result == "false")
            {
              testCaseInfoGrid.Rows[testCaseInfoGrid.RowCount - 1].DefaultCellStyle.BackColor = Color.IndianRed;
              testCaseInfoGrid.Rows[testCaseInfoGrid.RowCount - 1].DefaultCellStyle.ForeColor = Color.White;
              testCaseInfoGrid.Rows[testCaseInfoGrid.RowCount - 1].DefaultCellStyle.SelectionBackColor = Color.IndianRed;
              testCaseInfoGrid.Rows[testCaseInfoGrid.RowCount - 1].DefaultCellStyle.SelectionForeColor = Color.White;
            }
            else if (((DTTestSetLongLog)log.TestSets[testSetActual]).TestCaseSet[testCaseActual].PVUResults[i].Result == "true")
            {
              testCaseInfoGrid.Rows[testCaseInfoGrid.RowCount - 1].DefaultCellStyle.BackColor = Color.FromArgb(192, 255, 192);
              testCaseInfoGrid.Rows[testCaseInfoGrid.RowCount - 1].DefaultCellStyle.ForeColor = Color.Black;
              testCaseInfoGrid.Rows[testCaseInfoGrid.RowCount - 1].DefaultCellStyle.SelectionBackColor = Color.FromArgb(192, 255, 192);
              testCaseInfoGrid.Rows[testCaseInfoGrid.RowCount - 1].DefaultCellStyle.SelectionForeColor = Color.Black;
            }
          }
        }

      }

    }

    /// <summary>
    /// Clicking a test-set row makes that set current and starts at its first case. The header row
    /// reports index -1 and is ignored.
    /// </summary>
    private void testSetGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex != -1)
      {
        testSetActual = e.RowIndex;
        testCaseActual = 0;
        showCurrentTestSet();
      }
    }

    /// <summary>
    /// Clicking a case row moves the case cursor only for a "long" set, then redraws just the info
    /// grid.
    /// </summary>
    private void testCaseGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex != -1)
      {
        if (log.TestSets[testSetActual].Level == "long")
        {
          testCaseActual = e.RowIndex;

          showCurrentTestCase();
        }
      }
    }

    /// <summary>
    /// Bolds the selected row and resets every other row to regular. This is how the selection
    /// shows, since each row's selection colours match its own colours.
    /// </summary>
    private void testCaseGrid_SelectionChanged(object sender, EventArgs e)
    {
      foreach (DataGridViewRow row in testCaseGrid.Rows)
      {
        if (row.Selected)
        {
          row.DefaultCellStyle.Font = boldRowFont;
        }
        else
        {
          row.DefaultCellStyle.Font = regularRowFont;
        }
      }
    }

    /// <summary>
    /// Applies the same bolding as the test-case grid to the PVU result rows.
    /// </summary>
    private void testCaseInfoGrid_SelectionChanged(object sender, EventArgs e)
    {
      foreach (DataGridViewRow row in testCaseInfoGrid.Rows)
      {
        if (row.Selected)
        {
          row.DefaultCellStyle.Font = boldRowFont;
        }
        else
        {
          row.DefaultCellStyle.Font = regularRowFont;
        }
      }
    }
  }

}
