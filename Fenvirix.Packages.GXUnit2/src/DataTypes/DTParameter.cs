/*
 * Value-type record of a parameter's name, type, accessor and optional value, filled by one of two
 * constructors and read back through getter methods; the fields are private and have no setters.
 */
using System;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public struct DTParameter
    {

        private String ParameterName;
        private String ParameterType;
        private String ParameterAccessor;
        private String ParameterValue;


        public DTParameter(String name, String type, String accessor, String value)
        {
            ParameterName = name;
            ParameterType = type;
            ParameterAccessor = accessor;
            ParameterValue = value;
        }

        /// <summary>
        /// Leaves the value null, so getValue returns null for parameters built this way.
        /// </summary>
        public DTParameter(String name, String type, String accessor)
        {
            ParameterName = name;
            ParameterType = type;
            ParameterAccessor = accessor;
            ParameterValue = null;
        }

        public String getName() { return ParameterName; }

        public String getType() { return ParameterType; }

        public String getAccessor() { return ParameterAccessor; }

        public String getValue() { return ParameterValue; }
       
    }

}
