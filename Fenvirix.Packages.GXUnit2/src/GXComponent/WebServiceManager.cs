/*
 * Runs the chosen test sets against the generated GXUnit2 web service and reports each result.
 * execute stores the names, hands forceBuild to WSCreatorManager and starts a one-second WinForms
 * timer. On the first tick with no build in progress, Verificar_Build stops the timer and
 * processes the names in order on the UI thread. For each test set it builds XML requests with
 * XMLComponent, sends them through the Consumer singleton and parses the responses. It counts
 * passes, failures and exceptions, saves a log through the GXComponent controller and raises
 * TestSetFinalizado; InvocacionFinalizada follows the whole batch.
 */
#region
using System;
using System.Collections.Generic;
using System.Threading;
using Artech.Elderen.Common;
using Artech.Architecture.Common;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common;
using Artech.Common.Collections;
using Artech.Common.Helpers;
using Artech.Elderen.Common.Objects;
using Artech.Elderen.Common.Parts;
using Artech.Elderen.Common.Types;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Udm.Framework;
using Artech.Architecture.UI.Framework.Controls;
using System.Windows.Forms;
using Artech.Architecture.UI.Framework.Services;
using Artech.Elderen.Common.Services;
using Artech.Common.Properties;
using Artech.Udm.Framework.References;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.localhost;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
#endregion

