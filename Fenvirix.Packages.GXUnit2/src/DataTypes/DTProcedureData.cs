/*
 * Pairs a procedure name with its numeric id. Because this is a struct, each copy is independent,
 * and a default value has a null name and id 0.
 */
namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public struct  DTProcedureData
    {
        private string ProcedureName;
        private int ProcedureId;

        public DTProcedureData(string ProcedureName, int ProcedureId)
        {
            this.ProcedureName = ProcedureName;
            this.ProcedureId = ProcedureId;
        }

        public int getProcedureId() 
        {
            return ProcedureId;        
        }

        public string getProcedureName()
        {
            return ProcedureName;        
        }
    
    }
   
}
