/*
 * Bundles the outcome of one test set: its name, description, overall result, procedure name,
 * per-test-case results and form, all passed to the constructor and returned unchanged by getter
 * methods.
 */
using System;
using System.Collections.ObjectModel;


namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    /// <summary>
    /// As a struct, a default instance has null strings, a null collection and the default enum
    /// values.
    /// </summary>
    public struct DTTestSetResult
    {
        private String testSetName;
        private String testSetDescription;
        private EnumResult testSetResult;
        private String procedureName;
        /// <summary>
        /// Stored by reference, so changes the caller later makes to the collection show through
        /// getTestCaseResults.
        /// </summary>
        private Collection<DTTestCaseResult> testCaseResults;
        private EnumTestSetForm testSetForm;

        public DTTestSetResult(string testSetName, string testSetDescription, EnumResult testSetResult, string procedureName, Collection<DTTestCaseResult> testCaseResults, EnumTestSetForm testSetForm)
        {
            this.testSetName = testSetName;
            this.testSetDescription = testSetDescription;
            this.testSetResult = testSetResult;
            this.procedureName = procedureName;
            this.testCaseResults = testCaseResults;
            this.testSetForm = testSetForm;
        }

        public String getTestSetName() {
            return this.testSetName;
        }

        public string getTestSetDescription()
        {
            return testSetDescription;
        }

        public EnumResult getTestSetResult()
        {
            return testSetResult;
        }

        public string getProcdureName()
        {
            return procedureName;
        }

        public Collection<DTTestCaseResult> getTestCaseResults()
        {
            return testCaseResults;
        }

        public EnumTestSetForm getTestSetForm()
        {
            return testSetForm;
        }
    }

}
