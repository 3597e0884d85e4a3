/*
 * Read-only summary of one test-set run: the enum outcome, the success percentage, the execution
 * time, the date, and the counts of successful, error and not-executed cases. Everything except
 * the outcome is stored as a ready-made string. No arithmetic, parsing or formatting happens here:
 * the constructor stores values exactly as given, and each property only returns its field.
 */
namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public class DTTestSetResultLog
    {
        /// <summary>
        /// Takes only the Fail, OK or NotExecuted values defined by DTTestSetEnumResult; the
        /// default value is Fail, the first member.
        /// </summary>
        private DTTestSetEnumResult result;
        private string successPercentage;
        private string executionTime;
        private string date;
        private string successfulCases;
        private string errorCases;
        private string notExecutedCases;

        public DTTestSetResultLog(DTTestSetEnumResult result, string successPercentage, string executionTime, string date, string successfulCases, string errorCases, string notExecutedCases)
        {
            this.result = result;
            this.successPercentage = successPercentage;
            this.executionTime = executionTime;
            this.date = date;
            this.successfulCases = successfulCases;
            this.errorCases = errorCases;
            this.notExecutedCases = notExecutedCases;

        }

        public DTTestSetEnumResult Result
        {
            get { return result; }
        }
        public string SuccessPercentage
        {
            get { return successPercentage; }
        }
        public string ExecutionTime
        {
            get { return executionTime; }
        }
        public string Date
        {
            get { return date; }
        }
        public string SuccessfulCases
        {
            get { return successfulCases; }
        }
        public string ErrorCases
        {
            get { return errorCases; }
        }
        public string NotExecutedCases
        {
            get { return notExecutedCases; }
        }




    }
}
