using System;

using Artech.Elderen.Common;
using Artech.Elderen.Common.Objects;
using Artech.Elderen.Common.Types;

using Artech.Architecture.Common;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Udm.Framework;
using Artech.Udm.Framework.References;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    /// <summary>
    /// Describe los distintos tipos de log
    /// </summary>
    public enum EnumLogLevel : int
    {
        /// <summary>
        /// Underlying int values are fixed explicitly, so changing any number changes how stored or
        /// compared log levels are read back; add new levels with fresh values rather than
        /// renumbering.
        /// </summary>
        Nothing = 0,
        PartialError = 1,
        TotalError = 2,
        PartialAll = 3,
        /// <summary>
        /// Values 1 and 2 record errors and values 3 and 4 record everything, each in a Partial and
        /// a Total form; Nothing at 0 is the lowest level.
        /// </summary>
        TotalAll = 4
    }

    /// <summary>
    /// Capa de acceso a la BD del repositorio de GX.
    /// </summary>
    public partial interface IGXComponent
    {
        #region Public Methods
      

        /// <summary>
        /// Convierte en XML la información sobre un TS enviada como parámetro
        /// </summary>
        /// <param name="partData">Información del TS</param>
        /// <returns>Array de byte que contiene el XML los datos del TS</returns>
        byte[] convertTestSetDataToXML(DataTypes.DTTestSet partData);

        /// <summary>
        /// Carga información de un TS a partir del XML del mismo
        /// </summary>
        /// <param name="xmlData">Datos del TS en formato XML</param>
        /// <returns>Información del TS</returns>
        DataTypes.DTTestSet loadTestSetDataFromXML(string xmlData);

        /// <summary>
        /// Obtiene información de un procedimiento perteneciente a la BD del conocimiento
        /// </summary>
        /// <param name="procedureId">ID del procedimiento</param>
        /// <returns>Información del procedimiento</returns>
        DataTypes.DTProcedureData retrieveProcedureData(int procedureId);

        /// <summary>
        /// Obtiene información de un procedimiento perteneciente a la BD del conocimiento
        /// </summary>
        /// <param name="procedureName">Nombre del procedimiento</param>
        /// <returns>Información del procedimiento</returns>
        DataTypes.DTProcedureData retrieveProcedureData(string procedureName);

        /// <summary>
        /// Returns the SDK EntityKey for the procedure with the given ID, for callers that need the
        /// knowledge base key rather than the DTProcedureData summary; it takes the same ID as
        /// retrieveProcedureData(int).
        /// </summary>
        EntityKey retrieveProcedureKey(int procedureId);

        /// <summary>
        /// Retorna la información sobre los parámetros de un procedimiento
        /// dado su nombre.
        /// </summary>
        /// <param name="procedureName">Nombre del procedimiento.</param>
        /// <returns>Una colección de DTParameter</returns>
        System.Collections.ObjectModel.Collection<Fenvirix.Packages.GXUnit2.DataTypes.DTParameter> retrieveProcedureParameters(string procedureName);

        /// <summary>
        /// Obtiene todos los procedimientos que pueden ser divididos en UPTs
        /// </summary>
        /// <returns>Lista de procedimientos.</returns>
        System.Collections.ObjectModel.Collection<DataTypes.DTProcedureData> retrieveProceduresToTest();

        /// <summary>
        /// Comprueba si existe un procedimiento
        /// </summary>
        /// <param name="procedureName">Nombre del procedimiento.</param>
        /// <returns>Existe o no el procedimiento.</returns>
        bool existProcedure(string procedureName);

        /// <summary>
        /// Obtiene información de los UPTs para un procedimiento dado.
        /// </summary>
        /// <param name="procedureName">Nombre del procedimiento</param>
        /// <returns>Información de los UPTS (llamada e identificador)</returns>
        System.Collections.ObjectModel.Collection<DataTypes.DTProcedureData> retrieveUPTs(string procedureName);

        /// <summary>
        /// Recupera toda la información de ejecución de UPTs
        /// </summary>
        System.Collections.ObjectModel.Collection<DataTypes.DTTestSetProc> retrieveTestSetProc();

        /// <summary>
        /// Comprueba si hay datos para un "TestSet Log" para dia,mes y anio de 2 fechas concretas.
        /// </summary>
        /// <param name="dateIni">Fecha inicial</param>
        /// <param name="dateEnd">Fecha final</param>
        /// <returns>DTLog</returns>
        DataTypes.DTLog getDTLogByDate(DateTime dateIni,DateTime dateEnd);

        /// <summary>
        /// Lee el fichero xml determinado.
        /// </summary>
        /// <param name="ruta">Ruta donde está el fichero.</param>
        /// <returns>Objeto DTLog</returns>
        DataTypes.DTLog read_XMLLog(string ruta);
  
        /// <summary>
        /// Almacena un "TestSet Log"
        /// </summary>
        /// <param name="log">"TestSet Log"</param>
        void saveTestSetLog(DataTypes.DTLog log);

       
        /// <summary>
        /// Getter de la ubicación a la que enviar los archivos de log
        /// debe tener al final la '\' de path.
        /// </summary>
        /// <returns>Ubicación de donde se guardan los logs por defecto. Si no existe la carpeta el
        /// método la crea.</returns>
        string getLogStoragePath();

        /// <summary>
        /// Returns the data of one named parameter of a procedure, looked up by procedure name and
        /// parameter name, as a DTParameterData; retrieveProcedureParameters gives the whole
        /// parameter collection instead.
        /// </summary>
        Fenvirix.Packages.GXUnit2.DataTypes.DTParameterData retrieveProcedureParameterData(string procedureName, string paramName);

        /// <summary>
        /// Indica si el procedimiento con el ID indicado puede ser dividido en UPTs
        /// </summary>
        /// <param name="procedureId"></param>
        /// <returns>Si se puede o no dividir en UPTs</returns>
        bool isValidProcedureToTest(int procedureId);

        /// <summary>
        /// Indica si un procedimieneto tiene parámetros de entrada (IN) o de entrada/salida (INOUT)
        /// para comprobar si es introducible desde la lista de procedures a testear
        /// </summary>
        /// <param name="procedureName">nombre del procedure</param>
        /// <returns>True: Existen parámetros IN o INOUT False.No existen parámetros IN o INOUT</returns>
        bool hasParameterInOrInout(string procedureName);

        /// <summary>
        /// Deletes a procedure identified by its name; the name is the same one used by
        /// existProcedure and retrieveProcedureData(string), so callers can check for it before
        /// deleting.
        /// </summary>
        void deleteProcedure(string procedure);

        #endregion

        

    }
}
