/*
 * Read-only pair of a name and a description; WebServiceManager builds one per UPT of a test set,
 * holding the procedure name and UPT description.
 */
namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public class DTPVULog
    {
        private string name;
        private string description;

        public DTPVULog(string name, string description)
        {
            this.name = name;
            this.description = description;
        }

        public string Name
        {
            get { return name; }
        }

        public string Description
        {
            get { return description; }
        }
    }
}
