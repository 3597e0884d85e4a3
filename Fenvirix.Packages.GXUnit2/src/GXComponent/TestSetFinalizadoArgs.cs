/*
 * Carries a finished test set's result object, set once in the constructor and exposed read-only
 * through Results.
 */
using System;
using Fenvirix.Packages.GXUnit2.DataTypes;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    class TestSetFinalizadoArgs : EventArgs
    {
        private DTTestSetResult results;

        public DTTestSetResult Results
        {
            get { return results; }
        }

        public TestSetFinalizadoArgs(DTTestSetResult tsr)
        {
            this.results = tsr;
        }
    }
}
