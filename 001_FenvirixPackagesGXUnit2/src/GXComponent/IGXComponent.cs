using System;
using System.Collections.ObjectModel;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.TestCaseComponent;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Artech.Elderen.Common;
using Artech.Architecture.Common.Objects;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    /// <summary>
    /// Interface que define los métodos que utilizarán los Parts/Editors de los KBObject del Paquete
    /// para poder ejecutar los pruebas,verificar la existencia de procedimientos y sus caracteristicas
    /// ,convertir el TestCase y TestSet a xml y viceversa
    /// </summary>
   interface IGXComponent
   {
       
        /// <summary>
        /// Recibe el nombre del Procedimiento y verifica su existencia
        /// </summary>
        /// <returns>bool con indicando si el Procedimiento existe</returns>
       bool existProcedure(string name);

       /// <summary>
       /// Recibe el nombre de un Protocolo y retorna sus caracteristicas
       /// </summary>
       /// <returns> DTProcedureData con el Identificador y el Nombre del prot</returns>
       DTProcedureData retrieveProcedureData(string name);

       /// <summary>
       /// Recibe el identificador de un procedimiento y retorna sus caracteristicas
       /// </summary>
       /// <returns> DTProcedureData con el Identificador y el Nombre del prot</returns>
       DTProcedureData retrieveProcedureData(int id);


       /// <summary>
       /// Recibe el nombre de un protocolo y retorna Coleccion de DTParametros con los parametros del Procedimiento
       /// </summary>
       /// <returns>Colleccion con los Parametros que posee el Protocolo</returns>
        Collection<DTParameter> retrieveProcedureParameters(string name);

        /// <summary>
        /// Recibe el nombre de un protocolo y retorna su clave
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        KBObjectKey retrieveProcedureKey(string name);

        /// <summary>
        /// Recibe un identificador de procedimiento y retorna su clave asociada.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        KBObjectKey retrieveProcedureKey(int id);

        /// <summary>
       /// Verifica que todos los parametros del protocolo Y que serán pasados al test sean de tipo alfanumerico exponiendo como resultado un booleano   
       /// </summary>
       /// <returns>Un booleano indicando si el Protocolo se puede probar y los parametros son alfanumericos</returns>
       bool isValidProcedureToTest(int id);

       /// <summary>
       /// Ejecuta un procedimiento con sus parametros
       /// </summary>
       /// <param name="testCase">TestCase con la información del Procedimiento a llamar y los parametros del mismo</param>
       EnumResult executeTestCasePVU(TestCase testCase);

       /// <summary>
       /// Ejecuta un procedimiento con sus parametros
       /// </summary>
       /// <param name="testCase">TestCase con la información del Procedimiento a llamar y los parametros del mismo</param>
       void executeTestCase(TestCase testCase);

       /// <summary>
       /// Ejecuta los UPTs asociados al testSet
       /// </summary>
       EnumResult executeUPTs(Collection<UPT> UPTs);

        /// <summary>
       ///  Recibe el nombre de un procedimiento y retorna Coleccion de DTParametros con los parametros del Procedimiento
       /// </summary>
       /// <param name="name">nombre del procedimiento</param>
       /// <returns></returns>
       Collection<DTParameter> retrieveParameters(string name);

       /// <summary>
       /// Recibe un TestSet y retorna los bytes de la representacion en XML del mismo
       /// </summary>
       byte[] convertTestSetDataToXML(DTTestSet data);
       
       /// <summary>

        /// Recibe un String que es la representacion en XML de un TestSet y retorna el TestSet
       /// </summary>
         DTTestSet loadTestSetDataFromXML(string xml);
               
       /// <summary>
       /// Recibe un TestCase y retorna un String que es la representacion en XML del mismo
       /// </summary>
       string convertTestCaseDataToXML(DTTestCase data);

       /// <summary>
       /// Recibe un String que es la representacion en XML de un TestCase y retorna el TestCase
       /// </summary>
       DTTestCase loadTestCaseDataFromXML(string xml);

    }
}
