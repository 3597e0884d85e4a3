/*
 * Wraps a collection of test set logs; TestSets returns the constructor's collection itself, so
 * callers can add to it directly.
 */
using System.Collections.ObjectModel;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public class DTLog
    {
        private Collection<DTTestSetLog> testSets;

        public DTLog(Collection<DTTestSetLog> testSets) {
            this.testSets = testSets;
        }

        public Collection<DTTestSetLog> TestSets
        {
            get { return testSets; }
        }
    }
}
