/*
 * Carries one test case's name, description and result, together with its compared outputs and the
 * names of the UPTs that passed and failed. The fields are set only by the constructor and read
 * through getters. The getters return the very lists passed in, so a change made through one shows
 * in every copy of the struct.
 */
using System;
using System.Collections.Generic;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    /// <summary>
    /// Result of running one test case: its outputs compared and the UPTs that passed or failed.
    /// </summary>
    public struct DTTestCaseResult
    {
        private String testCaseName;
        private String testCaseDescription;
        private EnumResult result;
        private List<DTOutputParameter> outputs;
        private List<string> uptOk;
        private List<string> uptFailed;

        /// <summary>
        /// No argument is checked, so any list may be null.
        /// </summary>
        public DTTestCaseResult(string testCaseName, string testCaseDescription, EnumResult result, List<DTOutputParameter> outputs, List<string> uptOk, List<string> uptFailed)
        {
            this.testCaseName = testCaseName;
            this.testCaseDescription = testCaseDescription;
            this.result = result;
            this.outputs = outputs;
            this.uptOk = uptOk;
            this.uptFailed = uptFailed;
        }

        public String getTestCaseName() { return testCaseName; }
        public String getTestCaseDescription() { return testCaseDescription; }
        public EnumResult getResult() { return result; }
        public List<DTOutputParameter> getOutputs() { return outputs; }
        public List<string> getUptOk() { return uptOk; }
        public List<string> getUptFailed() { return uptFailed; }
    }
}
