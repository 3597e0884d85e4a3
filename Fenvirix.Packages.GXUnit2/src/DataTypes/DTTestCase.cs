/*
 * Pairs a test case name with its parameter collection; as a struct, copies share one collection
 * reference, and a default instance has both fields null.
 */
using System.Collections.ObjectModel;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public struct DTTestCase
    {
        private string name;
        private Collection<DTParameter> parameters;

        public DTTestCase(string name, Collection<DTParameter> parameters)
        {
            this.name = name;
            this.parameters = parameters;
        }

        public string getName()
        {
            return name;
        }

        public Collection<DTParameter> getParameters()
        {
            return parameters;
        }
    }
}
