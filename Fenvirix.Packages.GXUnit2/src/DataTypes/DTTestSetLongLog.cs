/*
 * Extends the test set log with two collections, one of DTPVULog entries and one of test case
 * logs. The collections are passed in at construction and returned as given by the properties. As
 * in the base class, one constructor takes a level and one does not.
 */
using System.Collections.ObjectModel;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public class DTTestSetLongLog : DTTestSetLog
    {
        private Collection<DTPVULog> pvuSet;
        private Collection<DTTestCaseLog> testCaseSet;

        public DTTestSetLongLog(string name, string description, string procedureName, DTTestSetResultLog result, Collection<DTPVULog> pvuSet, Collection<DTTestCaseLog> testCaseSet)
            : base (name, description, procedureName, result)
        {
            // Only the references are stored, so later changes the caller makes to these
            // collections show through PVUSet and TestCaseSet.
            this.pvuSet = pvuSet;
            this.testCaseSet = testCaseSet;
        }

        public DTTestSetLongLog(string name, string description, string level, string procedureName, DTTestSetResultLog result, Collection<DTPVULog> pvuSet, Collection<DTTestCaseLog> testCaseSet)
            : base (name, description, level, procedureName, result)
        {
            this.pvuSet = pvuSet;
            this.testCaseSet = testCaseSet;
        }

        public Collection<DTPVULog> PVUSet
        {
            get { return pvuSet; }
        }

        public Collection<DTTestCaseLog> TestCaseSet
        {
            get { return testCaseSet; }
        }
    }
}
