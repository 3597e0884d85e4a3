/*
 * Immutable record of one output parameter check: its name, the expected and obtained values as
 * strings, and whether they matched, all set once through the constructor and read through
 * getters.
 */
using System;

/*  This structure informs the output parameters comparison */
namespace Fenvirix.Packages.GXUnit2.DataTypes {
    public struct DTOutputParameter
    {
        private String name, expected, obtained;
        private bool result;

        /// <summary>
        /// result is stored exactly as given; nothing here compares expected with obtained.
        /// </summary>
        public DTOutputParameter(String name, String expected, String obtained, bool result)
        {
            this.name = name; this.expected = expected; this.obtained = obtained; this.result = result;
        }

        public String getName() { return name; }
        public String getExpected() { return expected; }
        public String getObtained() { return obtained; }
        public bool getResult() { return result; }
    }
}
