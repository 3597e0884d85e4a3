/*
 * Reads and writes per-day XML test logs under a storage folder laid out as
 * year/month/log_day-month-year.xml. getDTLogByDate walks that tree over a date range and merges
 * every day's test sets into one DTLog, while saveTestSetLog uses the configured level to decide
 * whether today's run is written, creating the month folder first. Both take the folder from
 * GXComponentController and do the file work through XMLComponent. getLogStoragePath resolves the
 * folder from a property of the current KB's working model, and getLogLevelStorage maps the
 * configured text to EnumLogLevel.
 */
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Properties;
using Fenvirix.Packages.GXUnit2.DataTypes;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.XPath;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    public class LogComponent
    {
        private static LogComponent instance = null;

        /// <summary>
        /// Lazily creates the single instance on the first call; every later call returns that same
        /// object.
        /// </summary>
        public static LogComponent getInstance()
        {
            if (instance == null)
                instance = new LogComponent();
            return instance;
        }

        private LogComponent() { }

        /// <summary>
        /// Visits each year from the start year to the end year. The first year begins at the start
        /// month, the last ends at the end month, and years between span 1 to 12, so start month 11
        /// and end month 2 of the next year scan months 11-12, then 1-2. Days are trimmed the same
        /// way, but only in the exact first and last month. An end earlier than the start runs no
        /// loop and yields an empty DTLog, never null.
        /// </summary>
        public DTLog getDTLogByDate(DateTime dateIni, DateTime dateEnd) {
            // Forzando formato Y-M-D
            int ini_day = int.Parse(dateIni.Day.ToString());
            int ini_month = int.Parse(dateIni.Month.ToString());
            int ini_year = int.Parse(dateIni.Year.ToString());
            int end_day = int.Parse(dateEnd.Day.ToString());
            int end_month = int.Parse(dateEnd.Month.ToString());
            int end_year = int.Parse(dateEnd.Year.ToString());
            // Obtener fichero de log por dia
            DTLog result = new DTLog(new System.Collections.ObjectModel.Collection<DTTestSetLog>());
            char delimiter = Path.AltDirectorySeparatorChar;
            String pivot = delimiter.ToString();
            String logFolderPath = GXComponentController.getInstance().getLogStoragePath();
            //Hay que añadir el delimitador si para seguir la misma sintaxis, puesto que el valor de la propiedad puede no tener '/'
            if (logFolderPath[logFolderPath.Length - 1].ToString() != "\\" && logFolderPath[logFolderPath.Length-1].ToString() != "/")
            {
                // Adds a separator only when the folder ends in neither a backslash nor '/', so a
                // folder ending in 'log' becomes 'log/', and one already ending in a separator is
                // left as is.
                logFolderPath += pivot;
            }

            for (int i = ini_year; i <= end_year; i++) { // Carpeta que guarda los log de ese año
                // Missing year or month folders are skipped without error, so gaps in the tree add
                // nothing.
                if (Directory.Exists(logFolderPath  + i.ToString())) {
                    int ini_loop_mounth;
                    int end_loop_mounth;
                    if (i == ini_year)
                    {
                        ini_loop_mounth = ini_month;
                    }
                    else {
                        ini_loop_mounth = 1;
                    }
                    if (i == end_year)
                    {
                        end_loop_mounth = end_month;
                    }
                    else {
                        end_loop_mounth = 12;
                    }
                    for (int j = ini_loop_mounth; j <= end_loop_mounth; j++) { // Carpeta que guarda los log de ese mes
                        if (Directory.Exists(logFolderPath  + i.ToString() + pivot + j.ToString())) { 
                            int ini_loop_day;
                            int end_loop_day;
                            if (j == ini_month && i == ini_year)
                            {
                                ini_loop_day = ini_day;
                            }
                            else {
                                ini_loop_day = 1;
                            }
                            if (j == end_month && i == end_year)
                            {
                                end_loop_day = end_day;
                            }
                            else {
                                // DaysInMonth gives the real month length, for example 29 for
                                // month 2 of a leap year, so no day past the month's end is
                                // probed.
                                end_loop_day = DateTime.DaysInMonth(i, j);
                            }
                            for (int k = ini_loop_day; k <= end_loop_day; k++) { // Fichero de log de ese dia
                                // No zero padding, matching saveTestSetLog: day 3 of month 7 of
                                // year Y gives <folder>Y/7/log_3-7-Y.xml.
                                String path = logFolderPath  + 
                                    i.ToString() + pivot + 
                                    j.ToString() + pivot + 
                                    "log_" + k.ToString() + "-" + j.ToString() + "-" + i.ToString() + ".xml"; 
                                // A null return adds nothing; otherwise test sets are appended in
                                // year, month and day order.
                                DTLog logExecution = new XMLComponent().read_XMLLog(path);
                                if (logExecution != null) {
                                    foreach (DTTestSetLog testSet in logExecution.TestSets) {
                                        result.TestSets.Add(testSet);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes today's log when the level stores everything, or when it stores only errors and
        /// some test set is Fail or NotExecuted. Nothing never writes.
        /// </summary>
        public void saveTestSetLog(DTLog log) {
            EnumLogLevel logLevel = this.getLogLevelStorage();
            Boolean error = false;
            Collection<DTTestSetLog> testSets = log.TestSets;
            // Stops at the first Fail or NotExecuted test set, because one is enough to count as
            // an error.
            for (int i = 0; !error && i < testSets.Count; i++) {
                if (testSets[i].Result.Result == DTTestSetEnumResult.Fail || testSets[i].Result.Result == DTTestSetEnumResult.NotExecuted) {
                    error = true;
                }
            }
            // With no test sets, error stays false, so only PartialAll or TotalAll then write a
            // file.
            if ((((logLevel == EnumLogLevel.PartialError || logLevel == EnumLogLevel.TotalError) && error) || (logLevel == EnumLogLevel.PartialAll || logLevel == EnumLogLevel.TotalAll))) {

                // Forzando formato Dia(d)-Mes(m)-Año(Y)
                char delimiter = Path.AltDirectorySeparatorChar;
                String pivot = delimiter.ToString();
                // Local date; every save on the same day targets the same file name, and what
                // happens to an existing file is left to write_XMLLog.
                DateTime today = DateTime.Today;
                String logFolderPath = GXComponentController.getInstance().getLogStoragePath(),
                    logName = "log_" + today.Day + "-" + today.Month + "-" + today.Year + ".xml";
                //Hay que añadir el delimitador si para seguir la misma sintaxis, puesto que el valor de la propiedad puede no tener '/'
                if (logFolderPath[logFolderPath.Length - 1].ToString() != "\\" && logFolderPath[logFolderPath.Length-1].ToString() != "/")
                {
                    logFolderPath += pivot;
                }
                // Same layout and unpadded numbers that getDTLogByDate probes, so a saved log is
                // found by a later date-range read.
                String filePath = logFolderPath + today.Year + pivot + today.Month + pivot + logName;
                if (!Directory.Exists(logFolderPath + today.Year + pivot + today.Month))
                {
                    // CreateDirectory also creates a missing year folder, so the first save in a
                    // new year needs no separate step.
                    System.IO.Directory.CreateDirectory(logFolderPath + today.Year + pivot + today.Month);
                }
                new XMLComponent().write_XMLLog(log, filePath, logLevel);
            }
        }

        public String getLogStoragePath() {

            // The folder is a property of the current KB's working model, so each KB keeps its own
            // log path.
            KBModel model = UIServices.KB.CurrentKB.WorkingModel;
            String logFolderPath = model.GetPropertyValue<String>("Log Storage Path");
            if (String.IsNullOrEmpty(logFolderPath))
            {
                // With no stored value, defaults to a 'log' folder under the KB location, creates
                // it if needed and saves the path back, so later calls take the other branch.
                logFolderPath = UIServices.KB.CurrentKB.Location + Path.AltDirectorySeparatorChar + "log";
                if (!System.IO.Directory.Exists(logFolderPath))
                {
                    System.IO.Directory.CreateDirectory(logFolderPath);
                }
                model.SetPropertyValue("Log Storage Path", logFolderPath);

            }
            else {
                if (!System.IO.Directory.Exists(logFolderPath))
                {
                    System.IO.Directory.CreateDirectory(logFolderPath);
                }
            }
            // Re-reads the property instead of returning the local, so the caller gets whatever
            // the model holds after the possible SetPropertyValue.
            return model.GetPropertyValue<String>("Log Storage Path");
        }

        public EnumLogLevel getLogLevelStorage()
        {
            // PartialAll is the result for any text that matches none of the five labels, null
            // included; the comparison is exact and case-sensitive, so 'everything' falls back to
            // PartialAll, not TotalAll.
            EnumLogLevel result = EnumLogLevel.PartialAll;
            if (ConfigurationLogLevel.getInstance().LogLevelStorage == "No log") {
                result = EnumLogLevel.Nothing;
            }
            else if (ConfigurationLogLevel.getInstance().LogLevelStorage == "Only errors (Quiet)")
            {
                result = EnumLogLevel.PartialError;
            }
            else if (ConfigurationLogLevel.getInstance().LogLevelStorage == "Only errors")
            {
                result = EnumLogLevel.TotalError;
            }
            else if (ConfigurationLogLevel.getInstance().LogLevelStorage == "Everything (Quiet)")
            {
                result = EnumLogLevel.PartialAll;
            }
            else if (ConfigurationLogLevel.getInstance().LogLevelStorage == "Everything")
            {
                result = EnumLogLevel.TotalAll;
            }
            return result;
        }
    }
}
