using System;
using System.Collections.ObjectModel;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Artech.Elderen.Common;
using Artech.Udm.Framework;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    /// <summary>
    /// Interface que define los métodos que utilizarán los Parts/Editors de los KBObject del Paquete
    /// para poder ejecutar los pruebas,verificar la existencia de procedimientos y sus caracteristicas
    /// ,convertir el TestCase y TestSet a xml y viceversa
    /// </summary>
   public partial interface IGXComponent
   {
       

        /// <summary>
        /// Recibe el nombre de un procedimiento y retorna su clave
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        EntityKey retrieveProcedureKey(string name);



        /// <summary>
       ///  Recibe el nombre de un procedimiento y retorna Coleccion de DTParametros con los parametros del Procedimiento
       /// </summary>
       /// <param name="name">nombre del procedimiento</param>
       /// <returns></returns>
       Collection<DTParameter> retrieveParameters(string name);

               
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
