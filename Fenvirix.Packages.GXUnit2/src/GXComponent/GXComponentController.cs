/*
 * Serves as the single access point between the GXUnit2 UI and the current knowledge base model
 * reached through UIServices.KB. It looks procedures up by id or name and filters them by
 * parameter type. It also finds candidate procedures whose parameters are a tested procedure's IN
 * and INOUT parameters plus one trailing OUT attribute, and it describes parameters either as
 * display strings or as typed data. XML conversion and log handling are forwarded to XMLComponent
 * and the LogComponent singleton. The controller keeps no state between calls, so each call reads
 * the model afresh, and deleteProcedure is the one member here that deletes objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Elderen.Common;
using System.Collections.ObjectModel;
using Artech.Elderen.Common.Objects;
using Artech.Elderen.Common.CustomTypes;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.Common.Objects;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Artech.Udm.Framework.References;
using System.Windows.Forms;
using Artech.Udm.Framework;
using Artech.Common.Helpers;
using ParameterAccess = Artech.Elderen.Common.CustomTypes.RuleDefinition.ParameterAccess;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    public class GXComponentController : IGXComponent
    {
        /// <summary>
        /// The single instance, created on the first getInstance call and never cleared afterwards.
        /// </summary>
        private static GXComponentController instance = null;

        public static GXComponentController getInstance() 
        {
            // Only the first call creates the object; every later call returns that same instance.
            if (instance == null) 
            {
                instance = new GXComponentController();
            }
            return instance;
        }

        /// <summary>
        /// Private so that getInstance is the only way to obtain a controller.
        /// </summary>
        private GXComponentController() 
        {
        }

        #region Methods for XML

        public byte[] convertTestSetDataToXML(DTTestSet partData) 
        {
            // A new XMLComponent is made for each call, and the resulting XML string is turned
            // into a byte array by the Artech helper.
            string xmlData = new XMLComponent().convertTestSetDataToXML(partData);
            return Artech.Common.Helpers.Convert.ToByteArray(xmlData);
        }

        public DTTestSet loadTestSetDataFromXML(string xmlData)
        {
            // This is the reverse of convertTestSetDataToXML, but it takes the XML as a string
            // rather than as bytes.
            return new XMLComponent().loadTestSetDataFromXML(xmlData);
        }

        public string convertTestCaseDataToXML(DTTestCase data)
        {
            return new XMLComponent().convertTestCaseDataToXML(data);
        }

        public DTTestCase loadTestCaseDataFromXML(string xmlData)
        {
            return new XMLComponent().loadTestCaseDataFromXML(xmlData);
        }

        #endregion Methods for XML

        #region Methods to Procedure

        public DTProcedureData retrieveProcedureData(int procdureId) 
        {
            // The lookup result is used without a null check, so the id must name an existing
            // procedure in the current model.
            Artech.Elderen.Common.Objects.Procedure procedure = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procdureId);
            return new DTProcedureData(procedure.Name, procedure.Id);
        }

        public DTProcedureData retrieveProcedureData(string procdureName)
        {
            // The same as the id overload, but the lookup is by name, so the name must exist in
            // the current model.
            Artech.Elderen.Common.Objects.Procedure procedure = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procdureName);
            return new DTProcedureData(procedure.Name, procedure.Id);
        }

        public EntityKey retrieveProcedureKey(string procedureName)
        {
            // Returns only the key of the named procedure; as in the overloads above, the name
            // must resolve to a procedure.
            return Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procedureName).Key;
        }

        public EntityKey retrieveProcedureKey(int procedureId) 
        {
            Artech.Elderen.Common.Objects.Procedure procedure = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procedureId);
            return procedure.Key;
        }

        public Collection<DTProcedureData> retrieveProceduresToTest()
        {
            // Lists every procedure in the current model whose parameters, across all signatures,
            // all have an Object of a type not in the excluded list below. GXUnit2WebService
            // itself is also left out.
            Collection<DTProcedureData> collectionProceduresToTest = new Collection<DTProcedureData>();

            foreach (Artech.Elderen.Common.Objects.Procedure procedure in Artech.Elderen.Common.Objects.Procedure.GetAll(UIServices.KB.CurrentModel))
            {
                // Set by the first rejected parameter; it stays false for a procedure with no
                // signatures or no parameters, so such procedures are listed.
                bool invalid = false;
                foreach (Artech.Elderen.Common.Objects.Signature signature in procedure.GetSignatures())
                {
                    foreach (Artech.Elderen.Common.Objects.Parameter parameter in signature.Parameters)
                    {
                        // A parameter with no Object (an undefined variable) excludes the
                        // procedure, as it does in isValidProcedureToTest.
                        if (parameter.Object != null)
                        {
                            // The list mixes named enum members with raw numeric type codes, and
                            // any single match rejects the whole procedure. For example, a
                            // procedure taking an IN numeric and an OUT BLOB is rejected at the
                            // BLOB. isValidProcedureToTest checks the same list.
                            if (parameter.Object.Type == (Artech.Elderen.Common.eDBType)0xFE
                                || parameter.Object.Type == Artech.Elderen.Common.eDBType.DATETIME
                                || parameter.Object.Type == Artech.Elderen.Common.eDBType.LONGVARBINARY
                                || parameter.Object.Type == Artech.Elderen.Common.eDBType.BITMAP
                                 || parameter.Object.Type == Artech.Elderen.Common.eDBType.BLOB
                                  || parameter.Object.Type == (Artech.Elderen.Common.eDBType)0xFA
                                   || parameter.Object.Type == Artech.Elderen.Common.eDBType.SDT
                                     || (int)parameter.Object.Type == 0xF7
                                     || (int)parameter.Object.Type == 0xFD
                                     || (int)parameter.Object.Type == 0xFC
                                     || (int)parameter.Object.Type == 0xFB
                                       || (int)parameter.Object.Type == 0xF9
                                       || (int)parameter.Object.Type == 0x100
                                       || (int)parameter.Object.Type == 0xFF
                                       || (int)parameter.Object.Type == 0xF8
                                       || parameter.Object.Type == Artech.Elderen.Common.eDBType.ARRAY
                                       ||  parameter.Object.Type == Artech.Elderen.Common.eDBType.COLLECTION
                                       || parameter.Object.Type == Artech.Elderen.Common.eDBType.STRCOLLECTION)
                            {                           
                                invalid = true;
                                // This break leaves only the parameter loop; the check on invalid
                                // after that loop then ends the signature loop too.
                                break;
                            }
                        }
                        else
                        {
                            invalid = true;
                            break;
                        }
                    }

                    if (invalid)
                    {
                        break;
                    }
                }

                // The name test is an exact, case-sensitive string.Equals.
                if ((!invalid) && !(procedure.Name.Equals("GXUnit2WebService")))
                {
                    DTProcedureData procedureData = new DTProcedureData(procedure.Name, procedure.Id);
                    collectionProceduresToTest.Add(procedureData);
                }
                
            }
            return collectionProceduresToTest;
        }

        public Collection<DTProcedureData> retrieveUPTs(string procedureName)
        {
            // When procedureName has any parameter, this collects other procedures whose
            // parameters are its IN and INOUT parameters in order, followed by one OUT attribute.
            // When it has no parameters, it collects procedures whose only parameter is an OUT
            // attribute. A null or empty name gives an empty collection.
            Collection<DTProcedureData> collectionUPTsToTest = new Collection<DTProcedureData>();
            // Holds the tested procedure's IN and INOUT parameters in signature order; OUT
            // parameters are skipped, so positions here can differ from the procedure's own
            // positions.
            Collection<Parameter> collectionParamsInOpOInOut = new Collection<Parameter>();

            if (!String.IsNullOrEmpty(procedureName))
            {
                bool isThereAnInoutParam = false;
                // The name must resolve to a procedure, because the result is used without a null
                // check.
                Artech.Elderen.Common.Objects.Procedure procedure = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procedureName);
                foreach (Artech.Elderen.Common.Objects.Signature signature in procedure.GetSignatures())
                {
                    foreach (Artech.Elderen.Common.Objects.Parameter parameter in signature.Parameters)
                    {
                        // This is set for any parameter, whatever its accessor, so the first
                        // branch runs whenever the procedure has at least one parameter, even when
                        // all of them are OUT. In that case collectionParamsInOpOInOut is empty,
                        // and a candidate needs exactly one parameter, an OUT attribute.
                        isThereAnInoutParam = true;

                        if (parameter.Accessor == ParameterAccess.INOUT || parameter.Accessor == ParameterAccess.IN)
                        {
                            collectionParamsInOpOInOut.Add(parameter);
                        }
                    } //for params                                       

                } //for signature                

                if (isThereAnInoutParam)
                {
                //Si tengo parámetros de entrada o entrada/salida.
                    //Busco las posibles UPs del procedimiento
                    foreach (Artech.Elderen.Common.Objects.Procedure proc in Artech.Elderen.Common.Objects.Procedure.GetAll(UIServices.KB.CurrentModel))
                    {
                        //si no soy yo
                        if (proc != procedure)
                        {
                            // isMyParams starts true and is only ever cleared, so a candidate with
                            // several signatures must pass on every one of them; hasParams only
                            // records that at least one signature was seen.
                            bool isMyParams = true;
                            bool hasParams = false;
                            //por cada signature                            
                            foreach (Artech.Elderen.Common.Objects.Signature signature in proc.GetSignatures())
                            {
                                hasParams = true;

                                //Dentro de la siganture, cargo los parámetros
                                //en collectionParams
                                Collection<Artech.Elderen.Common.Objects.Parameter> collectionParams = new Collection<Artech.Elderen.Common.Objects.Parameter>();
                                // Copies the signature's parameters into an indexable collection;
                                // the cast expects signature.Parameters to be a List.
                                List<Artech.Elderen.Common.Objects.Parameter> paramsProc = (List<Artech.Elderen.Common.Objects.Parameter>)signature.Parameters;
                                for (int i = 0; i < paramsProc.Count; i++)
                                {
                                    collectionParams.Add(paramsProc[i]);
                                }

                                //Comparo los parameters: el parámetro attribute de más no debe agregarlo en la colección.
                                //Si collectionParams.Count == collectionParamsInOpOInOutCount + 1
                                if (collectionParamsInOpOInOut.Count + 1 == collectionParams.Count)
                                {
                                    //si todos los parámetros de collectionParams son iguales a los de collectionParamsInOpOInOut,
                                    //son iguales
                                    for (int j = 0; j < collectionParamsInOpOInOut.Count; j++)
                                    {
                                        // Compares position by position: the j-th input of the
                                        // tested procedure against the j-th parameter of the
                                        // candidate. For example, inputs (IN N(4), INOUT C(10))
                                        // match a candidate (IN N(4), INOUT C(10), OUT attribute):
                                        // 3 equals 2 plus 1, both positions agree, and the last
                                        // parameter is an OUT attribute.
                                        if (!equalParameters(collectionParamsInOpOInOut[j], collectionParams[j]))
                                        {
                                            isMyParams = false;
                                            break;
                                        }
                                    }

                                    if (isMyParams)
                                    {
                                        //pregunto si la x última es attribute y OUT
                                        if (collectionParams[collectionParams.Count - 1].Object.Type != Artech.Elderen.Common.eDBType.ATTRIBUTE
                                            || collectionParams[collectionParams.Count - 1].Accessor != ParameterAccess.OUT)
                                        {
                                        // A trailing parameter that is not an attribute, or not
                                        // OUT, rejects a candidate whose leading parameters all
                                        // matched.
                                        isMyParams = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // Any count other than inputs plus one rejects the candidate
                                    // outright, for example one with the same two inputs but no
                                    // trailing parameter.
                                    isMyParams = false;
                                }
                            }

                            //Si el procedimiento es una UP y todos los parámetros son iguales en cantidad, tipo y accesor,
                            //lo agrego a la colección de UPs.
                            if (isMyParams && hasParams)
                            {
                                // A candidate without signatures keeps isMyParams true but leaves
                                // hasParams false, so it is not added.
                                collectionUPTsToTest.Add(new DTProcedureData(proc.Name, proc.Id));
                            }

                        }//if (proc != procedure)
                    }//for (Procedure proc
                }
                else
                {
                //No tengo parámetros de entrada o entrada/salida
                    foreach (Artech.Elderen.Common.Objects.Procedure proc in Artech.Elderen.Common.Objects.Procedure.GetAll(UIServices.KB.CurrentModel))
                    {
                        //por cada signature                            
                        int cantParams = 0;
                        // cantParams counts parameters across all of the candidate's signatures,
                        // not per signature, so the test after the loops needs the total to be
                        // exactly one.
                        bool hasOutput = false;
                        foreach (Artech.Elderen.Common.Objects.Signature signature in proc.GetSignatures())
                        {

                            //Dentro de la siganture, recorro los parámetros
                            foreach (Artech.Elderen.Common.Objects.Parameter parameter in signature.Parameters)
                            {
                                cantParams++;

                                // Only the first parameter can set hasOutput. The break below
                                // stops only the current signature, and a later signature still
                                // adds to cantParams.
                                if (cantParams == 1)
                                {
                                    //Sólo tengo un parámetro y es atributo de out.
                                    if (parameter.Accessor == ParameterAccess.OUT && parameter.Object.Type == Artech.Elderen.Common.eDBType.ATTRIBUTE)
                                    {
                                        hasOutput = true;
                                    }

                                }
                                else
                                {
                                    //Si tiene más de 1 parámetro, no es UP válida
                                    break;
                                }
                            }
                            
                        }
                        //Si tengo un solo parámetro y es el attribute de output, es UP válida
                        if (hasOutput && (cantParams == 1))
                        {
                            // For example, a candidate with a single OUT attribute reaches
                            // cantParams 1 with hasOutput true and is added, while one with (OUT
                            // attribute, IN number) reaches cantParams 2 and is skipped. The
                            // tested procedure has no parameters in this branch, so it never
                            // passes.
                            collectionUPTsToTest.Add(new DTProcedureData(proc.Name, proc.Id));
                        }
                    }
                }
            }
           
            // Procedures appear in the order Procedure.GetAll yields them.
            return collectionUPTsToTest;            
        }

        private bool equalParameters(Artech.Elderen.Common.Objects.Parameter parm1,
                                Artech.Elderen.Common.Objects.Parameter parm2)
        {
            try
            {
                // If exactly one side lacks an Object, the parameters do not match. If both lack
                // one, the next line dereferences null, and the catch below turns that into the
                // undefined-variables message.
                if ((parm1.Object == null && parm2.Object != null) ||
                    (parm2.Object == null && parm1.Object != null))
                {
                    return false;
                }

                // parm1's type chooses the rule. For NUMERIC, the sign and the decimals must also
                // match, so two NUMERIC parameters with the same accessor and length but decimals
                // 2 and 0 differ. For other types, accessor, type and length are enough.
                if (parm1.Object.Type == eDBType.NUMERIC)
                {
                    return (parm1.Accessor == parm2.Accessor) &&
                            (parm1.Object.Type == parm2.Object.Type) &&
                            parm1.Object.Length == parm2.Object.Length &&
                            parm1.Object.Signed == parm2.Object.Signed &&
                            parm1.Object.Decimals == parm2.Object.Decimals;
                }
                else
                {
                    return (parm1.Accessor == parm2.Accessor) &&
                            (parm1.Object.Type == parm2.Object.Type) &&
                            parm1.Object.Length == parm2.Object.Length;
                }
            }
            catch (System.Exception)
            {
                // Any failure in the comparison ends up as this message, and the caught exception
                // is not attached as the inner exception.
                throw new System.Exception("You have undefined variables in the selected procedure to test");
            }            
        }

        public bool existProcedure(string procedureName)
        {

            // True only when the lookup finds a procedure of that name in the current model.
            if (Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procedureName) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Retrieves the procedure parameters
        /// </summary>
        public Collection<DTParameter> retrieveProcedureParameters(string procedureName)
        {
            // Builds one entry for each parameter of each signature, in order: the name, a type
            // label and a direction word.
            Artech.Elderen.Common.Objects.Procedure procedure = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procedureName);
            Collection<DTParameter> collectionParameters = new Collection<DTParameter>();

            foreach (Artech.Elderen.Common.Objects.Signature signature in procedure.GetSignatures())
            {
                foreach (Artech.Elderen.Common.Objects.Parameter parameter in signature.Parameters)
                {
                    string paramName = (parameter.Object).Name;
                    // Starts from the enum member's name; the switch below appends the size for
                    // sized types.
                    string paramType = (parameter.Object.Type).ToString();
                    string paramDir = null;

                    switch (parameter.Object.Type)
                    {
                        case eDBType.VARCHAR:
                            // For example, a VARCHAR of length 40 becomes VARCHAR(40).
                            paramType = paramType + "(" + parameter.Object.Length.ToString() + ")";
                            break;
                        case eDBType.NUMERIC:
                            // For example, length 8 with decimals 2 gives NUMERIC(8.2)(Signed)
                            // when signed and NUMERIC(8.2) when unsigned.
                            if (parameter.Object.Signed)
                            {
                                paramType = paramType + "(" + parameter.Object.Length.ToString()
                                    + "." + parameter.Object.Decimals.ToString() + ")(Signed)";
                            }
                            else
                            {
                                paramType = paramType + "(" + parameter.Object.Length.ToString()
                                    + "." + parameter.Object.Decimals.ToString() + ")";
                            }
                            break;
                        case eDBType.DECIMAL:
                            paramType = paramType + "(" + parameter.Object.Length.ToString() + ")";
                            break;
                        case eDBType.CHARACTER:
                            paramType = paramType + "(" + parameter.Object.Length.ToString() + ")";
                            break;
                        // LONGVARCHAR, BOOLEAN and every type without a case keep the bare enum
                        // name.
                        case eDBType.LONGVARCHAR:
                            //en ppio es como un varchar
                            break;
                        case eDBType.BOOLEAN:
                            //en ppio es boolean
                            break;
                    }

                    // paramDir stays null for any accessor other than the three handled here.
                    switch (parameter.Accessor)
                    {
                        case Artech.Elderen.Common.CustomTypes.RuleDefinition.ParameterAccess.INOUT:
                            paramDir = "INOUT";
                            break;
                        case Artech.Elderen.Common.CustomTypes.RuleDefinition.ParameterAccess.IN:
                            paramDir = "IN";
                            break;
                        case Artech.Elderen.Common.CustomTypes.RuleDefinition.ParameterAccess.OUT:
                            paramDir = "OUT";
                            break;
                    }

                        DTParameter dtParam = new DTParameter(paramName, paramType, paramDir);
                        collectionParameters.Add(dtParam);
                }
            }
            return collectionParameters;
        }

        public Collection<DTParameter> retrieveParameters(string procedureName)
        {
            // Forwards unchanged to retrieveProcedureParameters.
            return retrieveProcedureParameters(procedureName);
        }

        public Collection<DTTestSetProc> retrieveTestSetProc()
        {
            Collection<DTTestSetProc> proccesses = new Collection<DTTestSetProc>();
             DTTestSetProc process = null;


            // Scans every object in the current model and pairs each test set's name with the
            // procedure id held in its TestSetPart, so each test set needs that part.
            foreach (KBObject kbObj in UIServices.KB.CurrentModel.Objects.GetAll())
            {
                if (kbObj is TestSet)
                {
                    TestSet ts = (TestSet)kbObj;
                    TestSetPart tsPart = ts.Parts.Get<TestSetPart>();

                    process = new DTTestSetProc(ts.Name, tsPart.getProcedureId());
                    proccesses.Add(process);
                }
            }

            return proccesses;
        }
        
        #endregion Methods to Procedure

        #region Methods for log
        
        public DTLog getDTLogByDate(DateTime dateIni, DateTime dateEnd)
        {
            // Forwarded to the LogComponent singleton; this class adds no filtering of its own.
            return LogComponent.getInstance().getDTLogByDate(dateIni, dateEnd);
        }
        
        public DTLog read_XMLLog(string ruta)
        {
            // Reads a log from the XML file at ruta through a new XMLComponent.
            return new XMLComponent().read_XMLLog(ruta);
        }

        public void saveTestSetLog(DTLog log)
        {
            // Storing the log is left entirely to the LogComponent singleton.
            LogComponent.getInstance().saveTestSetLog(log);
        }

        public string getLogStoragePath()
        {
            return LogComponent.getInstance().getLogStoragePath();
        }
        #endregion Methods for Log

        #region TestSetParameter

        /// <summary>
        /// Retrieves the type data of a parameter of the procedure
        /// </summary>
        public DTParameterData retrieveProcedureParameterData(string procedureName, string paramName)
        {
            Artech.Elderen.Common.Objects.Procedure procedure = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procedureName);
            // Stays null when the procedure is missing, when no parameter has that name, or when
            // the parameter's type has no case below.
            DTParameterData dtParameter = null;

            if (procedure != null)
            {
                foreach (Artech.Elderen.Common.Objects.Signature signature in procedure.GetSignatures())
                {
                    foreach (Artech.Elderen.Common.Objects.Parameter parameter in signature.Parameters)
                    {
                        // The loops do not stop at a match, so if the name appears in several
                        // signatures, the last one found wins.
                        if (parameter.Object.Name == paramName)
                        {
                            switch (parameter.Object.Type)
                            {
                                case eDBType.LONGVARCHAR:
                                    dtParameter = new DTParameterData(parameter.Object.Name, eDBType.LONGVARCHAR);
                                    break;
                                case eDBType.ATTRIBUTE:
                                    dtParameter = new DTParameterData(parameter.Object.Name, eDBType.ATTRIBUTE);
                                    break;
                                case eDBType.DATE:
                                    dtParameter = new DTParameterData(parameter.Object.Name, eDBType.DATE);
                                    break;
                                case eDBType.BOOLEAN:
                                    dtParameter = new DTParameterData(parameter.Object.Name, eDBType.BOOLEAN);
                                    break;
                                case eDBType.VARCHAR:
                                    // VARCHAR, DECIMAL and CHARACTER carry their length as text;
                                    // NUMERIC below also carries its decimals as text, plus the
                                    // signed flag.
                                    dtParameter = new DTParameterData(parameter.Object.Name, eDBType.VARCHAR, parameter.Object.Length.ToString());
                                    break;
                                case eDBType.DECIMAL:
                                    dtParameter = new DTParameterData(parameter.Object.Name, eDBType.DECIMAL, parameter.Object.Length.ToString());
                                    break;
                                case eDBType.CHARACTER:
                                    dtParameter = new DTParameterData(parameter.Object.Name, eDBType.CHARACTER, parameter.Object.Length.ToString());
                                    break;
                                case eDBType.NUMERIC:
                                    dtParameter = new DTParameterData(parameter.Object.Name, eDBType.NUMERIC, parameter.Object.Length.ToString(),
                                                                                                            parameter.Object.Decimals.ToString(),
                                                                                                            parameter.Object.Signed);
                                    break;
                            }
                        }
                    }
                }
            }

            return dtParameter;
        }

        #endregion TestSetParameter

         #region Miscellaneous
                  
        /// <summary>
        /// verifies whether the procedure's parameter types allow it to be tested
        /// </summary>
        /// <param name="procedureId"></param>
        /// <returns></returns>
        public bool isValidProcedureToTest(int procedureId)
        {
            // Name is read without a null check, so the id must name an existing procedure.
            // GXUnit2WebService is rejected before any parameter is looked at.
            Artech.Elderen.Common.Objects.Procedure procedure = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procedureId);
            if (procedure.Name.Equals("GXUnit2WebService"))
            {
                return false;
            }

            foreach (Artech.Elderen.Common.Objects.Signature signature in procedure.GetSignatures())
            {
                foreach (Artech.Elderen.Common.Objects.Parameter parameter in signature.Parameters)
                {
                    // The excluded types, and a parameter with no Object, must stay the same as in
                    // retrieveProceduresToTest.
                    if (parameter.Object == null || parameter.Object.Type == (Artech.Elderen.Common.eDBType)0xFE
                        || parameter.Object.Type == Artech.Elderen.Common.eDBType.BITMAP
                         || parameter.Object.Type == Artech.Elderen.Common.eDBType.LONGVARBINARY
                         || parameter.Object.Type == Artech.Elderen.Common.eDBType.BLOB
                          || parameter.Object.Type == Artech.Elderen.Common.eDBType.DATETIME
                          || (int)parameter.Object.Type == 0xFA
                           || parameter.Object.Type == Artech.Elderen.Common.eDBType.SDT
                             || (int)parameter.Object.Type == 0xF7
                             || (int)parameter.Object.Type == 0xFD
                             || (int)parameter.Object.Type == 0xFC
                             || (int)parameter.Object.Type == 0xFB
                               || (int)parameter.Object.Type == 0xF9
                               || (int)parameter.Object.Type == 0x100
                               || (int)parameter.Object.Type == 0xFF
                               || (int)parameter.Object.Type == 0xF8
                               || parameter.Object.Type == Artech.Elderen.Common.eDBType.ARRAY
                               || parameter.Object.Type == Artech.Elderen.Common.eDBType.COLLECTION
                               || parameter.Object.Type == Artech.Elderen.Common.eDBType.STRCOLLECTION)
                    {
                        // A single rejected parameter in any signature is enough to return false.
                        return false;
                    }
                }
            }
            // Reached only when every parameter passed, which includes a procedure with no
            // parameters.
            return true;
        }

        public bool hasParameterInOrInout(string procedureName)
        {
            Artech.Elderen.Common.Objects.Procedure procedure = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procedureName);

            foreach (Artech.Elderen.Common.Objects.Signature signature in procedure.GetSignatures())
            {
                foreach (Artech.Elderen.Common.Objects.Parameter parameter in signature.Parameters)
                {
                    if (parameter.Accessor == ParameterAccess.INOUT || parameter.Accessor == ParameterAccess.IN)
                    {
                        // Returns at the first IN or INOUT parameter in any signature; procedures
                        // whose parameters are all OUT, or that have none, give false.
                        return true;
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Deletes the procedure after deleting the test sets that use it. Any other caller except
        /// GXUnit2WebService stops the process with an exception before anything is deleted.
        /// </summary>
        public void deleteProcedure(string procedure)
        {
            // pp is used without a null check, so the name must resolve to a procedure.
            Artech.Elderen.Common.Objects.Procedure pp = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, procedure);
            List<EntityKey> references = new List<EntityKey>();
            foreach (EntityReference entityReference in pp.GetReferencesTo())
            {
                // Only CALL and Use references are inspected; other kinds of reference neither
                // block the deletion nor add test sets to delete.
                if (entityReference.ReferenceType == ReferenceType.CALL || entityReference.ReferenceType == ReferenceType.Use)
                {
                    // The referring object is resolved from the reference's From key.
                    KBObject refered = UIServices.KB.CurrentModel.Objects.Get(entityReference.From);
                    if (refered is TestSet)
                    {
                        references.Add(refered.Key);
                    }
                    else if (refered is Artech.Elderen.Common.Objects.Procedure)
                    {
                        // A reference from GXUnit2WebService does not block the deletion, because
                        // that procedure is deleted as well below.
                        if (refered.Name != "GXUnit2WebService")
                            throw new Exception("The procedure you want to delete is referenced by " + refered.Name);
                    }
                    else
                        throw new Exception("The procedure you want to delete is referenced by " + refered.Name);
                }
            }
            foreach (EntityKey key in references)
            {
                // Only keys were kept, so each test set is fetched again from the model by its key
                // in order to delete it.
                UIServices.KB.CurrentModel.Objects.Get(key).Delete();
            }
            // GXUnit2WebService is deleted whenever it exists, whether or not it referenced this
            // procedure, and it goes before the procedure itself.
            Artech.Elderen.Common.Objects.Procedure webService = Artech.Elderen.Common.Objects.Procedure.Get(UIServices.KB.CurrentModel, "GXUnit2WebService");
            if (webService != null)
                webService.Delete();
            pp.Delete();
        }

        #endregion Miscellaneous

    }
}
