/*
 * Holds one logged parameter as a name, type and value, all strings set once by the constructor
 * and exposed only through read-only properties.
 */
using System;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public class DTParamLog
    {
        private string name;
        private string type;
        private string value;

        /// <summary>
        /// Stores the arguments as given, and null is accepted for any of them.
        /// </summary>
        public DTParamLog(string name, string type, string value)
        {
            this.name = name;
            this.type = type;
            this.value = value;
        }

        public string Name
        {
            get { return name; }
        }
        public string Type
        {
            get { return type; }
        }
        public string Value
        {
            get { return value;}
        }
    }
}
