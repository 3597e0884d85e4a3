/*
 * Ties a procedure id to that procedure's parameter collection. The struct stores the caller's
 * collection reference as given, so later changes to that collection show through
 * getParameterList.
 */
using System.Collections.ObjectModel;

namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    struct DTProcedureParameters
    {
        private int procedureid;
        private Collection<DTParameter> parameterList;

        public DTProcedureParameters(int procedureId, Collection<DTParameter> paramList)
        {
            procedureid = procedureId;
            parameterList = paramList;

        }
        public int getProcedureId()
        {
            return procedureid;
        }
        public Collection<DTParameter> getParameterList()
        {
            return parameterList;
        }
      
    }
}
