namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    /// <summary>
    /// A test set's name with the id of the procedure it tests.
    /// </summary>
    public class DTTestSetProc
    {
        private string testSetName;
        private int procedureId;

        public DTTestSetProc(string testSetName, int procedureId)
        {
            this.testSetName = testSetName;
            this.procedureId = procedureId;
        }

        public string getTestSetName()
        {
            return testSetName;
        }

        public int getProcedureId()
        {
            return procedureId;
        }
    }
}
