/*
 * Holds one result entry as a name, a result and a message, all strings. The constructor sets them
 * once, and getter-only properties read them back, so an instance never changes after it is built.
 */
namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public class DTPVUResultLog
    {
        private string name;
        private string result;
        private string message;

        public DTPVUResultLog(string name, string result, string message)
        {
            this.name = name;
            this.result = result;
            this.message = message;
            
        }

        public string Name
        {
            get { return name; }
        }


        public string Result
        {
            get { return result; }
        }


        public string Message
        {
            get { return message; }
        }
    }

}
