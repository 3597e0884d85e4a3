using System;
using Artech.Common.Helpers.Kmw;
using Fenvirix.Packages.GXUnit2.GXComponent;

namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{
    /// <summary>
    /// A user test procedure (UPT) of a test set: the procedure's id and a description. The export
    /// writes the procedure by name, because ids may differ in the importing knowledge base.
    /// </summary>
    [KmwElement]
    public class UPT
    {
        private int id;
        private string description;

        public UPT(int id, string description)
        {
            this.id = id;
            this.description = description;
        }

        public UPT()
        {
            this.id = -1;
            this.description = "";
        }

        public int getUPTId()
        {
            return id;
        }

        public string getUPTDescription()
        {
            return description;
        }

        #region KMW related code
        [KmwElement(Type = KmwElementType.Attribute)]
        public string UPTIdExport
        {
            get { return Factory.getInstance().getIGXComponent().retrieveProcedureData(this.id).getProcedureName(); }
            set { this.id = Factory.getInstance().getIGXComponent().retrieveProcedureData(value).getProcedureId(); }
        }

        [KmwElement(Type = KmwElementType.Attribute)]
        public string UPTDescriptionExport
        {
            get { return description; }
            set { description = value; }
        }
        #endregion
    }
}
