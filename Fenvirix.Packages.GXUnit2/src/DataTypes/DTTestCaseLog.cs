/*
 * Holds one logged test case: the constructor stores eight values as given, with no checks, and
 * each property returns its stored value, so a null name or collection reaches readers unchanged.
 */
using System;

using System.Collections.ObjectModel;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public class DTTestCaseLog
    {
        private String name;
        private String description;
        /// <summary>
        /// Stored apart from result, and nothing here ties the two together, so callers must keep
        /// them consistent.
        /// </summary>
        private Boolean testSetEmpty;
        private DTTestCaseEnumResult result;
        private Collection<DTParamLog> inputs;
        private Collection<DTParamLog> realOutputs;
        private Collection<DTParamLog> expectedOutputs;
        private Collection<DTPVUResultLog> pvuResults;

        /// <summary>
        /// realOutputs comes before expectedOutputs and both are Collection&lt;DTParamLog&gt;, so
        /// swapping the two arguments still compiles but labels real values as expected ones.
        /// </summary>
        public DTTestCaseLog(String name, String description, Boolean testSetEmpty, DTTestCaseEnumResult result, Collection<DTParamLog> inputs, Collection<DTParamLog> realOutputs, Collection<DTParamLog> expectedOutputs, Collection<DTPVUResultLog> pvuResults)
        {
            this.name = name;
            this.description = description;
            this.testSetEmpty = testSetEmpty;
            this.result = result;
            this.inputs = inputs;
            this.realOutputs = realOutputs;
            this.expectedOutputs = expectedOutputs;
            this.pvuResults = pvuResults;
        }

        public String Name
        {
            get { return name; }
        }

        public String Description
        {
            get { return description; }
        }

        public Boolean TestSetEmpty
        {
            get { return testSetEmpty; }
        }

        public DTTestCaseEnumResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Returns the stored collection itself rather than a copy, so items added through any of
        /// these properties change this log for every holder.
        /// </summary>
        public Collection<DTParamLog> Inputs
        {
            get { return inputs; }
        }

        public Collection<DTParamLog> RealOutputs
        {
            get { return realOutputs; }
        }

        public Collection<DTParamLog> ExpectedOutputs
        {
            get { return expectedOutputs; }
        }

        public Collection<DTPVUResultLog> PVUResults
        {
            get { return pvuResults; }
        }
    }
}
