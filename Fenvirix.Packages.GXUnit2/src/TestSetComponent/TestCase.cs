/*
 * A named test case with its list of Parametro entries. Both constructors leave parameters
 * non-null, and the Kmw-attributed properties expose the same two fields for export and import.
 */
using System;
using System.Collections.ObjectModel;
using Artech.Common.Helpers.Kmw;


namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{   
    [KmwElement]
    public class TestCase
    {   
        public  String name;

        public Collection<Parametro> parameters;

        public TestCase(String name, Collection<Parametro> parameters)
        {
            this.name = name;
            // A null collection is replaced by an empty one, and a non-null one is kept by
            // reference.
            if (parameters != null)
            {
                this.parameters = parameters;
            }
            else
            {
                this.parameters = new Collection<Parametro>();
            }
        }

        /// <summary>
        /// The parameterless form gives an empty name and an empty list.
        /// </summary>
        public TestCase()
        {
            this.name = "";
            this.parameters = new Collection<Parametro>();
        }

        [KmwElement(Type = KmwElementType.String)]
        public string testCaseNameExport
        {
            get { return name; }
            set { name = value; }
        }

        [KmwCollection(Type = KmwElementType.String)]
        public Collection<Parametro> testCaseParametersExport
        {
            get { return parameters; }
            set { parameters = value; }
        }

    }
}
