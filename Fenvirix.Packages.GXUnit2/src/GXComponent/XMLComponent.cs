/*
 * Moves test data between objects and XML text in four groups: test set definitions are written as
 * one unindented string and read back by a reader that counts nodes, single test cases are read
 * through a DOM, run logs are appended to and loaded from an XML file whose root is log, and a
 * procedure call is turned into a request document whose response is checked against expected
 * values. The class holds no fields, so calls share nothing except the strings and files passed
 * between them. Each writer and its reader must agree on element names and order:
 * convertTestSetDataToXML with loadTestSetDataFromXML, writeDTTestSetXML with read_XMLLog, and
 * getXMLOutputExpected with parseXMLResponse. parseXMLResponse also calls valueByDefault and
 * equals, so empty values and numbers are filled in and compared the same way on both sides.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Descriptors;
using Artech.Udm.Framework;
using Artech.Elderen.Common;
using Artech.Elderen.Common.Objects;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Fenvirix.Packages.GXUnit2.DataTypes;
using System.Globalization;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    /// <summary>
    /// Has no fields or constructor logic, so any instance behaves the same and separate calls
    /// never affect one another.
    /// </summary>
    class XMLComponent
    {
        #region TestSet XML Functions

        // This function rapresents a Serialization from 'DTTestSet' Class to XML Format.
        public string convertTestSetDataToXML(DTTestSet partData)
        {
            string aux_xml;
		
            // The elements go out in a fixed order with no whitespace or declaration: ProcedureId,
            // RunUPTs, TestCases (LastNumberCase first, then each TestCase), UPTs,
            // CheckedParameters. loadTestSetDataFromXML finds every value by counting reader
            // nodes, so reordering, renaming or indenting anything here breaks that loader.
            aux_xml = "<TestSet>";
            // Values are written with ToString, so a boolean becomes "True" or "False"; the loader
            // reads them back with Convert.ToInt32 and Convert.ToBoolean.
            aux_xml += "<ProcedureId>" + partData.getProcedureId().ToString() + "</ProcedureId>";
            aux_xml += "<RunUPTs>" + partData.getRunUPTs().ToString() + "</RunUPTs>";
            aux_xml += "<TestCases>";
            aux_xml += "<LastNumberCase>" + partData.getLastNumberCase().ToString() + "</LastNumberCase>";
			// The count is taken once before the loop, and each case is written through
			// convertTestCaseDataToXML so both test set and single test case text share one
			// layout.
			int tam_aux_cases = partData.getTestCases().Count;

		    for (int i = 0; i < tam_aux_cases; i++)
		    {
			    aux_xml += convertTestCaseDataToXML(partData.getTestCases()[i]);
		    }
            aux_xml += "</TestCases>";
			

            // Each UPT becomes an Id followed by a Description. An empty description yields an
            // element with no text node, which the loader detects and turns back into an empty
            // string.
            aux_xml += "<UPTs>";
            		int tam_aux_upts = partData.getUPts().Count;

				    for (int i = 0; i < tam_aux_upts; i++)
				    {
					    DTUpt aux_upt = partData.getUPts()[i];
					
					    aux_xml += "<UPT><Id>" + aux_upt.getUPTId() + "</Id><Description>" + aux_upt.getUPTDescription() + "</Description></UPT>";
				    }
            aux_xml += "</UPTs>";

            aux_xml += "<CheckedParameters>";

                    // Checked parameters are written in list order as a name followed by its flag,
                    // and the loader rebuilds the list in the same order.
                    for (int i = 0; i < partData.getCheckedParametersToTest().Count; i++ )
                    {
                        DTCheckedParameter aux_checkedParam = partData.getCheckedParametersToTest()[i];

                        // getIsChecked().ToString() is expected to give "True" or "False", which
                        // Convert.ToBoolean accepts when the loader reads it back.
                        aux_xml += "<CheckedParameter><ParameterName>" + aux_checkedParam.getParameterName() +
                            "</ParameterName><IsChecked>" + aux_checkedParam.getIsChecked().ToString() + "</IsChecked></CheckedParameter>";

                    }
            aux_xml += "</CheckedParameters>";
		
		    // The closing TestSet tag is the last node the loader reads before closing its reader.
		    aux_xml += "</TestSet>";

		    return aux_xml;
        }

        // This function rapresents a Serialization from 'DTTestCase' Class to the <TestCase> element of a TestSet.
        public string convertTestCaseDataToXML(DTTestCase aux_testCase)
        {
            // Inside each Parameter the children are Type, Name, Mode, Value in that order; both
            // loaders depend on it. A null value concatenates as an empty string, so it is written
            // as an empty Value element and read back as null.
            int tam_aux_param = aux_testCase.getParameters().Count;

            string aux_xml = "<TestCase><Name>" + aux_testCase.getName() + "</Name><Parameters>";

            for (int j = 0; j < tam_aux_param; j++)
            {
                DTParameter aux_param = aux_testCase.getParameters()[j];

                aux_xml += "<Parameter><Type>" + aux_param.getType() + "</Type><Name>" + aux_param.getName()
                    + "</Name><Mode>" + aux_param.getAccessor() + "</Mode><Value>" + aux_param.getValue() + "</Value></Parameter>";
            }
            return aux_xml + "</Parameters></TestCase>";
        }

        // This function converts a <TestCase> element to 'DTTestCase' Class; an empty Value is read as null.
        public DTTestCase loadTestCaseDataFromXML(string xmlData)
        {
            // Setting XmlResolver to null stops the document from fetching any external resource
            // named in the text while it loads.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xmlData);

            Collection<DTParameter> aux_param_list = new Collection<DTParameter>();
            // The path is relative to the root TestCase element, so only Parameter elements
            // directly under its Parameters child are taken, in document order; no Parameters
            // means an empty list.
            foreach (XmlElement p in doc.DocumentElement.SelectNodes("Parameters/Parameter"))
            {
                // Each Parameter must contain Value, Name, Type and Mode children, since the
                // indexer returns null for a missing child and InnerText would then throw.
                string aux_paramValue = p["Value"].InnerText;
                // The DTParameter constructor takes name, type, mode, value, which differs from
                // the element order Type, Name, Mode, Value.
                aux_param_list.Add(new DTParameter(p["Name"].InnerText, p["Type"].InnerText, p["Mode"].InnerText,
                    aux_paramValue == "" ? null : aux_paramValue));
            }
            return new DTTestCase(doc.DocumentElement["Name"].InnerText, aux_param_list);
        }

        // This function converts a TestSet data from a XML Format to 'DTTestSet' Class
        public DTTestSet loadTestSetDataFromXML(string xmlData)
        {
            // Reads the exact string produced by convertTestSetDataToXML by stepping an
            // XmlTextReader node by node; every Read count below assumes start tag, text, end tag
            // for each simple element and no whitespace nodes. The collections are filled in
            // document order and handed to the DTTestSet constructor together with the last case
            // number, procedure id and RunUPTs flag.
            DTTestSet aux_test_set;
		
            Collection<DTUpt> aux_collection_upt = new Collection<DTUpt>();
            Collection<DTTestCase> aux_collection_testCase = new Collection<DTTestCase>();
            Collection<DTCheckedParameter> aux_collection_checkedParam = new Collection<DTCheckedParameter>();

            // The reader keeps whitespace nodes by default, so any indentation in xmlData would
            // shift all fixed positions that follow.
            XmlTextReader aux_xmlDoc = new XmlTextReader(new StringReader(xmlData));
            aux_xmlDoc.XmlResolver = null;

		    // The first Read lands on the TestSet start tag; an XML declaration before it would
		    // add a node and move every later position by one.
		    aux_xmlDoc.Read();

		    //lectura del ProcedureID
		    // avanza el puntero hasta el tag correcto, que se averigua con la función Name
		    aux_xmlDoc.Read();
		    // Two more Reads pass the ProcedureId start tag and stop on its text node, whose Value
		    // is the id.
		    aux_xmlDoc.Read();
		    //obtiene el procedure Id
		    int aux_procId = Convert.ToInt32(aux_xmlDoc.Value);
		    //avanza el puntero para leer el RunUPTs
		    aux_xmlDoc.Read();
		    // Three Reads go from the ProcedureId text past its end tag and the RunUPTs start tag
		    // to the RunUPTs text.
		    aux_xmlDoc.Read();
		    aux_xmlDoc.Read();
		    //obtiene RunUPTs ( true o false)
		    bool aux_runUPts = Convert.ToBoolean(aux_xmlDoc.Value);
		    // Four Reads pass the RunUPTs end tag and the TestCases and LastNumberCase start tags
		    // to reach the LastNumberCase text.
		    aux_xmlDoc.Read();
		    aux_xmlDoc.Read();
		    aux_xmlDoc.Read();
		    aux_xmlDoc.Read();
		    //obtiene el lastNumberCase
		    int aux_lastNumber = Convert.ToInt32(aux_xmlDoc.Value);
		    aux_xmlDoc.Read();
            // After the LastNumberCase end tag the reader sits on either the first TestCase start
            // tag or the TestCases end tag; the end tag's LocalName is "TestCases", so the loop
            // below does not run when there are no cases.
            aux_xmlDoc.Read(); 		
		    //comienza a leer los TestCases

            // en el caso que no haya test cases no entra en el WHILE.
            // en caso de que alla testcases pero no parámetros, no se obtienen parámetros 

		    while (aux_xmlDoc.LocalName == "TestCase")
		    {
                // From the TestCase start tag: Name start tag, then its text (the case name), then
                // Name end tag, Parameters start tag, and finally the first Parameter start tag or
                // the Parameters end tag.
                aux_xmlDoc.Read();
                aux_xmlDoc.Read();
                string aux_testCaseName = aux_xmlDoc.Value;
                aux_xmlDoc.Read();
                aux_xmlDoc.Read();
                aux_xmlDoc.Read();

                Collection<DTParameter> aux_param_list = new Collection<DTParameter>();
			    //obtiene los <parameter>
			    while (aux_xmlDoc.LocalName == "Parameter")
			    {

                    // Each value is reached with three Reads from the previous text node: end tag,
                    // next start tag, text. This relies on Type, Name and Mode always holding
                    // text, since an empty one has no text node and would offset the rest.
                    aux_xmlDoc.Read();
                    aux_xmlDoc.Read();
                    string aux_paramType = aux_xmlDoc.Value;
                    aux_xmlDoc.Read();
                    aux_xmlDoc.Read();
                    aux_xmlDoc.Read();
                    string aux_paramName = aux_xmlDoc.Value;  //obtiene el nombre del parámetro
                    aux_xmlDoc.Read();
                    aux_xmlDoc.Read();
                    aux_xmlDoc.Read();
                    string aux_paramAccessor = aux_xmlDoc.Value;	//obtiene el parámetro el valor del parámetro INOUT,IN o OUT
                    aux_xmlDoc.Read();
                    aux_xmlDoc.Read();
                    aux_xmlDoc.Read();
                    string aux_paramValue;
                    // An empty Value element has no text node, so the reader is already on the end
                    // tag of Value and the value is kept as null.
                    if (aux_xmlDoc.LocalName !="Value")           //este IF pregunta si el XML tiene el tag con value. (si estaba vacio se saco el Value).
                    {
                        // One extra Read moves from the Value text to the Value end tag, so both
                        // branches leave the reader on that end tag.
                        aux_paramValue= aux_xmlDoc.Value;	//obtiene el parámetro  del parámetro value.
                        aux_xmlDoc.Read();
                    }
                    else
                    {
                        aux_paramValue = null;
                    }
                    
                    // These Reads pass the Parameter end tag and stop on the next Parameter start
                    // tag or the Parameters end tag, which ends the inner loop.
                    aux_xmlDoc.Read();
                    aux_xmlDoc.Read();

                    aux_param_list.Add(new DTParameter(aux_paramName, aux_paramType, aux_paramAccessor, aux_paramValue));
			    }

			    //añadir a lista de parámetros , el case que se lee actualmente y su lista de parámetros
                DTTestCase aux_case = new DTTestCase(aux_testCaseName,aux_param_list);

                // From the Parameters end tag, these Reads pass the TestCase end tag and reach the
                // next TestCase start tag or the TestCases end tag.
                aux_xmlDoc.Read(); aux_xmlDoc.Read();

			    // Cases are added in document order, so their list positions match the written
			    // order.
			    aux_collection_testCase.Add(aux_case);
            }

		    //obtener el upt_name            
            aux_xmlDoc.Read(); aux_xmlDoc.Read();
		    // The two Reads before this loop move from the TestCases end tag past the UPTs start
		    // tag to the first UPT or the UPTs end tag.
		    while (aux_xmlDoc.LocalName == "UPT")
		    {
                aux_xmlDoc.Read();
                aux_xmlDoc.Read();
                // The Id text must be an integer string, as Convert.ToInt32 throws on anything
                // else.
                int aux_uptId = Convert.ToInt32(aux_xmlDoc.Value);
                aux_xmlDoc.Read();
                aux_xmlDoc.Read(); aux_xmlDoc.Read();
                string aux_uptDescription;
                // A Description with no text has no text node, so the reader is already on the end
                // tag of Description and an empty string is used instead.
                if (aux_xmlDoc.LocalName != "Description")
                {
                    // Only a text node carries the description; the extra Read moves onto the
                    // Description end tag so both branches end in the same place.
                    aux_uptDescription = aux_xmlDoc.Value;
                    aux_xmlDoc.Read();
                }
                else
                {
                    aux_uptDescription = "";
                }
                //agregarlo a un DTUpt
			    aux_collection_upt.Add(new DTUpt(aux_uptId,aux_uptDescription));		
		    
                
                // Passes the Description end tag and the UPT end tag to reach the next UPT start
                // tag or the UPTs end tag.
                aux_xmlDoc.Read();
                aux_xmlDoc.Read();
            }

		    //obtener lista de checkedParameters
            aux_xmlDoc.Read(); aux_xmlDoc.Read();
		    // The two Reads before this loop move from the UPTs end tag past the CheckedParameters
		    // start tag to the first CheckedParameter or the closing tag.
		    while (aux_xmlDoc.LocalName == "CheckedParameter")
		    {
			    aux_xmlDoc.Read();
			    aux_xmlDoc.Read();
                string name = aux_xmlDoc.Value;
			    aux_xmlDoc.Read();
			    aux_xmlDoc.Read();
			    aux_xmlDoc.Read();
			    // The flag text must parse as a boolean; "True" and "False" as written by the
			    // serializer both do.
			    bool isChecked = Convert.ToBoolean(aux_xmlDoc.Value);
			    // Moves to the IsChecked end tag; the two Reads after the Add pass the
			    // CheckedParameter end tag and reach the next entry or the CheckedParameters end
			    // tag.
			    aux_xmlDoc.Read();
                aux_collection_checkedParam.Add(new DTCheckedParameter(name, isChecked));
			    aux_xmlDoc.Read();
			    aux_xmlDoc.Read();
            }

		    // This final Read reaches the TestSet end tag, and Close releases the reader and its
		    // StringReader.
		    aux_xmlDoc.Read();
		    aux_xmlDoc.Close();	//cerrar el stream y liberar el recurso.
		
		    //construir y devolver testset
		    aux_test_set = new DTTestSet(aux_collection_testCase, aux_collection_upt,aux_lastNumber ,aux_procId, aux_runUPts, aux_collection_checkedParam);
		    return aux_test_set;
        }

        #endregion

        #region Log XML Functions
        
        // This function return 'null' when the Log file doesn't exist.
        // Otherwise, it loads the data in XML file to 'DTLog' Class.
        public DTLog read_XMLLog(string ruta)
        {
            // Returns null whenever Load throws, which covers a missing file and also an
            // unreadable or malformed one, because every exception is caught alike.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
			// entro stays true only when Load finishes, and that decides between building a log
			// and returning null.
			bool entro=true;
			try
			{															
				xmlDoc.Load(ruta);										
			}
			catch(Exception aux_exc){
				aux_exc.GetType();
				entro=false;
			}


			// The file must contain at least one log element; only the first one is used, and
			// every TestSet element beneath it, at any depth, becomes an entry.
			if(entro)
			{
                // Crear el objeto DTLog
                Collection<DTTestSetLog> testSets = new Collection<DTTestSetLog>();

                // Necesito los datos de cada <TestSet>
                XmlNodeList tags_log = xmlDoc.GetElementsByTagName("log");

                // hay solo un tag log obtengo la lista de TestSets.
                XmlNodeList aux_list = ((XmlElement)tags_log[0]).GetElementsByTagName("TestSet");

                // por cada TestSet tengo que obtener los datos

                foreach (XmlElement ts_elem in aux_list)
                {
                    int contador = 0;                      // contador para recorrer los nodos. Cada Tag es una lista de nodos. 

                    string TestSetName = ts_elem.GetAttribute("name");		// obtengo el name
                    string TestSetDescription = ts_elem.GetAttribute("description");	// obtengo la description

                    XmlNodeList ts_levelList = ts_elem.GetElementsByTagName("Level");	// obtengo la lista de Levels
                    // GetElementsByTagName searches all descendants in document order, so index 0
                    // is the test set's own Level, Procedure and DataResult, because
                    // writeDTTestSetXML writes them before any test case elements that also
                    // contain a DataResult.
                    string ts_levelValue = ((XmlElement)ts_levelList[contador]).GetAttribute("value"); // obtengo el atributo value del nodo indicado en 'contador'

                    XmlNodeList ts_procList = ts_elem.GetElementsByTagName("Procedure");	// idem
                    string ts_procValue = ((XmlElement)ts_procList[contador]).GetAttribute("value");

                    XmlNodeList ts_dResultList = ts_elem.GetElementsByTagName("DataResult");
                    DTTestSetEnumResult DResult;
                    // The result text is compared with the enum names: "Fail" gives Fail, "OK"
                    // gives OK, and anything else, including an empty string for a missing
                    // attribute, gives NotExecuted.
                    if (((XmlElement)ts_dResultList[contador]).GetAttribute("result") == DTTestSetEnumResult.Fail.ToString())
                    {
                        DResult = DTTestSetEnumResult.Fail;
                    }
                    else
                    {
                        if (((XmlElement)ts_dResultList[contador]).GetAttribute("result") == DTTestSetEnumResult.OK.ToString())
                        {
                            DResult = DTTestSetEnumResult.OK;
                        }
                        else
                        {
                            DResult = DTTestSetEnumResult.NotExecuted;
                        }
                    }

                    // Counts, percentage, time and date stay as the attribute strings;
                    // GetAttribute returns an empty string when an attribute is absent.
                    string ts_sPercentage = ((XmlElement)ts_dResultList[contador]).GetAttribute("successPercentage");
                    string ts_eTime = ((XmlElement)ts_dResultList[contador]).GetAttribute("executionTime");
                    string ts_Date = ((XmlElement)ts_dResultList[contador]).GetAttribute("date");
                    string ts_sCases = ((XmlElement)ts_dResultList[contador]).GetAttribute("successfulCases");
                    string ts_eCases = ((XmlElement)ts_dResultList[contador]).GetAttribute("errorCases");
                    string ts_nCases = ((XmlElement)ts_dResultList[contador]).GetAttribute("notExecutedCases");


                    // Only the Level value "long" makes a full entry with PVUs and test cases;
                    // "short", an empty value or any other text makes a plain DTTestSetLog.
                    DTTestSetResultLog TestSetLog = new DTTestSetResultLog(DResult, ts_sPercentage, ts_eTime, ts_Date, ts_sCases, ts_eCases, ts_nCases);
                    // pregunto si es un log largo o no. En caso de que sea, crear rest del objeto. PARTIAL
                    if (ts_levelValue == "long")
                    {
                        Collection<DTPVULog> pvuTable = new Collection<DTPVULog>();
                        Collection<DTTestCaseLog> testCaseTable = new Collection<DTTestCaseLog>();

                        XmlNodeList ts_pvusetList = ts_elem.GetElementsByTagName("PVUSet");	// primero obtengo un nodo

                        // A long entry must contain a PVUSet and a TestCaseSet, since index 0 of
                        // each is cast without a check; writeDTTestSetXML always writes both for
                        // long levels, even when empty.
                        XmlNodeList aux_pvusList = ((XmlElement)ts_pvusetList[0]).GetElementsByTagName("PVU");	//hay solo un hijo llamado PVUSet.

                        contador = 0;
                        // Cargo los datos de cada PVU
                        foreach (XmlElement pvus_host in aux_pvusList)
                        {
                            string pvus_Name = pvus_host.GetAttribute("name");				//  name
                            string pvus_Desc = pvus_host.GetAttribute("description");		//	description
                            pvuTable.Add(new DTPVULog(pvus_Name, pvus_Desc));
                            contador++;
                        }

                        // process testCaseSet, es igual a todo lo de arriba

                        XmlNodeList ts_tcsetList = ts_elem.GetElementsByTagName("TestCaseSet");
                        // Each TestCase under the set's TestCaseSet is read with its own
                        // DataResult, Inputs, RealOutputs, ExpectedOutputs and PVUResults
                        // children.
                        XmlNodeList aux_tcsList = ((XmlElement)ts_tcsetList[0]).GetElementsByTagName("TestCase");

                        contador = 0;
                        foreach (XmlElement tc_host in aux_tcsList)
                        {
                            string tc_Name = tc_host.GetAttribute("name");		//		name
                            string tc_Desc = tc_host.GetAttribute("description");

                            // ToLower is needed because the writer stores bool.ToString(), which
                            // is "True" or "False"; any other text, or a missing attribute, counts
                            // as false.
                            bool tc_Empty = tc_host.GetAttribute("testSetEmpty").ToLower() == "true";


                            XmlNodeList tc_dResultList = tc_host.GetElementsByTagName("DataResult");
                            DTTestCaseEnumResult tc_DResult;
                            // Mapped like the test set result: "Fail" and "OK" match their enum
                            // names and everything else is NotExecuted.
                            if (((XmlElement)tc_dResultList[0]).GetAttribute("result") == DTTestCaseEnumResult.Fail.ToString())
                            {
                                tc_DResult = DTTestCaseEnumResult.Fail;
                            }
                            else
                            {
                                if (((XmlElement)tc_dResultList[0]).GetAttribute("result") == DTTestCaseEnumResult.OK.ToString())
                                {
                                    tc_DResult = DTTestCaseEnumResult.OK;
                                }
                                else
                                {
                                    tc_DResult = DTTestCaseEnumResult.NotExecuted;
                                }
                            }

                            Collection<DTParamLog> tc_InputsTable = new Collection<DTParamLog>();
                            XmlNodeList tc_inputsList = tc_host.GetElementsByTagName("Inputs");
                            // Inputs children are named input, while both output lists use output,
                            // so each list is told apart only by its parent element.
                            XmlNodeList tclInputsList = ((XmlElement)tc_inputsList[0]).GetElementsByTagName("input");

                            contador = 0;

                            foreach (XmlElement tci_host in tclInputsList)
                            {
                                string tci_Name = tci_host.GetAttribute("name");	//	name
                                string tci_Type = tci_host.GetAttribute("type");	//	type
                                string tci_Value = tci_host.GetAttribute("value");	//	value
                                tc_InputsTable.Add(new DTParamLog(tci_Name, tci_Type, tci_Value));

                                contador++;
                            }

                            Collection<DTParamLog> tc_REOutputsTable = new Collection<DTParamLog>();
                            XmlNodeList tc_RealesOutputsList = tc_host.GetElementsByTagName("RealOutputs");
                            // Every test case must have RealOutputs and ExpectedOutputs elements,
                            // and the values are kept as the stored strings.
                            XmlNodeList tcrOutputsList = ((XmlElement)tc_RealesOutputsList[0]).GetElementsByTagName("output");

                            contador = 0;
                            foreach (XmlElement tcro_host in tcrOutputsList)
                            {
                                string tcro_Name = tcro_host.GetAttribute("name");	//	name
                                string tcro_Type = tcro_host.GetAttribute("type");	//	type
                                string tcro_Value = tcro_host.GetAttribute("value");   //	value
                                tc_REOutputsTable.Add(new DTParamLog(tcro_Name, tcro_Type, tcro_Value));
                                contador++;
                            }

                            Collection<DTParamLog> tc_EOutputsTable = new Collection<DTParamLog>();
                            XmlNodeList tc_EOutputsList = tc_host.GetElementsByTagName("ExpectedOutputs");
                            XmlNodeList tceOutputsList = ((XmlElement)tc_EOutputsList[0]).GetElementsByTagName("output");

                            contador = 0;
                            foreach (XmlElement tceo_host in tceOutputsList)
                            {
                                string tceo_Name = tceo_host.GetAttribute("name");	//	name
                                string tceo_Type = tceo_host.GetAttribute("type");	//	type
                                string tceo_Value = tceo_host.GetAttribute("value");	//	value
                                tc_EOutputsTable.Add(new DTParamLog(tceo_Name, tceo_Type, tceo_Value));
                                contador++;
                            }

                            Collection<DTPVUResultLog> tc_PVURTable = new Collection<DTPVUResultLog>();
                            XmlNodeList tc_PVUResultsList = tc_host.GetElementsByTagName("PVUResults");
                            // These PVU elements sit under the test case's PVUResults, apart from
                            // the set-level PVUSet, and carry result and message text instead of a
                            // description.
                            XmlNodeList tcpvuRList = ((XmlElement)tc_PVUResultsList[0]).GetElementsByTagName("PVU");

                            foreach (XmlElement tcpvur_host in tcpvuRList)
                            {
                                string tcpvur_Name = tcpvur_host.GetAttribute("name");	// name
                                string tcpvur_Result = tcpvur_host.GetAttribute("result");	// result
                                string tcpvur_Message = tcpvur_host.GetAttribute("message");	// message
                                tc_PVURTable.Add(new DTPVUResultLog(tcpvur_Name, tcpvur_Result, tcpvur_Message));
                            }

                            //adding testcase 
                            testCaseTable.Add(new DTTestCaseLog(tc_Name, tc_Desc,tc_Empty ,tc_DResult, tc_InputsTable, tc_REOutputsTable, tc_EOutputsTable, tc_PVURTable));
                            contador++;
                        }// end foreach

                        // The DTTestSetLongLog keeps the set's name, description, level, procedure
                        // and summary plus the PVU and test case tables, in document order.
                        DTTestSetLongLog tsll_host = new DTTestSetLongLog(TestSetName, TestSetDescription, ts_levelValue, ts_procValue, TestSetLog, pvuTable, testCaseTable);
                        testSets.Add(tsll_host);
                    }
                    else
                    {
                        // crear el DTTestSetComponent
                        testSets.Add(new DTTestSetLog(TestSetName, TestSetDescription, ts_levelValue, ts_procValue, TestSetLog));
                    }
                }

                //crear el objeto DTLog
                DTLog return_log = new DTLog(testSets);
                // Holds every test set found, short and long, in file order; a log element with no
                // TestSet gives an empty collection.
                return return_log;
            }
            else
            {
                return null;
            }
        }

        // This function write the log file in XML format 
        // if the file don't exists, creates the file.
        public void write_XMLLog(DTLog data, string path_file, EnumLogLevel level)
        {
            // New entries are appended to the existing document, so repeated calls on one path
            // build up a growing log rather than replacing it.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            // When the file is missing, an empty file is created and the document starts with a
            // bare log root; when it exists, it must already hold XML with a log element, since
            // Load throws otherwise.
            if (!File.Exists(path_file))
            {
                // Close releases the handle File.Create opens, so the Save at the end can write to
                // the same path.
                File.Create(path_file).Close();
				doc.AppendChild(doc.CreateElement("log"));				
            }
            else
            {
                doc.Load(path_file);
            }


            // Only DTTestSetLongLog entries are written; a plain DTTestSetLog has no case data and
            // is passed over here.
            foreach (DTTestSetLog ts_host in data.TestSets)
            {
                if (ts_host is DTTestSetLongLog)
                {
                    // creo el elemento TestSet
                    this.writeDTTestSetXML((DTTestSetLongLog)ts_host, level, doc);
                }
            }
            // Save writes the whole document back, so existing entries plus the ones just appended
            // replace the file contents.
            doc.Save(path_file);
        }

        // Method requested only by 'write_XMLLog' function.
        private void writeDTTestSetXML(DTTestSetLongLog dt, EnumLogLevel level, XmlDocument doc)
        {

            // The Nothing level or a null entry writes nothing. The level sets both what is
            // written and the Level text that read_XMLLog later uses to choose short or long
            // entries.
            if (level != EnumLogLevel.Nothing && dt != null)
            {
                // With an error-only level a test set is written only when its result is Fail or
                // NotExecuted, as saveTestSetLog counts errors; an OK set produces nothing.
                if ((level == EnumLogLevel.PartialError || level == EnumLogLevel.TotalError) && !(dt.Result.Result == DTTestSetEnumResult.Fail || dt.Result.Result == DTTestSetEnumResult.NotExecuted))
                {
                }
                else
                {
                    XmlAttribute aux_atributo = null;
                    XmlNode aux_elem = null;
                    XmlNode aux_host = null;
                    XmlNode aux_host2 = null;
                    XmlNode aux_host3 = null;
                    XmlNode aux_host4 = null;
                    XmlNode aux_root = null;

                    // The new TestSet goes under the first log element of the document, which
                    // write_XMLLog guarantees for a new file and requires of a loaded one.
                    aux_root = doc.CreateElement("TestSet");
                    doc.GetElementsByTagName("log")[0].AppendChild(aux_root);

                    //name
                    aux_atributo = doc.CreateAttribute("name");
                    aux_atributo.InnerText = dt.Name;
                    aux_root.Attributes.Append(aux_atributo);

                    //description
                    aux_atributo = doc.CreateAttribute("description");
                    aux_atributo.InnerText = dt.Description;
                    aux_root.Attributes.Append(aux_atributo);

                    // Level
                    aux_elem = doc.CreateElement("Level");
                    aux_atributo = doc.CreateAttribute("value");

                    // PartialAll and PartialError give "short" and the two Total levels give
                    // "long"; any other level leaves the value empty, which read_XMLLog also
                    // treats as short.
                    if (level == EnumLogLevel.PartialAll || level == EnumLogLevel.PartialError)
                    {
                        aux_atributo.InnerText = "short";
                    }
                    else
                    {
                        if (level == EnumLogLevel.TotalError || level == EnumLogLevel.TotalAll)
                        {
                            aux_atributo.InnerText = "long";
                        }
                    }
                    // para efectos visuales se insert el atributo en el elemento..
                    // metodo de XmlNode
                    aux_elem.Attributes.Append(aux_atributo);
                    // ... y se pone el elemento en el root.
                    aux_root.AppendChild(aux_elem);


                    // Procedure
                    aux_elem = doc.CreateElement("Procedure");
                    aux_atributo = doc.CreateAttribute("value");
                    aux_atributo.InnerText = dt.ProcedureName;
                    aux_elem.Attributes.Append(aux_atributo);
                    aux_root.AppendChild(aux_elem);

                    // DataResult
                    aux_elem = doc.CreateElement("DataResult");
                    // DataResult is always written; with a null Result it has no attributes, so
                    // read_XMLLog reads the result as NotExecuted and the other fields as empty
                    // strings.
                    aux_root.AppendChild(aux_elem);

                    // != NULL
                    if (dt.Result != null)
                    {
                        aux_atributo = doc.CreateAttribute("result");
                        aux_atributo.InnerText = dt.Result.Result.ToString();
                        aux_elem.Attributes.Append(aux_atributo);

                        aux_atributo = doc.CreateAttribute("successPercentage");
                        aux_atributo.InnerText = dt.Result.SuccessPercentage;
                        aux_elem.Attributes.Append(aux_atributo);

                        aux_atributo = doc.CreateAttribute("executionTime");
                        aux_atributo.InnerText = dt.Result.ExecutionTime;
                        aux_elem.Attributes.Append(aux_atributo);

                        aux_atributo = doc.CreateAttribute("date");
                        aux_atributo.InnerText = dt.Result.Date;
                        aux_elem.Attributes.Append(aux_atributo);

                        aux_atributo = doc.CreateAttribute("successfulCases");
                        aux_atributo.InnerText = dt.Result.SuccessfulCases;
                        aux_elem.Attributes.Append(aux_atributo);

                        aux_atributo = doc.CreateAttribute("errorCases");
                        aux_atributo.InnerText = dt.Result.ErrorCases;
                        aux_elem.Attributes.Append(aux_atributo);

                        aux_atributo = doc.CreateAttribute("notExecutedCases");
                        aux_atributo.InnerText = dt.Result.NotExecutedCases;
                        aux_elem.Attributes.Append(aux_atributo);
                    }

                    // Only the Total levels add the PVU and test case detail, which matches
                    // read_XMLLog reading it only for "long" entries.
                    if (level == EnumLogLevel.TotalError || level == EnumLogLevel.TotalAll)
                    {
                        //PVUSet
                        aux_elem = doc.CreateElement("PVUSet");
                        aux_root.AppendChild(aux_elem);
                        // PVUSet is appended before this null check, so the element exists even
                        // with no PVUs, as read_XMLLog needs it at index 0.
                        if (dt.PVUSet != null)
                        {
                            foreach (DTPVULog pvu in dt.PVUSet)
                            {
                                if (pvu != null)
                                {
                                    aux_host = doc.CreateElement("PVU");
                                    aux_atributo = doc.CreateAttribute("name");
                                    aux_atributo.InnerText = pvu.Name;
                                    aux_host.Attributes.Append(aux_atributo);

                                    aux_atributo = doc.CreateAttribute("description");
                                    aux_atributo.InnerText = pvu.Description;
                                    aux_host.Attributes.Append(aux_atributo);

                                    aux_elem.AppendChild(aux_host);
                                }
                            }
                        }
                        //TestCaseSet
                        aux_elem = doc.CreateElement("TestCaseSet");
                        aux_root.AppendChild(aux_elem);
                        if (dt.TestCaseSet != null)
                        {
                            foreach (DTTestCaseLog tc in dt.TestCaseSet)
                            {
                                // Null test cases are skipped, and under TotalError cases whose
                                // result is OK are also left out, so only Fail and NotExecuted
                                // cases are kept.
                                if (tc != null && !(level == EnumLogLevel.TotalError && tc.Result == DTTestCaseEnumResult.OK))
                                {
                                    aux_host = doc.CreateElement("TestCase");
                                    aux_elem.AppendChild(aux_host);

                                    aux_atributo = doc.CreateAttribute("name");
                                    aux_atributo.InnerText = tc.Name;
                                    aux_host.Attributes.Append(aux_atributo);

                                    aux_atributo = doc.CreateAttribute("description");
                                    aux_atributo.InnerText = tc.Description;
                                    aux_host.Attributes.Append(aux_atributo);

                                    // bool.ToString() stores "True" or "False"; read_XMLLog
                                    // lowercases it before comparing.
                                    aux_atributo = doc.CreateAttribute("testSetEmpty");
                                    aux_atributo.InnerText = tc.TestSetEmpty.ToString();
                                    aux_host.Attributes.Append(aux_atributo);

                                    // DataResult
                                    aux_host2 = doc.CreateElement("DataResult");
                                    aux_host.AppendChild(aux_host2);

                                    //result
                                    aux_atributo = doc.CreateAttribute("result");
                                    aux_atributo.InnerText = tc.Result.ToString();
                                    aux_host2.Attributes.Append(aux_atributo);

                                    // Inputs
                                    aux_host2 = doc.CreateElement("Inputs");
                                    aux_host.AppendChild(aux_host2);

                                    if (tc.Inputs != null)
                                    {
                                        foreach (DTParamLog pl in tc.Inputs)
                                        {
                                            if (pl != null)
                                            {
                                                aux_host3 = doc.CreateElement("input");
                                                aux_host2.AppendChild(aux_host3);

                                                aux_atributo = doc.CreateAttribute("name");
                                                aux_atributo.InnerText = pl.Name;
                                                aux_host3.Attributes.Append(aux_atributo);

                                                aux_atributo = doc.CreateAttribute("type");
                                                aux_atributo.InnerText = pl.Type;
                                                aux_host3.Attributes.Append(aux_atributo);

                                                aux_atributo = doc.CreateAttribute("value");
                                                aux_atributo.InnerText = pl.Value;
                                                aux_host3.Attributes.Append(aux_atributo);
                                            }
                                        }
                                    }
                                    // RealOutputs
                                    aux_host2 = doc.CreateElement("RealOutputs");
                                    aux_host.AppendChild(aux_host2);

                                    if (tc.RealOutputs != null)
                                    {
                                        foreach (DTParamLog pl in tc.RealOutputs)
                                        {
                                            if (pl != null)
                                            {
                                                aux_host3 = doc.CreateElement("output");
                                                aux_host2.AppendChild(aux_host3);

                                                aux_atributo = doc.CreateAttribute("name");
                                                aux_atributo.InnerText = pl.Name;
                                                aux_host3.Attributes.Append(aux_atributo);

                                                aux_atributo = doc.CreateAttribute("type");
                                                aux_atributo.InnerText = pl.Type;
                                                aux_host3.Attributes.Append(aux_atributo);

                                                aux_atributo = doc.CreateAttribute("value");
                                                aux_atributo.InnerText = pl.Value;
                                                aux_host3.Attributes.Append(aux_atributo);
                                            }
                                        }
                                    }

                                    // ExpectedOutputs
                                    aux_host2 = doc.CreateElement("ExpectedOutputs");
                                    aux_host.AppendChild(aux_host2);

                                    if (tc.ExpectedOutputs != null)
                                    {
                                        foreach (DTParamLog pl in tc.ExpectedOutputs)
                                        {
                                            if (pl != null)
                                            {
                                                aux_host3 = doc.CreateElement("output");
                                                aux_host2.AppendChild(aux_host3);

                                                aux_atributo = doc.CreateAttribute("name");
                                                aux_atributo.InnerText = pl.Name;
                                                aux_host3.Attributes.Append(aux_atributo);

                                                aux_atributo = doc.CreateAttribute("type");
                                                aux_atributo.InnerText = pl.Type;
                                                aux_host3.Attributes.Append(aux_atributo);

                                                aux_atributo = doc.CreateAttribute("value");
                                                aux_atributo.InnerText = pl.Value;
                                                aux_host3.Attributes.Append(aux_atributo);
                                            }
                                        }
                                    }
                                    // PVUResults
                                    aux_host2 = doc.CreateElement("PVUResults");
                                    aux_host.AppendChild(aux_host2);

                                    if (tc.PVUResults != null)
                                    {
                                        foreach (DTPVUResultLog pvuR in tc.PVUResults)
                                        {
                                            if (pvuR != null)
                                            {
                                                aux_host3 = doc.CreateElement("PVU");
                                                aux_host2.AppendChild(aux_host3);

                                                aux_atributo = doc.CreateAttribute("name");
                                                aux_atributo.InnerText = pvuR.Name;
                                                aux_host3.Attributes.Append(aux_atributo);

                                                aux_atributo = doc.CreateAttribute("result");
                                                aux_atributo.InnerText = pvuR.Result;
                                                aux_host3.Attributes.Append(aux_atributo);

                                                aux_atributo = doc.CreateAttribute("message");
                                                aux_atributo.InnerText = pvuR.Message;
                                                aux_host3.Attributes.Append(aux_atributo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds an indented request document with no XML declaration: a procedure element naming
        /// procedureName, a variables element with one variable per IN, INOUT and OUT entry in cp,
        /// and a UPTs element. When cp is null, variables is written empty.
        /// </summary>
        public string getXMLRequest(string procedureName, TestCase cp, Collection<UPT> upts, bool runUPTs)
        {
            StringBuilder sb=new StringBuilder();
            StringWriter stringwriter = new StringWriter(sb);
            // The writer writes into sb through the StringWriter, so the finished text is read
            // from sb after the writer is closed.
            XmlTextWriter xmlWriter= new XmlTextWriter (stringwriter);
            xmlWriter.Formatting = System.Xml.Formatting.Indented;
            
            
            // ESCRITURA DE REQUEST
            
            xmlWriter.WriteStartElement("request");
            

            xmlWriter.WriteStartElement("procedure");
            xmlWriter.WriteAttributeString("name",procedureName);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("variables");
            
            if (cp!=null)
            {
                for (int i=0;i<cp.parameters.Count;i++)
                {
                    // IN and INOUT entries are sent as variables with their value in a CDATA
                    // section; the name attribute holds only the parameter name, without the
                    // procedure prefix the expected document uses.
                    if ((cp.parameters[i].getMode()=="IN") || (cp.parameters[i].getMode()=="INOUT"))
                    {
                        
                        xmlWriter.WriteStartElement("variable");
                        xmlWriter.WriteAttributeString("name",cp.parameters[i].getName());
                        // An empty or null value is replaced by the type's default from
                        // valueByDefault, so a NUMERIC entry with no value goes out as 0.
                        if (!String.IsNullOrEmpty(cp.parameters[i].getValue()))
                            xmlWriter.WriteCData(cp.parameters[i].getValue());
                        else
                            xmlWriter.WriteCData(valueByDefault(cp.parameters[i].getType()));
                        xmlWriter.WriteEndElement();

                        // After an INOUT entry the index moves on to the following entry, which
                        // the OUT check below then examines; the loop's own increment then passes
                        // it, so that entry is never handled as an IN.
                        if (cp.parameters[i].getMode()== "INOUT")
                            i++;
                    }

                    // Runs on the current index, so an OUT entry, including one right after an
                    // INOUT, is also written with its value or its default.
                    if (cp.parameters[i].getMode()== "OUT")
                    {
                        
                        xmlWriter.WriteStartElement("variable");
                        xmlWriter.WriteAttributeString("name",cp.parameters[i].getName());
                        if (!String.IsNullOrEmpty(cp.parameters[i].getValue()))
                            xmlWriter.WriteCData(cp.parameters[i].getValue());
                        else
                            xmlWriter.WriteCData(valueByDefault(cp.parameters[i].getType()));
                        xmlWriter.WriteEndElement();
                    }
                }


            }

            xmlWriter.WriteEndElement();
            
            xmlWriter.WriteStartElement("UPTs");
            // execute is always written as "True" or "False"; UPT children are added only when
            // runUPTs is true, and upts is not read otherwise.
            xmlWriter.WriteAttributeString("execute",runUPTs.ToString());

            if (runUPTs)
		    {
			    foreach (UPT upt in upts)
			    {
				    xmlWriter.WriteStartElement("UPT");
				    // Each UPT id is resolved with Procedure.Get against
				    // UIServices.KB.CurrentModel, and the resulting procedure's Name is what the
				    // request carries.
				    Procedure p_upt = Procedure.Get(UIServices.KB.CurrentModel, upt.getUPTId());
				    xmlWriter.WriteAttributeString("name",p_upt.Name);
				    xmlWriter.WriteEndElement();
			    }
            }
            xmlWriter.WriteEndElement(); // UPTs Element

            xmlWriter.WriteEndElement(); // request Element
            
            //FINALIZA: ESCRITURA DE REQUEST

            xmlWriter.Close();
            
            // Close flushes the writer into sb before the text is taken, and the returned string
            // starts with the request element.
            return sb.ToString();
        }

        /// <summary>
        /// Builds the reference document that parseXMLResponse compares against: a response root
        /// with one variable per OUT entry and per entry after an INOUT, named as procedureName, an
        /// underscore, then the parameter name, with a type attribute and the value in CDATA. For
        /// procedure P and OUT parameter Total of type NUMERIC with no value, it gives a variable
        /// named P_Total with a CDATA value of 0.
        /// </summary>
        private string getXMLOutputExpected(string procedureName, TestCase cp)
        {
            StringBuilder sb=new StringBuilder();
            StringWriter stringwriter = new StringWriter(sb);
            XmlTextWriter xmlWriter= new XmlTextWriter (stringwriter);
            xmlWriter.Formatting = Formatting.Indented;
            
            
            /// ESCRITURA DE RESPONSE ESPERADA

            xmlWriter.WriteStartElement("response");
            
            int i=0;
            int j=i;
            if (cp!=null)
            {
                for (i=0;i<cp.parameters.Count;i++)
                {
                    j=i;
                    // For an INOUT entry the index moves to the following entry, and that entry is
                    // written only when its own mode is OUT or INOUT; IN entries write nothing.
                    if (cp.parameters[i].getMode()== "INOUT")
                        i++;

                    if ((cp.parameters[i].getMode()== "OUT") || ((cp.parameters[i].getMode()== "INOUT")))
                    {
                        xmlWriter.WriteStartElement("variable");
                        xmlWriter.WriteAttributeString("name",procedureName+"_"+cp.parameters[i].getName());
                        xmlWriter.WriteAttributeString("type",cp.parameters[i].getType());
                        // Empty values get the same defaults as the request, so an unspecified
                        // expected output is compared against the type's default.
                        if (!String.IsNullOrEmpty(cp.parameters[i].getValue()))
                            xmlWriter.WriteCData(cp.parameters[i].getValue());
                        else
                            xmlWriter.WriteCData(valueByDefault(cp.parameters[i].getType()));
                        xmlWriter.WriteEndElement();
                    }
                }
            }
            xmlWriter.WriteEndElement();
            
            //FINALIZA: ESCRITURA DE LA RESPONSE
            
            return sb.ToString();
        }

        /// <summary>
        /// Builds the log entry for one test case run: inputs from cp, then every expected variable
        /// matched against the response in order, then the UPT results from the response. The
        /// result is OK only when every checked comparison through equals succeeds and every UPT
        /// reports "true"; otherwise it is Fail.
        /// </summary>
        public DTTestCaseLog parseXMLResponse(string procedureName, Collection<CheckedParameter> checkedParametersToTest, TestCase cp, string xmlResponse)
        {
            /// Collections of: Inputs, Expected, Real, and PVUResults.
            Collection<DTParamLog> inputs = new Collection<DTParamLog>();
            Collection<DTParamLog> expecteds = new Collection<DTParamLog>();
            Collection<DTParamLog> reals = new Collection<DTParamLog>();
            Collection<DTPVUResultLog> results = new Collection<DTPVUResultLog>();
            // Obtengo los valores de entrada de cp.parameters y cargo la colección de inputs
            if (cp!=null)
            {
                // Inputs follow the same rule as getXMLRequest: IN and INOUT entries with defaults
                // filled in, and the entry after an INOUT is skipped.
                for (int i=0;i< cp.parameters.Count;i++)
                {
                    if ((cp.parameters[i].getMode()== "IN") || (cp.parameters[i].getMode()== "INOUT"))
                    {
                            if (!String.IsNullOrEmpty(cp.parameters[i].getValue()))
                                inputs.Add(new DTParamLog(cp.parameters[i].getName(), cp.parameters[i].getType(),
                                    cp.parameters[i].getValue()));
                            else
                                inputs.Add(new DTParamLog(cp.parameters[i].getName(), cp.parameters[i].getType(),
                                    valueByDefault(cp.parameters[i].getType())));
                            if (cp.parameters[i].getMode()== "INOUT")
                                i++;
                    }
               }
            }

            // The expected document is rebuilt from cp here, so its variables and order are those
            // of getXMLOutputExpected for the same procedureName.
            string xmlExpected=getXMLOutputExpected(procedureName,cp);
            XmlTextReader xmlExpectedReader = new XmlTextReader(new StringReader(xmlExpected));
            XmlTextReader xmlResponseReader = new XmlTextReader(new StringReader(xmlResponse));
            xmlExpectedReader.XmlResolver = null;
            xmlResponseReader.XmlResolver = null;
            // Both documents must have a response root; ReadStartElement throws when the first
            // element has another name, and then moves one node past the start tag.
            xmlExpectedReader.ReadStartElement("response");
            xmlResponseReader.ReadStartElement("response");

            // In the indented expected text this Read passes the whitespace after the root and
            // stops on the first variable start tag; with no variables the writer produces an
            // empty response element and the reader reaches EOF instead.
            xmlExpectedReader.Read();
            xmlResponseReader.Read();
            //salgo del response

            bool correct = true;
            string value="";
            string finalValue="";
            int n=0;
            
            // The loop ends on the response end tag or at EOF, and each pass handles one expected
            // variable and the response node at the matching position.
            while (!xmlExpectedReader.EOF && xmlExpectedReader.Name!="response")
            {
                // Expected names are written as the procedure name plus an underscore plus the
                // parameter name; removing procedureName.Length + 1 characters gets back the bare
                // parameter name, so procedureName must match the value passed to
                // getXMLOutputExpected.
                string name = xmlExpectedReader.GetAttribute("name").Remove(0, procedureName.Length + 1);
                string type = xmlExpectedReader.GetAttribute("type");
                // The expected reader moves onto the CDATA node, whose Value is the expected text;
                // the response reader is moved two nodes and its Value at that point is taken as
                // the returned value.
                xmlExpectedReader.Read();
                xmlResponseReader.Read();
                xmlResponseReader.Read();

                value=xmlExpectedReader.Value;
                finalValue=xmlResponseReader.Value;
                // n is never reset, so checkedParametersToTest must hold every output name, in the
                // same relative order as the expected variables; the search only moves forward
                // from the last match.
                while(checkedParametersToTest[n].getParameterName()!=name)
                    n++;
                // The post-increment starts the next search after the entry just used. Only
                // checked parameters are compared and can make the result Fail; unchecked ones are
                // recorded as "Not Required".
                if(checkedParametersToTest[n++].getIsChecked())
                {
                    reals.Add(new DTParamLog(name, type, value));
                    correct &= equals(type,value,finalValue);
                }
                else
                {
                    reals.Add(new DTParamLog(name, type, "Not Required"));
                }
                // Although named the other way round, expecteds holds the response values and
                // reals the values from the expected document, and they are passed to
                // DTTestCaseLog in that order, so the response values land in the real-outputs
                // position and the reference values in the expected-outputs position, matching
                // read_XMLLog.
                expecteds.Add(new DTParamLog(name, type, finalValue));

                // From the CDATA node the expected reader passes the variable end tag, the
                // indentation whitespace, and stops on the next variable or the response end tag;
                // the response reader is moved four nodes for each variable, so its layout must
                // keep the same spacing throughout.
                xmlExpectedReader.Read();
                xmlResponseReader.Read();
                xmlResponseReader.Read();

                xmlExpectedReader.Read();
                xmlExpectedReader.Read();
                xmlResponseReader.Read();
                xmlResponseReader.Read();

            }

            // After the variables, every node named UPT on the response side adds one PVU result,
            // and the reader is moved four nodes to the next one.
            while (xmlResponseReader.Name=="UPT")
            {
                string uptName = xmlResponseReader.GetAttribute("name");
                string uptResult = xmlResponseReader.GetAttribute("result");
                string uptMessage ="";
                // Only the exact lowercase text "true" counts as success; any other value,
                // including a missing attribute, sets the whole case to Fail.
                if (uptResult.Equals("true"))
                {
                    uptMessage ="Succesfull";
                    correct &= true;
                }
                else
                {
                    uptMessage ="The Procedure '"+uptName+"' Fail";
                    correct = false;
                }
                results.Add(new DTPVUResultLog(uptName, uptResult, uptMessage));
                xmlResponseReader.Read();
                xmlResponseReader.Read();
                xmlResponseReader.Read();
                xmlResponseReader.Read();
            }

            xmlExpectedReader.Close();
            xmlResponseReader.Close();

            // With a test case, its name is used; without one, the entry is named "Empty" and its
            // testSetEmpty flag is true. The description is always "Empty".
            if (cp!=null)
            {
                if (correct)
                    return new DTTestCaseLog(cp.name, "Empty", false,DTTestCaseEnumResult.OK, inputs, expecteds, reals, results);
                else
                    return new DTTestCaseLog(cp.name, "Empty", false,DTTestCaseEnumResult.Fail, inputs, expecteds, reals, results);
            }
            else
            {
                if (correct)
                    return new DTTestCaseLog("Empty","Empty", true,DTTestCaseEnumResult.OK,  inputs, expecteds, reals, results);
                else
                    return new DTTestCaseLog("Empty", "Empty", true,DTTestCaseEnumResult.Fail, inputs, expecteds, reals, results);
            } 
        }

        private string valueByDefault(string type)
        {
            // Matching is by prefix and checked in order, so any type whose text begins with
            // NUMERIC gives "0", and a type such as DATETIME falls into the DATE branch. The date
            // default is today's day and month padded to two digits followed by the four-digit
            // year, with no separators, so day 5 of month 3 begins "0503". Unknown types give an
            // empty string.
            if (type.StartsWith("NUMERIC"))
                return "0";
            else if (type.StartsWith("CHARACTER") || type.StartsWith("VARCHAR") || type.StartsWith("LONGVARCHAR"))
                return "";
            else if (type.StartsWith("BOOLEAN"))
                return "false";
            else if (type.StartsWith("DATE"))
                return DateTime.Today.Day.ToString().PadLeft(2,'0')+DateTime.Today.Month.ToString().PadLeft(2,'0')+DateTime.Today.Year.ToString().PadLeft(4,'0');
            else return "";
        }

        /// <summary>
        /// An expected value of "Not Required" matches anything. NUMERIC types are compared as
        /// doubles, so "10" equals "10.0"; every other type needs an exact, case-sensitive string
        /// match.
        /// </summary>
        public bool equals(string type,string expected,string obteined)
        {
            if (expected=="Not Required")
                return true;

            if (type.StartsWith("NUMERIC"))
            {
                double valorExp= Convert.ToDouble(expected, CultureInfo.InvariantCulture);
                double valorObt= Convert.ToDouble(obteined, CultureInfo.InvariantCulture);
                return valorExp==valorObt;
            }
            else
                return expected == obteined;
        }
    }
}
