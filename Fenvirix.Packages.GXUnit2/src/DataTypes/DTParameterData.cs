/*
 * Carries one parameter's name, database type, length, decimals and signed flag. One of three
 * constructors sets the values, and get methods read them back. Length and decimals are kept as
 * strings and can be null, depending on which constructor was used.
 */
using Artech.Elderen.Common;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{
   public class DTParameterData
    {
       private string ParameterName;
       private eDBType ParameterType;
       private string ParameterLength;
       private string ParameterDecimals;
       private bool ParameterSigned;



        public DTParameterData(string name, eDBType type, string length, string decimals, bool signed)
        {
            this.ParameterName = name;
            this.ParameterType = type;
            this.ParameterLength = length;
            this.ParameterDecimals = decimals;
            this.ParameterSigned = signed;
        }

       /// <summary>
       /// With this constructor, length and decimals are null and ParameterSigned keeps the bool
       /// default, false.
       /// </summary>
       public DTParameterData(string name, eDBType type)
       {
            this.ParameterName = name;
            this.ParameterType = type;
            this.ParameterLength = null;
            this.ParameterDecimals = null;
       }
       /// <summary>
       /// Decimals is null here, and ParameterSigned keeps the default false, because no argument
       /// sets it.
       /// </summary>
       public DTParameterData(string name, eDBType type, string length)
       {
           this.ParameterName = name;
           this.ParameterType = type;
           this.ParameterLength = length;
           this.ParameterDecimals = null;
       }
       
       public string getName()
       {
           return ParameterName;
       }
       public eDBType getType()
       {
           return ParameterType;
       }

       public string getLength()
       {
           return ParameterLength;

       }

       public string getDecimals()
       {
           return ParameterDecimals;

       }

       public bool getSigned()
       {
           return ParameterSigned;
       }
    }
}
