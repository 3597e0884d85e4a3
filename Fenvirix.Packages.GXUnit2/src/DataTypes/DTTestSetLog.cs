/*
 * Holds an immutable log entry for one test set: name, description, level, procedure name and a
 * result object. A constructor fixes these values and read-only properties expose them. The two
 * constructors differ only in the level.
 */
namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public class DTTestSetLog
    {
        private string name;
        private string description;
        private string level;
        private string procedureName;
        private DTTestSetResultLog result;

        public DTTestSetLog(string name, string description, string procedureName, DTTestSetResultLog result)
        {
            this.name = name;
            this.description = description;
            // When no level is given, Level is set to an empty string rather than null.
            this.level = "";
            this.procedureName = procedureName;
            this.result = result;
        }

        public DTTestSetLog(string name, string description, string level, string procedureName, DTTestSetResultLog result)
        {
            this.name = name;
            this.description = description;
            this.level = level;
            this.procedureName = procedureName;
            this.result = result;
        }

        public string Name
        {
            get { return name; }
        }

        public string Description
        {
            get { return description; }
        }

        public string Level
        {
            get { return level; }
        }

        public string ProcedureName
        {
            get { return procedureName; }
        }

        public DTTestSetResultLog Result
        {
            get { return result; }
        }
        

    }
}
