namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    /// <summary>
    /// Enumerado que indica los posibles resultados de un TestCase.
    /// </summary>
    public enum DTTestCaseEnumResult
    {
        /// <summary>
        /// Outcome of a single test case. Member order fixes the underlying numeric values.
        /// </summary>
        Fail, OK, NotExecuted
    }
}
