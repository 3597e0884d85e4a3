/*
 * Saves a fixed run of three test sets through the log component at each log level and reads back
 * the day's log. The file also checks where logs are stored and drives the log viewer over copies
 * of a saved log file. Logs go to the current KB's log folder by default, so a test opens a fresh
 * KB copy when it needs an empty log. SaveAt calls made without reopening are read back together.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Services;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.GXComponent;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Xunit;

namespace Elderen.Tests
{
    public class LogTests
    {
        /// <summary>
        /// Every case has inputs A=2 and B=3 and one CheckAdd result; its message depends on
        /// whether pvu is the string true.
        /// </summary>
        private static DTTestCaseLog Case(string name, DTTestCaseEnumResult result, string real, string expected, string pvu)
        {
            return new DTTestCaseLog(name, "Empty", false, result,
                new Collection<DTParamLog> { new DTParamLog("A", "NUMERIC(4.0)", "2"), new DTParamLog("B", "NUMERIC(4.0)", "3") },
                new Collection<DTParamLog> { new DTParamLog("Sum", "NUMERIC(5.0)", real) },
                new Collection<DTParamLog> { new DTParamLog("Sum", "NUMERIC(5.0)", expected) },
                new Collection<DTPVUResultLog> { new DTPVUResultLog("CheckAdd", pvu, pvu == "true" ? "Succesfull" : "The Procedure 'CheckAdd' Fail") });
        }

        private static DTTestSetLongLog Set(string name, DTTestSetEnumResult result, params DTTestCaseLog[] cases)
        {
            return new DTTestSetLongLog(name, name + " description", "Add",
                new DTTestSetResultLog(result, "50.0%", "1.000 ms", "01/02/2025 10:00:00", "1", "1", "0"),
                new Collection<DTPVULog> { new DTPVULog("CheckAdd", "sum not below A") }, new Collection<DTTestCaseLog>(cases));
        }

        private static DTLog Run()
        {
            // Failing holds a passing Caso1 and a failing Caso2 (real 5, expected 6), and Skipped
            // has no cases.
            return new DTLog(new Collection<DTTestSetLog>
            {
                Set("Passing", DTTestSetEnumResult.OK, Case("Caso1", DTTestCaseEnumResult.OK, "5", "5", "true")),
                Set("Failing", DTTestSetEnumResult.Fail, Case("Caso1", DTTestCaseEnumResult.OK, "5", "5", "true"), Case("Caso2", DTTestCaseEnumResult.Fail, "5", "6", "false")),
                Set("Skipped", DTTestSetEnumResult.NotExecuted),
            });
        }

        /// <summary>Saves a run at a log level and reads back today's log: "name:level:cases" per set.</summary>
        private static string[] SaveAt(string level)
        {
            // The level is set on the shared configuration instance and restored in finally, even
            // if saving throws.
            ConfigurationLogLevel.getInstance().LogLevelStorage = level;
            try
            {
                LogComponent.getInstance().saveTestSetLog(Run());
            }
            finally
            {
                ConfigurationLogLevel.getInstance().LogLevelStorage = "Only errors";
            }
            DTLog log = LogComponent.getInstance().getDTLogByDate(DateTime.Today, DateTime.Today);
            // Only long entries carry case names; a short entry ends in an empty field, as in
            // Failing:short:.
            return log.TestSets.Select(s => s.Name + ":" + s.Level + ":" + (s is DTTestSetLongLog ? string.Join(",", ((DTTestSetLongLog)s).TestCaseSet.Select(c => c.Name)) : "")).ToArray();
        }

        [Fact]
        public void EachLogLevelWritesItsTestSets()
        {
            Host.OpenSampleKB();
            Assert.Empty(SaveAt("No log"));
            Assert.Equal(new[] { "Failing:short:", "Skipped:short:" }, SaveAt("Only errors (Quiet)"));
            // With a fresh, empty log, Only errors lists in long form only the failing case Caso2
            // of Failing.
            Host.OpenSampleKB();
            Assert.Equal(new[] { "Failing:long:Caso2", "Skipped:long:" }, SaveAt("Only errors"));
            Host.OpenSampleKB();
            Assert.Equal(new[] { "Passing:short:", "Failing:short:", "Skipped:short:" }, SaveAt("Everything (Quiet)"));
            // No reopen comes before this call, so the read-back holds the three short entries of
            // the quiet save ahead of the three long ones.
            Assert.Equal(new[] { "Passing:short:", "Failing:short:", "Skipped:short:", "Passing:long:Caso1", "Failing:long:Caso1,Caso2", "Skipped:long:" }, SaveAt("Everything"));
        }

        [Fact]
        public void TheLogStoragePathIsTheKBsLogFolderUnlessTheUserSetsOne()
        {
            KBModel model = Host.OpenSampleKB();
            string path = LogComponent.getInstance().getLogStoragePath();
            // By default the path is the KB folder plus /log. It must exist after the call and
            // match the model property.
            Assert.Equal(UIServices.KB.CurrentKB.Location + "/log", path);
            Assert.True(Directory.Exists(path));
            Assert.Equal(path, model.GetPropertyValue<string>("Log Storage Path"));

            string mine = Path.Combine(UIServices.KB.CurrentKB.Location, "my", "logs");
            UIServices.KB.CurrentModel.SetPropertyValue("Log Storage Path", mine);
            Assert.Equal(mine, LogComponent.getInstance().getLogStoragePath());
            Assert.True(Directory.Exists(mine));
        }

        private static string LogFile(DateTime day)
        {
            // Year and month folders are not zero-padded, so day 7 of month 4 gives
            // <year>/4/log_7-4-<year>.xml. The folder is created so that copies can be written
            // into it.
            string folder = Path.Combine(LogComponent.getInstance().getLogStoragePath(), day.Year.ToString(), day.Month.ToString());
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "log_" + day.Day + "-" + day.Month + "-" + day.Year + ".xml");
        }

        private static T Find<T>(Control parent, string name) where T : Control { return (T)parent.Controls.Find(name, true).Single(); }

        [Fact]
        public void TheLogViewerSearchesADateRangeAndStepsThroughSetsAndCases()
        {
            Host.OpenSampleKB();
            SaveAt("Everything");
            string today = LogFile(DateTime.Today);
            // Three of these days fall inside the searched range and one lies a day past its end,
            // so the nine rows expected below match three files of three sets each.
            foreach (DateTime day in new[] { new DateTime(2024, 12, 31), new DateTime(2025, 1, 1), new DateTime(2025, 2, 28), new DateTime(2025, 3, 2) })
                File.Copy(today, LogFile(day));

            LogViewer viewer = new LogViewer();
            viewer.Show();
            DataGridView sets = Find<DataGridView>(viewer, "testSetGrid");
            DataGridView cases = Find<DataGridView>(viewer, "testCaseGrid");
            DataGridView pvus = Find<DataGridView>(viewer, "PVUgrid");
            Find<DateTimePicker>(viewer, "dateIni").Value = new DateTime(2024, 12, 31);
            Find<DateTimePicker>(viewer, "dateEnd").Value = new DateTime(2025, 3, 1);
            Find<Button>(viewer, "search").PerformClick();
            Assert.Equal(9, sets.Rows.Count);
            Assert.Equal(new[] { "Passing", "Passing description", "01/02/2025 10:00:00", "OK", "50.0%", "1.000 ms", "Add", "1", "1", "0" },
                sets.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));

            // Stepping to Failing fills the case grid. A row lists the name, the second
            // constructor value, the result, inputs A and B, and then expected 6 before real 5.
            Find<Button>(viewer, "nextTestSet").PerformClick();
            Assert.Equal(new[] { "Caso1", "Caso2" }, cases.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
            Assert.Equal(new[] { "Caso2", "Empty", "Fail", "2", "3", "6", "5" }, cases.Rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.Equal("CheckAdd", pvus.Rows[0].Cells[0].Value);
            // The last case shows its CheckAdd failure and disables the next button; stepping back
            // shows the first case's true.
            Find<Button>(viewer, "nextTestCase").PerformClick();
            DataGridView caseInfo = Find<DataGridView>(viewer, "testCaseInfoGrid");
            Assert.Equal(new object[] { "CheckAdd", "The Procedure 'CheckAdd' Fail", "false" }, caseInfo.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.False(Find<Button>(viewer, "nextTestCase").Enabled);
            Find<Button>(viewer, "previousTestCase").PerformClick();
            Assert.Equal("true", caseInfo.Rows[0].Cells[2].Value);

            // A start after the end is refused with one message, and the set grid is emptied.
            Find<DateTimePicker>(viewer, "dateIni").Value = new DateTime(2025, 3, 2);
            Find<DateTimePicker>(viewer, "dateEnd").Value = new DateTime(2025, 3, 1);
            Assert.Equal("The initial date is later than the final date", Dialogs.Acknowledge(() => Find<Button>(viewer, "search").PerformClick()).Single());
            Assert.Equal(0, sets.Rows.Count);
            Assert.False(Find<Button>(viewer, "nextTestSet").Enabled);
            viewer.Close();
        }

        [Fact]
        public void AQuietLogShowsNoCaseDetail()
        {
            Host.OpenSampleKB();
            // A quiet log holds short entries only, so three sets are listed while case detail
            // stays disabled.
            SaveAt("Everything (Quiet)");
            LogViewer viewer = new LogViewer();
            viewer.Show();
            Find<Button>(viewer, "search").PerformClick();
            Assert.Equal(3, Find<DataGridView>(viewer, "testSetGrid").Rows.Count);
            Assert.False(Find<DataGridView>(viewer, "testCaseGrid").Enabled);
            Assert.False(Find<Button>(viewer, "nextTestCase").Enabled);
            viewer.Close();
        }
    }
}
