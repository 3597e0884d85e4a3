/*
 * Holds one test set's data in a struct whose six values are all set in a single constructor call
 * and read back through the get methods, with no setters. Because it is a struct holding class
 * references, every copy points at the same three Collection objects, so a change made through a
 * collection returned by one copy is seen by all copies. A default instance has null collections,
 * zero numbers and false.
 */
using System.Collections.ObjectModel;
using Artech.Architecture.Common.Objects;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{    
    public struct DTTestSet
    {
        #region Fields

        private Collection<DTTestCase> testCases;
        private Collection<DTUpt> UPTs;
        private int lastNumberCase;
        private int procedureId;
        private bool runUPTs;
        private Collection<DTCheckedParameter> checkedParametersToTest;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor with all the data of the struct
        /// </summary>
        public DTTestSet(Collection<DTTestCase> testCases, Collection<DTUpt> UPTs, int lastNumberCase, int procedureId, bool runUPTs, Collection<DTCheckedParameter> checkedParametersToTest)
        {
            // The collections are stored by reference, so later changes the caller makes to them
            // show up through the getters.
            this.testCases = testCases;
            this.UPTs = UPTs;
            this.lastNumberCase = lastNumberCase;
            this.procedureId = procedureId;
            this.runUPTs = runUPTs;
            this.checkedParametersToTest = checkedParametersToTest;
        }       

        #endregion Constructors

        #region Methods to return info
        /// <summary>
        /// Returns the stored collection itself rather than a copy, so callers can add or remove
        /// test cases in it.
        /// </summary>
        public Collection<DTTestCase> getTestCases()
        {
            return testCases;
        }

        public Collection<DTCheckedParameter> getCheckedParametersToTest()
        {
            return checkedParametersToTest;
        }

        public Collection<DTUpt> getUPts()
        {
            return UPTs;
        }       

        public int getLastNumberCase()
        {
            return lastNumberCase;
        }

        public int getProcedureId()
        {
            return procedureId;
        }

        public bool getRunUPTs()
        {
            return runUPTs;
        }
        #endregion Methods to return info
             
    }
}
