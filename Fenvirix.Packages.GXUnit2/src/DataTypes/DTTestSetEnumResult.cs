namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    /// <summary>
    /// Enumerado que indica los posibles resultados de un TestSet.
    /// </summary>
    public enum DTTestSetEnumResult
    {
       /// <summary>
       /// Outcome of a whole test set. Member order fixes the underlying numeric values.
       /// </summary>
       Fail, OK, NotExecuted
    }
}
