/*
 * Generates a SOAP main procedure named GXUnit2WebService that dispatches test requests to the
 * procedures under test, and rebuilds it when needed. checkWebService loads or creates that
 * procedure, declares its variables and writes its whole source as one space-separated string.
 * That source parses the request XML, branches on the procedure name, fills per-parameter
 * variables, calls the procedure and its UPTs, and writes the response XML. Comparing source and
 * rules, plus containAllVars, decides whether anything changed; if so, createWebService stores
 * source, rules, variables and references, and the procedure is built. createWebService uses the
 * proc field, so checkWebService must set it first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.Common.Collections;
using Artech.Architecture.Common.Objects;
using Artech.Elderen.Common;
using Artech.Elderen.Common.CustomTypes;
using Artech.Elderen.Common.Objects;
using Artech.Elderen.Common.Services;
using Artech.Elderen.Common.Types;
using Artech.Common.Helpers;
using System.Resources;
using Artech.Udm.Framework;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Artech.Udm.Framework.References;


namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    class WSCreatorManager
    {
        /// <summary>
        /// The single shared instance, created lazily by getInstance.
        /// </summary>
        private static WSCreatorManager instance = null;
        
        /// <summary>
        /// The web service procedure object, set at the start of checkWebService and then changed
        /// and saved by createWebService.
        /// </summary>
        private Procedure proc = null;

        /// <summary>
        /// The first call creates the instance; every later call returns that same object.
        /// </summary>
        public static WSCreatorManager getInstance()
        {
            if (instance == null)
                instance = new WSCreatorManager();
            return instance;
        }

        /// <summary>
        /// When forceBuild is true, the procedure is rewritten and built even if its source, rules
        /// and variables already match what would be generated.
        /// </summary>
        public void checkWebService(bool forceBuild)
        {
            // Loads the existing web service procedure from the current model by name; a null
            // result leads to creating it below.
            proc = Procedure.Get(UIServices.KB.CurrentModel, "GXUnit2WebService");
            string procPart = "";
            // The service takes one request string in and gives one response string out, and all
            // test data travels inside these XML texts.
            string rulesPart = "Parm(in: &request, out: &response);";
            Artech.Common.Collections.BaseCollection<Variable> wsVariables = new Artech.Common.Collections.BaseCollection<Variable>();

            Variable var;

            if (proc == null)
            {
                // A new procedure is marked main and exposed over SOAP under the GXUnit2
                // namespace, so it can be called as a web service.
                proc = Procedure.Create(UIServices.KB.CurrentModel);
                proc.Name = "GXUnit2WebService";
                proc.SetPropertyValue("IsMain", true);
                proc.SetPropertyValue("CALL_PROTOCOL", "SOAP");
                proc.SetPropertyValue("SOAP_NAMESPACE", "GXUnit2");
            }

            // These are the fixed variables of the generated source: request and response texts,
            // the XML reader and writer, exito for ReadType results, the requested procedure name
            // and the executeUPTs flag.
            var = new Variable("request", proc.Variables);
            DataType.ParseInto(UIServices.KB.CurrentModel ,"Character(200)", var);
            wsVariables.Add(var);

            var = new Variable("response", proc.Variables);
            DataType.ParseInto(UIServices.KB.CurrentModel ,"Character(200)", var);
            wsVariables.Add(var);

            var = new Variable("readXML", proc.Variables);
            DataType.ParseInto(UIServices.KB.CurrentModel ,"XMLReader", var);
            wsVariables.Add(var);

            var = new Variable("writeXML", proc.Variables);
            DataType.ParseInto(UIServices.KB.CurrentModel ,"XMLWriter", var);
            wsVariables.Add(var);

            var = new Variable("exito", proc.Variables);
            DataType.ParseInto(UIServices.KB.CurrentModel ,"Numeric(4.0)", var);
            wsVariables.Add(var);

            var = new Variable("procedure", proc.Variables);
            DataType.ParseInto(UIServices.KB.CurrentModel ,"Character(20)", var);
            wsVariables.Add(var);

            var = new Variable("executeUPTs", proc.Variables);
            DataType.ParseInto(UIServices.KB.CurrentModel ,"Boolean", var);
            wsVariables.Add(var);

            // The generated code opens the request and, only if both a request and a procedure
            // element are found, takes the procedure name from its name attribute. The two ifs
            // opened here are closed after the loop.
            procPart = "&readXML.OpenFromString(&request) " +
                "&exito = &readXML.ReadType(1, 'request') " +
                "if &exito <> 0 " +
                "&exito = &readXML.ReadType(1, 'procedure') " +
                "if &exito <> 0 " +
                "&procedure = &readXML.GetAttributeByName('name')";

            // Holds one reference per tested procedure; these are attached to the web service when
            // it is written.
            List<EntityReferenceTo> references = new List<EntityReferenceTo>();
            foreach (DTProcedureData pd in GXComponentController.getInstance().retrieveProceduresToTest())
            {
                // varsProc starts with two spaces so that Remove(Length - 2) never fails. With one
                // parameter a of procedure P, two spaces plus '&P_a, ' becomes two spaces plus
                // '&P_a'; with no parameters, only the two spaces are removed and the call gets no
                // arguments.
                string varsProc = "  ";
                string varsUPT = "";
                // Each tested procedure other than the web service itself adds one if-branch that
                // matches on &procedure.
                if (pd.getProcedureName() != "GXUnit2WebService")
                {
                    procPart = procPart
                        + "if &procedure = '" + pd.getProcedureName() + "' ";

                    Procedure pr = Procedure.Get(UIServices.KB.CurrentModel, pd.getProcedureName());
                    // Procedures with signatures get input parsing and output echoing; the else
                    // branch handles those without, where only UPTs are run.
                    bool hasSignatures = pr.Rules.Signatures.Count > 0;
                    if (hasSignatures)
                    {
                        // varsProc and varsUPT start again for each signature, so each call
                        // passes only that signature's arguments.
                        foreach (Signature sig in pr.GetSignatures())
                        {
                            varsProc = "  ";
                            varsUPT = "";
                            // Each signature's block runs only when a non-simple variables element
                            // is found in the request.
                            procPart +=
                                "&exito = &readXML.ReadType(1, 'variables') " +
                                "if &exito > 0 and &readXML.IsSimple = false ";

                            Artech.Common.Collections.BaseCollection<Variable> parms = new Artech.Common.Collections.BaseCollection<Variable>();

                            foreach (Parameter parm in sig.Parameters)
                            {
                                // Each parameter gets a web service variable named
                                // procedure_parameter, copying its type, length, decimals and
                                // collection flag, so equal parameter names in different
                                // procedures do not clash.
                                var = new Variable(pd.getProcedureName() + "_" + parm.Object.Name, proc.Variables);
                                var.Type = parm.Object.Type;
                                var.Length = parm.Object.Length;
                                var.Decimals = parm.Object.Decimals;
                                var.IsCollection = parm.Object.IsCollection;

                                wsVariables.Add(var);

                                // Parameters that are not input-only are kept in parms so that
                                // their values are written back in the response.
                                if (!parm.Accessor.Equals(RuleDefinition.ParameterAccess.PARM_IN))
                                    parms.Add(var);

                                // Parameters that are not output-only are passed to each UPT call,
                                // ahead of &executeUPTs.
                                if (!parm.Accessor.Equals(RuleDefinition.ParameterAccess.PARM_OUT))
                                    varsUPT += "&" + pd.getProcedureName() + "_" + parm.Object.Name + ", ";

                                // One variable element is read per parameter, and the values are
                                // assigned in signature order as they are read.
                                procPart +=
                                    "&readXML.ReadType(1, 'variable') " +
                                    "&exito = &readXML.ReadType(32) ";

                                // Date values are read as day, month and year text. Characters
                                // 3-4, 1-2 and 5-8 are joined with slashes into month/day/year
                                // order before FromString.
                                if (parm.Object.Type == eDBType.DATE)
                                    procPart += "&" + pd.getProcedureName() + "_" + parm.Object.Name
                                        + ".FromString(&readXML.Value.SubString(3,2) + '/' + &readXML.Value.SubString(1,2) + '/' + &readXML.Value.SubString(5,4))";
                                else
                                    procPart += "&" + pd.getProcedureName() + "_" + parm.Object.Name + ".FromString(&readXML.Value)";

                                procPart +=
                                    "&exito = &readXML.ReadType(2, 'variable') ";

                                varsProc += "&" + pd.getProcedureName() + "_" + parm.Object.Name + ", ";

                            }

                            // The procedure is called with the trimmed argument list, and the
                            // response writer is opened only after the call.
                            procPart += pd.getProcedureName() + ".Call(" + varsProc.Remove(varsProc.Length - 2) + ") " +
                                "&writeXML.OpenToString() " +
                                "&writeXML.WriteStartElement('response') ";

                            // Writes one variable element per non-input parameter. Remove(0,
                            // procedure name length + 1) strips the name and underscore prefix,
                            // and the element also gets the type and the value as CDATA.
                            foreach (Variable parm in parms)
                            {
                                procPart += "&writeXML.WriteStartElement('variable') "
                                    + "&writeXML.WriteAttribute('name', '" + parm.Name.Remove(0, pd.getProcedureName().Length + 1) + "') "
                                    + "&writeXML.WriteAttribute('type', '" + parm.Type.ToString() + "') ";
                                // Dates are written back as zero-padded day, month and four-digit
                                // year, the same order the request uses.
                                if (parm.Type == eDBType.DATE)
                                    procPart += "&writeXML.WriteCData(&" + parm.Name
                                        + ".Day().ToString().PadLeft(2,'0').Trim() + &" + parm.Name
                                        + ".Month().ToString().PadLeft(2,'0').Trim() + &" + parm.Name
                                        + ".Year().ToString().PadLeft(4,'0').Trim()) ";
                                else
                                    procPart += "&writeXML.WriteCData(&" + parm.Name + ".ToString().Trim()) ";

                                procPart +=
                                    "&writeXML.WriteEndElement() ";
                            }

                            // When no variables element was read, the response is still opened and
                            // the reader reopens the request, so that the UPTs element is searched
                            // from the start.
                            procPart += "else " +
                                "&writeXML.OpenToString() " +
                                "&writeXML.WriteStartElement('response') " +
                                "&readXML.OpenFromString(&request) " +
                                "endif " +
                                "&exito = &readXML.ReadType(1, 'UPTs') " +
                                "&executeUPTs.FromString(&readXML.GetAttributeByName('execute')) " +
                                "if &executeUPTs = true " +
                                "do while (&readXML.ReadType(1, 'UPT') = 1) ";

                            // For each UPT of this procedure, a branch calls it when the UPT
                            // element's name matches. It passes the input values and &executeUPTs,
                            // then writes &executeUPTs as that UPT's result attribute.
                            foreach (DTProcedureData upt in GXComponentController.getInstance().retrieveUPTs(pd.getProcedureName()))
                            {
                                procPart = procPart +
                                    "if '" + upt.getProcedureName() + "' = &readXML.GetAttributeByName('name') " +
                                    upt.getProcedureName() + ".Call(" + varsUPT + "&executeUPTs) " +
                                    "&writeXML.WriteStartElement('UPT') " +
                                    "&writeXML.WriteAttribute('name', '" + upt.getProcedureName() + "') " +
                                    "&writeXML.WriteAttribute('result', &executeUPTs.ToString()) " +
                                    "&writeXML.WriteEndElement() " +
                                    "endif ";
                            }

                            // Closes the UPT loop and its check, ends the response element and
                            // stores the written text in &response.
                            procPart +=
                                "enddo " +
                                "endif " +
                                "&writeXML.WriteEndElement() " +
                                "&writeXML.Close() " +
                                "&response = &writeXML.ResultingString ";
                            // Cleared so that the next signature collects only its own output
                            // parameters.
                            parms.Clear();

                        }
                        // Closes the if that matched this procedure name.
                        procPart += "endif ";
                    }
                    else
                    {
                        // Without signatures, varsUPT stays empty, so each UPT is called with
                        // &executeUPTs only. The final endif closes the procedure-name if.
                        procPart +=
                                "&writeXML.OpenToString() " +
                                "&writeXML.WriteStartElement('response') " +
                                "&exito = &readXML.ReadType(1, 'UPTs') " +
                                "&executeUPTs.FromString(&readXML.GetAttributeByName('execute')) " +
                                "if &executeUPTs = true " +
                                "do while (&readXML.ReadType(1, 'UPT') = 1) ";

                        foreach (DTProcedureData upt in GXComponentController.getInstance().retrieveUPTs(pd.getProcedureName()))
                        {
                            procPart = procPart +
                                "if '" + upt.getProcedureName() + "' = &readXML.GetAttributeByName('name') " +
                                upt.getProcedureName() + ".Call(" + varsUPT + "&executeUPTs) " +
                                "&writeXML.WriteStartElement('UPT') " +
                                "&writeXML.WriteAttribute('name', '" + upt.getProcedureName() + "') " +
                                "&writeXML.WriteAttribute('result', &executeUPTs.ToString()) " +
                                "&writeXML.WriteEndElement() " +
                                "endif ";
                        }
                        procPart +=
                            "enddo " +
                            "endif " +
                            "&writeXML.WriteEndElement() " +
                            "&writeXML.Close() " +
                            "&response = &writeXML.ResultingString " +
                            "endif ";
                    }
                }

                // Looks the procedure up again by name to record a reference to its key.
                EntityReferenceTo reference = new EntityReferenceTo(Procedure.Get(UIServices.KB.CurrentModel, pd.getProcedureName()).Key,
                    1, ReferenceType.Entity);
                references.Add(reference);
            }

            // Closes the procedure and request ifs opened at the start, then closes the reader.
            procPart += "endif " +
            "endif " +
            "&readXML.Close() ";


            // Rewrites and builds when the trimmed source or rules differ from what the procedure
            // holds, when a generated variable is missing or different, or when forceBuild is set.
            if (proc == null
                || !((procPart.Trim() == proc.ProcedurePart.Source.Trim()) && (rulesPart.Trim() == proc.Rules.Source.Trim()))
                || !containAllVars(wsVariables, proc.Variables)
                || forceBuild)
            {
                createWebService("GXUnit2WebService", procPart.Trim(), rulesPart, wsVariables, references);
                // The build starts only after createWebService has saved the procedure.
                ElderenUIServices.Build.Build(proc.Key);
            }
        }

        /// <summary>
        /// Returns true when every expected variable exists in the part with the same length,
        /// decimals, type and collection flag. Extra variables in the part are ignored, and an
        /// empty expected list gives true.
        /// </summary>
        private bool containAllVars(Artech.Common.Collections.BaseCollection<Variable> procedureVariables, Artech.Elderen.Common.Parts.VariablesPart variablesPart)
        {
            foreach (Variable procedureVariable in procedureVariables)
            {
                Variable wsVariable = variablesPart.GetVariable(procedureVariable.Name);
                if ((wsVariable == null)
                        || (!wsVariable.Length.Equals(procedureVariable.Length))
                        || (!wsVariable.Decimals.Equals(procedureVariable.Decimals))
                        || (!wsVariable.Type.Equals(procedureVariable.Type))
                        || (!wsVariable.IsCollection.Equals(procedureVariable.IsCollection)))
                    return false;
            }
            return true;
        }

        private void createWebService(string procedureName, string source, string rules, Artech.Common.Collections.BaseCollection<Variable> variables, List<EntityReferenceTo> references)
        {
            // Replaces the source, the rules and the whole variable list of proc with the
            // generated ones.
            proc.ProcedurePart.Source = source;
            proc.Rules.Source = rules;
            proc.Variables.Clear();
            foreach (Variable var in variables)
                proc.Variables.Add(var);

            // Empties the caller's collection after its variables are added to the procedure.
            variables.Clear();

            // The procedure is saved both before and after the external references are attached.
            proc.Save();
            proc.SaveExternalReferences(references, true);
            proc.Save();
        }
    }
}