using System.Collections.ObjectModel;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    /// <summary>
    /// The constructor is private, so callers reach the one shared instance only through
    /// getInstance.
    /// </summary>
    class WebServiceManager
    {

        /// <summary>
        /// Created on the first getInstance call and never replaced, so model and proc keep the
        /// values read at that moment.
        /// </summary>
        private static WebServiceManager instance = null;
        /// <summary>
        /// The GXUnit2WebService procedure found by name in the constructor; IsCreated reports
        /// whether that lookup returned one.
        /// </summary>
        private Procedure proc = null;
        /// <summary>
        /// Model that was current when the singleton was built; Verificar_Build reads
        /// UIServices.KB.CurrentModel afresh instead of using this field.
        /// </summary>
        private KBModel model = null;
        // Secuencial de ejecución 
        private Collection<String> testSets;
        // Esperar a que el Build termine
        private System.Windows.Forms.Timer Clock;
        // Evento que avisa cuando se terminó un Test Set
        public event EventHandler<TestSetFinalizadoArgs> TestSetFinalizado;
        // Evento que avisa cuando se terminó de ejecutar todos los Test Sets
        public event EventHandler<TestSetFinalizadoArgs> InvocacionFinalizada;

        /******************************************************
         * Constructor & Get Instances
         *  
         *******************************************************/
        public static WebServiceManager getInstance(){
            // The first call builds the instance, reading the current model and looking up the
            // procedure; later calls return that same object even after the KB changes.
            if (instance == null)
            {
                instance = new WebServiceManager();
            }
            return instance;
        }

        /// <summary>
        /// Reflects only the lookup made in the constructor, so a GXUnit2WebService procedure
        /// created afterwards is not seen here.
        /// </summary>
        public bool IsCreated
        {
        	get
        	{
    			return proc != null;		
        	}
        }

        /// <summary>
        /// Reads UIServices.KB directly, so a KB has to be open when getInstance is first called.
        /// </summary>
        private WebServiceManager() {
        	model = UIServices.KB.CurrentModel;
            proc = Artech.Elderen.Common.Objects.Procedure.Get(model, "GXUnit2WebService");
        }
        
        /******************************************************
         * Eventos
         *  
         *******************************************************/
        
        protected virtual void OnTestSetFinalizado(TestSetFinalizadoArgs args)
        {
            // Skips raising when no handler is subscribed, since invoking a null delegate throws;
            // handlers run synchronously on the calling thread.
            if (TestSetFinalizado != null)
            {
            	TestSetFinalizado(this, args);
            }
        }
        /// <summary>
        /// The only caller, at the end of Verificar_Build, passes null, so handlers of
        /// InvocacionFinalizada receive null args.
        /// </summary>
        protected virtual void OnInvocacionFinalizada(TestSetFinalizadoArgs args)
        {
            if (InvocacionFinalizada != null)
            {
            	InvocacionFinalizada(this, args);
            }
        }

        /******************************************************
         * Funciones
         *  
         *******************************************************/

        // Loop principal de GXunit2
        public void execute(Collection<String> testSets, bool forceBuild) { 
            
            // Kept for Verificar_Build, which iterates it later on a timer tick; a second execute
            // call before that tick replaces the list.
            this.testSets = testSets; 
            
            // Verificar si el Web Service Application existe
            WSCreatorManager wsManager = WSCreatorManager.getInstance();
            // forceBuild is passed on to the web service check; any build it starts is not awaited
            // here but polled by the timer below.
            wsManager.checkWebService(forceBuild); 
            
            
            // Creo el timer que espera a que el Build termine, cada 1 seg habrá un Tick y se chequeará si el proyecto 
            // terminó de buildearse
            // A timer still waiting from an earlier call is stopped, as this call's list has
            // replaced its own.
            if (Clock != null)
                Clock.Stop();
            Clock = new System.Windows.Forms.Timer();
            // Interval is in milliseconds: the build state is checked once per second.
            Clock.Interval = 1000;
            // Attaching Tick after Start is harmless because a WinForms timer raises Tick through
            // the UI message loop, which cannot run until this method returns.
            Clock.Start();

            // Eventos de manejo de Build
            Clock.Tick += new EventHandler(Verificar_Build);
        }

        /// <summary>
        /// Tick handler: while a build is running it returns and waits for the next tick. Once the
        /// build is idle, it runs the whole batch synchronously on the UI thread, so the UI stays
        /// blocked until every test set has been executed, logged and reported.
        /// </summary>
        public void Verificar_Build(object sender, EventArgs eArgs)
        {
            // Ya no le damos más clock porque vamos a hacer el procesamiento
            if (!Artech.Elderen.Common.Services.ElderenUIServices.Build.IsBuilding)
            {
                // Stopped before the batch so the test sets run only once; without it every later
                // tick would run the same list again.
                Clock.Stop();

                GxModel gxModel = UIServices.KB.CurrentKB.WorkingModel.GetAs<GxModel>();
                string webRoot = PropertyAccessor.GetPropertyValue(gxModel.Environment, "WebRoot");

                GXUnit2WebService webservice = new GXUnit2WebService();
                webservice.Url = webRoot + "agxunit2webservice.aspx";

                // Obtengo el controlador del XML
                IGXComponent controller = GXComponentController.getInstance();

                
                // Test sets run one after another in list order; each gets fresh counters and
                // result lists, and its log is saved and its event raised before the next one
                // starts.
                foreach (String name in testSets)
                {
                    // Two parallel statuses are kept: tsEnumRes goes into the saved log and
                    // tsEnumResult into the event; both start OK and are lowered together in every
                    // failing branch.
                    DTTestSetEnumResult tsEnumRes = DTTestSetEnumResult.OK;
                    Collection<DTTestSetLog> testSetLogs = new Collection<DTTestSetLog>();
                    Collection<DTTestCaseResult> testCaseResults = new Collection<DTTestCaseResult>();
                    Collection<DTTestCaseLog> testCaseLogs = new Collection<DTTestCaseLog>();
                    EnumResult tsEnumResult = EnumResult.OK;
                    EnumTestSetForm enumForm = EnumTestSetForm.NORMAL;
                    // Counts of passed, failed and exception cases, held as floats so the pass
                    // percentage below is a float division.
                    float total = 0, totalFails = 0, totalEx = 0;
                    TestSet ts = null;
                    String finalXML = "";

                    // Linear scan of all model objects; a name that no TestSet has any more (renamed
                    // or deleted since it was chosen) is skipped.
                    foreach (KBObject obj in UIServices.KB.CurrentModel.Objects.GetAll())
                    {
                        // La cast se puede hacer porque se controla qué tipo de objeto tiene cada TestSet component
                        // que se carga en el grid. 
                        if (obj is TestSet)
                        {
                            ts = (TestSet)obj; 
                            // Se encuentra el testset que debe ser ejecutado
                            if (ts.Name == name)
                            {
                                break; // por eficiencia
                            }
                        }
                    }
                    // Both checks are needed: ts is null when the model has no TestSet at all, and
                    // otherwise holds the last TestSet scanned, whose name may not match.
                    if (ts == null || ts.Name != name)
                        continue;

                    // The part supplies the procedure under test, its test cases, its UPTs, the
                    // runUPTs flag and the parameters to check.
                    TestSetPart tsPart = ts.Parts.Get<TestSetPart>();

                    // The same UPT list and runUPTs flag go into every request of this test set,
                    // and the UPTs are listed in the log afterwards.
                    Collection<UPT> upts = tsPart.getUPTs();

                    bool runUPTs = tsPart.getRunUPTs();
                    
                    // Start of the timing that spans all web service calls of this test set; it is
                    // also written to the log as the start time, formatted by the current culture.
                    DateTime begin = DateTime.Now;

                    // With inconsistent procedure parameters nothing is sent; the set is marked
                    // not executed with all counts at zero, so its pass rate comes out as "0.0%".
                    if (!tsPart.inconsistentProcedureParameters()) {
                        
                        // Si hay test cases, los ejecuta todos
                        if (tsPart.getTestCases().Count > 0)
                        {
                            enumForm = EnumTestSetForm.NORMAL;

                            // Each test case gets its own XMLComponent, request and call, and an
                            // exception in one is caught inside the loop, so the remaining cases
                            // still run.
                            foreach (TestCase tc in tsPart.getTestCases())
                            {    
                                // Reinicio el XMLComponent
                                XMLComponent xml = new XMLComponent();
                            
                                // Obtengo el procedimiento a probar
                                Procedure pro = Procedure.Get(UIServices.KB.CurrentModel, tsPart.getProcedureId());

                                // Obtengo el XML que debo mandar
                                finalXML = xml.getXMLRequest(pro.Name, tc, upts, runUPTs);

                                // Le mando el XML request al singleton Consumer, me devolverá el del response. 
                                Consumer consumer = Consumer.getInstance();
                            
                                // Parseo el response, informo los resultados
                                try {

                                    List<DTOutputParameter> resultComparisons = new List<DTOutputParameter>();

                                    // Post UPT lists
                                    List<string> okPVUs = new List<string>(), failedPVUs = new List<string>();

                                    // Mando el XMLRequest y recibo el string del XMLResponse
                                    string XMLResponse = consumer.executeWebService(finalXML);
                                    
                                    DTTestCaseLog result = xml.parseXMLResponse(pro.Name, tsPart.getCheckedParametersToTest(), tc, XMLResponse);

                                    // obtengo las comparaciones de salidas esperadas con reales
                                    foreach (DTParamLog real in result.RealOutputs)
                                    {
                                        // The break keeps only the first expected entry with a
                                        // matching name; a real output with no expected entry of
                                        // the same name gets no comparison.
                                        foreach (DTParamLog expected in result.ExpectedOutputs)
                                        {
                                            if (expected.Name == real.Name)
                                            {
                                                // A new XMLComponent's equals receives the expected
                                                // parameter's Type together with both values to
                                                // decide the comparison's result.
                                                resultComparisons.Add(new DTOutputParameter(real.Name, expected.Value, real.Value, new XMLComponent().equals(expected.Type, expected.Value, real.Value)));
                                                break;
                                            }
                                        }
                                    }

                                    foreach (DTPVUResultLog log in result.PVUResults)
                                    {
                                        // Only the exact, case-sensitive string "true" counts as
                                        // passed; any other text, including "True" or an empty
                                        // string, goes to the failed list.
                                        if (log.Result == "true") okPVUs.Add(log.Name);
                                        else failedPVUs.Add(log.Name);
                                    }

                                    // Pass or fail comes from the test case's overall result in
                                    // the parsed log; the comparisons above are reported but do
                                    // not decide it.
                                    if (result.Result == DTTestCaseEnumResult.OK)
                                    {
                                        testCaseResults.Add(new DTTestCaseResult(tc.name, ts.Description, EnumResult.OK, resultComparisons, okPVUs, failedPVUs));
                                        total++;
                                    }
                                    else
                                    {
                                        testCaseResults.Add(new DTTestCaseResult(tc.name, ts.Description, EnumResult.FAILED, resultComparisons, okPVUs, failedPVUs));
                                        totalFails++;
                                        // One failing case marks the whole test set failed, and
                                        // nothing later sets it back to OK.
                                        tsEnumResult = EnumResult.FAILED;
                                        tsEnumRes = DTTestSetEnumResult.Fail;
                                    }
                                    // The parsed log is kept for the saved test set log whether
                                    // the case passed or failed.
                                    testCaseLogs.Add(result);
                                    
                                }
                                catch (Exception e)
                                {
                                    // An exception from the call or from parsing counts as an
                                    // exception, not a failure, yet still marks the set failed;
                                    // placeholder log and result entries keep the case listed with
                                    // empty outputs.
                                    totalEx++;
                                    tsEnumRes = DTTestSetEnumResult.Fail;
                                    tsEnumResult = EnumResult.FAILED;
                                    testCaseLogs.Add(new DTTestCaseLog(tc.name, "Explosión por motivo desconocido (por ahora)", false, DTTestCaseEnumResult.NotExecuted, new Collection<DTParamLog>(), new Collection<DTParamLog>(), new Collection<DTParamLog>(), new Collection<DTPVUResultLog>()));
                                    testCaseResults.Add(new DTTestCaseResult(tc.name, ts.Description, EnumResult.NOTEXECUTED, new List<DTOutputParameter>(), new List<String>(), new List<String>()));
                                } 
                            }
                        }
                        // Si no hay test cases, el resultado del test set es el de los update metadata
                        else
                        {
                            // With no test cases a single request is still sent, carrying the
                            // UPTs; the form value tells the event's receiver whether the set had
                            // UPTs or nothing at all.
                            if (upts.Count > 0) enumForm = EnumTestSetForm.ONLYUPTS; // test set con Updates, pero sin test cases
                            else enumForm = EnumTestSetForm.EMPTY;

                            // Reinicio el XMLComponent
                            XMLComponent xml = new XMLComponent();
                            
                            // Obtengo el procedimiento a probar
                            Procedure pro = Procedure.Get(UIServices.KB.CurrentModel, tsPart.getProcedureId());

                            // Obtengo el XML que debo mandar
                            finalXML = xml.getXMLRequest(pro.Name, null, upts, runUPTs);
                       
                            // Le mando el XML request al singleton Consumer, me devolverá el del response. 
                            Consumer consumer = Consumer.getInstance();
                            
                            // Parseo el response, informo los resultados
                            try {
                                List<DTOutputParameter> resultComparisons = new List<DTOutputParameter>();

                                // Post UPT lists
                                List<string> okPVUs = new List<string>(), failedPVUs = new List<string>();
                                
                                // Mando el XMLRequest y recibo el string del XMLResponse
                                string XMLResponse = consumer.executeWebService(finalXML);
                                    
                                DTTestCaseLog result = xml.parseXMLResponse(pro.Name, tsPart.getCheckedParametersToTest(), null, XMLResponse);

                                // obtengo las comparaciones de salidas esperadas con reales
                                foreach (DTParamLog real in result.RealOutputs)
                                {
                                    foreach (DTParamLog expected in result.ExpectedOutputs)
                                    {
                                        if (expected.Name == real.Name)
                                        {
                                            resultComparisons.Add(new DTOutputParameter(real.Name, expected.Value, real.Value, new XMLComponent().equals(expected.Type, expected.Value, real.Value)));
                                            break;
                                        }
                                    }
                                }

                                foreach (DTPVUResultLog log in result.PVUResults)
                                {
                                    if (log.Result == "true") okPVUs.Add(log.Name);
                                    else failedPVUs.Add(log.Name);
                                }

                                if (result.Result == DTTestCaseEnumResult.OK)
                                {
                                    // Results from this branch are reported under the fixed name
                                    // "Empty", as there is no test case name to use.
                                    testCaseResults.Add(new DTTestCaseResult("Empty", ts.Description, EnumResult.OK, resultComparisons, okPVUs, failedPVUs));
                                    // This single request counts as one case, so such a test set
                                    // shows either "100.0%" or "0.0%".
                                    total++;
                                }
                                else
                                {
                                    testCaseResults.Add(new DTTestCaseResult("Empty", ts.Description, EnumResult.FAILED, resultComparisons, okPVUs, failedPVUs));
                                    totalFails++;
                                    tsEnumResult = EnumResult.FAILED;
                                    tsEnumRes = DTTestSetEnumResult.Fail;
                                }
                                testCaseLogs.Add(result);
                            }
                            catch (Exception e)
                            {
                                totalEx++;
                                tsEnumRes = DTTestSetEnumResult.Fail;
                                tsEnumResult = EnumResult.FAILED;
                                testCaseLogs.Add(new DTTestCaseLog("Empty", "Explosión por motivo desconocido (por ahora)", true, DTTestCaseEnumResult.NotExecuted, new Collection<DTParamLog>(), new Collection<DTParamLog>(), new Collection<DTParamLog>(), new Collection<DTPVUResultLog>()));
                                testCaseResults.Add(new DTTestCaseResult("Empty", ts.Description, EnumResult.NOTEXECUTED, new List<DTOutputParameter>(), new List<String>(), new List<String>()));
                            } 
                        }
                    }
                    else // Caso de error crítico por procedimiento inválido
                    {
                        // Counters stay at zero and no case results are added, so the event
                        // carries an empty result list for this set.
                        tsEnumRes = DTTestSetEnumResult.NotExecuted;
                        tsEnumResult = EnumResult.NOTEXECUTED;
                    }

                    DateTime end = DateTime.Now;
                    // Wall-clock duration from DateTime.Now; for example 1.5 seconds is logged as
                    // "1500.000 ms".
                    TimeSpan totalTime = end - begin;

                    //Update Metadata, Real
                    Collection<DTPVULog> pvuLogs = new Collection<DTPVULog>();
                    Procedure p = null;
                    // Runs even when the set was not executed: each UPT id is resolved to its
                    // procedure so the log shows that procedure's name beside the UPT description.
                    foreach (UPT upt in upts)
                    {
                        p = Procedure.Get(UIServices.KB.CurrentModel, upt.getUPTId());
                        pvuLogs.Add(new DTPVULog(p.Name, upt.getUPTDescription()));
                    }

                    // Pass rate is passed cases over all counted cases with one decimal: 3 passed,
                    // 1 failed and 0 exceptions give 300 / 4 = 75, shown as "75.0%". With no cases
                    // the guard yields 0 rather than dividing by zero.
                    DTTestSetResultLog tsLogResult = new DTTestSetResultLog(
                            tsEnumRes,
                            string.Format("{0:F1}",(total + totalFails + totalEx > 0 ? ((total * 100) / (total + totalFails + totalEx)) : 0)) + "%",
                            string.Format("{0:F3} ms", totalTime.TotalMilliseconds),
                            begin.ToString(),
                            System.Convert.ToString(total),
                            System.Convert.ToString(totalFails),
                            System.Convert.ToString(totalEx)
                        );

                    // The procedure under test is looked up again here so its name can go into
                    // both the log and the event.
                    p = Procedure.Get(UIServices.KB.CurrentModel, tsPart.getProcedureId());
                    // The log list holds only this test set, and it is saved straight after the
                    // set runs, so each test set is saved separately.
                    testSetLogs.Add(new DTTestSetLongLog(ts.Name, ts.Description, p.Name, tsLogResult, pvuLogs, testCaseLogs));

                    // Guardo el log
                    controller.saveTestSetLog(new DTLog(testSetLogs));
                            
                    // lanzo el evento para que arregle la fila
                    OnTestSetFinalizado(new TestSetFinalizadoArgs(
                        new DTTestSetResult(ts.Name, ts.Description, tsEnumResult, p.Name, testCaseResults, enumForm)
                       ));
                    
                }

                // termine de ejecutar los testsets que me pidieron
                OnInvocacionFinalizada(null);

            }
        }
    }
}
