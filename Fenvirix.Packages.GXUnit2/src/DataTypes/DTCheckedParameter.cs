namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    /// <summary>
    /// A parameter name with whether its output is checked when the test set runs.
    /// </summary>
    public struct DTCheckedParameter
    {
        private string parameterName;
        private bool isChecked;

        public DTCheckedParameter(string parameterName, bool isChecked)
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
    }
}
