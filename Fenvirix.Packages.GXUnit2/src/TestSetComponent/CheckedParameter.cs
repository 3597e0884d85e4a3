/*
 * Pairs a parameter name with a checked flag. Both are exposed through plain getters and through
 * properties marked KmwElement, so the Kmw helpers read and write the same two fields.
 */
using System;
using Artech.Common.Helpers.Kmw;

namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{
    [KmwElement]
    public class CheckedParameter
    {
        string parameterName;
        bool isChecked;

        public CheckedParameter(string parameterName, bool isChecked)
        {
            this.parameterName = parameterName;
            this.isChecked = isChecked;
        }

        public string getParameterName()
        {
            return parameterName;
        }

        public bool getIsChecked()
        {
            return isChecked;
        }

        [KmwElement(Type = KmwElementType.String)]
        public string parameterNameExport
        {
            get { return parameterName; }
            set { parameterName = value; }
        }

        /// <summary>
        /// Reads and writes the same isChecked field as getIsChecked, so setting this property
        /// changes what that getter returns.
        /// </summary>
        [KmwElement(Type = KmwElementType.String)]
        public bool isCheckedExport
        {
            get { return isChecked; }
            set { isChecked = value; }
        }

    }
}
