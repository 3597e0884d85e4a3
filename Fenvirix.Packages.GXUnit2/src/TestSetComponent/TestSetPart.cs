/*
 * Keeps a test set's data as a knowledge-base object part: test cases with their parameter
 * entries, UPTs, the procedure under test stored as an id, checked parameters, and a running case
 * counter. SerializeData and DeserializeData move this data through the DTTestSet types and the
 * XML conversion of the IGXComponent obtained from Factory. saveData copies edited values from the
 * attached TestSetEditor after it validates the procedure. kmwImport and the Export properties
 * handle the KMW form. saveData and kmwImport also build the Use references that GetPartReferences
 * reports, and procedure names are turned into ids through the same component.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers;
using Artech.Common.Helpers.Kmw;
using Artech.Common.Helpers.Xml;
using Artech.Udm.Framework.References;
using Artech.Architecture.UI.Framework.Editors;
using Artech.Architecture.Common.Services;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.GXComponent;
using Artech.Udm.Framework;
using Artech.Architecture.UI.Framework.Services;



namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{
    /// <summary>
    /// The Guid attribute is the value typeof(TestSetPart).GUID returns in the constructor, so
    /// changing it changes the type id handed to the base part.
    /// </summary>
    [KBObjectPartDescriptor("TestSet", "Fenvirix.Packages.GXUnit2.Resources, logo")]
    [Guid("257fa857-8acb-4e21-a68a-d5f9340fdf1b")]
 public class TestSetPart : KBObjectPart
    {
        /// <summary>
        /// Each case keeps its parameter entries in order, and getProcedureParameters and
        /// inconsistentProcedureParameters both walk that order, skipping the entry that follows an
        /// INOUT one.
        /// </summary>
        private Collection<TestCase> testCases; 
        /// <summary>
        /// Each UPT holds a procedure id, and saveData and kmwImport add one Use reference per UPT.
        /// </summary>
        private Collection<UPT> UPTs;
        /// <summary>
        /// Only incLastNumberCase advances this counter; loadPartData, kmwImport,
        /// lastNumberCaseExport and the DeserializeData reset overwrite it, and it is never
        /// computed from testCases.
        /// </summary>
        private int lastNumberCase;
        /// <summary>
        /// -1 means no procedure is stored: saveData then reads a name from the editor,
        /// inconsistentProcedureParameters returns false, and the constructor and the
        /// DeserializeData reset start from it.
        /// </summary>
        private int procedureId;
        //este campo no se persiste
        private List<EntityReference> referencesList; 
        private bool runUPTs;
        /// <summary>
        /// When there are no test cases, inconsistentProcedureParameters compares the length of
        /// this list with the procedure's parameter count.
        /// </summary>
        private Collection<CheckedParameter> checkedParametersToTest;
        /// <summary>
        /// Set through setCancelButtonPressed; getPartData leaves it out, so it is not serialized,
        /// and the DeserializeData reset does not touch it.
        /// </summary>
        private int cancelButtonPressed;

        /// <summary>
        /// saveData casts this to TestSetEditor and changes nothing while it is null.
        /// </summary>
        private BaseEditor Editor;

        /// <summary>
        /// These defaults match the reset in DeserializeData's catch block: no procedure (-1), a
        /// counter of 0, runUPTs true and empty collections.
        /// </summary>
        public TestSetPart(KBObject kbObject) :base(typeof(TestSetPart).GUID, kbObject)
        {
            this.testCases = new Collection<TestCase>();
            this.lastNumberCase = 0;
            this.procedureId = -1;
            this.referencesList = new List<EntityReference>();
            this.UPTs =new Collection<UPT>();
            this.runUPTs = true;
            this.checkedParametersToTest = new Collection<CheckedParameter>();
            this.cancelButtonPressed = 0;
        }

        /// <summary>
        /// The getter always returns "TestSetPart" and the setter discards its value.
        /// </summary>
        public override string Name
        {
            get { return "TestSetPart"; }
            set
            {
                  
            }
        }

         /// <summary>
         /// Only one editor may be attached at a time; saveData reads the editor's state, so a
         /// second one would be ambiguous. The attached editor may attach again.
         /// </summary>
         public void AttachEditor(BaseEditor editor)
        {
            if (Editor != null && Editor != editor)
            {
                throw new Exception("TestSetPart cannot attach more than one editor at a time");
            }

            this.Editor = editor;
        }
        /// <summary>
        /// The argument is not compared with the attached editor, so any call clears it, and from
        /// then on saveData returns true without copying anything.
        /// </summary>
        public void DetachEditor(BaseEditor editor)
        {
            this.Editor = null;
        }

 
        /// <summary>
        /// Returns the part's own collection, so a caller's changes to it change the part directly.
        /// </summary>
        public Collection<CheckedParameter> getCheckedParametersToTest()
        {
            return checkedParametersToTest;
        }

        public int getCancelButtonPressed()
        {
            return cancelButtonPressed;
        }

        /// <summary>
        /// Builds a DTTestSet snapshot for SerializeData by copying each case, UPT and checked
        /// parameter into its DT counterpart. cancelButtonPressed, the editor and referencesList
        /// are not included.
        /// </summary>
        public DTTestSet getPartData() {
            Collection<DTTestCase> testCasesData = new Collection<DTTestCase>();
            Collection<DTUpt> uptsData = new Collection<DTUpt>();
            Collection<DTCheckedParameter> checkedParametersData = new Collection<DTCheckedParameter>();

            // Parameter entries are copied one for one in order, so loadPartData gets the same
            // entry list back.
            for (int i = 0; i < this.testCases.Count; i++)
            {
                TestCase case_i=this.testCases[i];

                Collection<DTParameter> parametersData = new Collection<DTParameter>();

                for (int u = 0; u < case_i.parameters.Count; u++)
                {
                    Parametro p = case_i.parameters[u];
                    parametersData.Add(
                        new DTParameter(p.getName(), p.getType(), p.getMode(), p.getValue()));
                }

                testCasesData.Add(new DTTestCase(case_i.name, (parametersData)));
            
            }

            for (int i = 0; i < this.UPTs.Count; i++)
            {
                uptsData.Add(
                    new DTUpt(this.UPTs[i].getUPTId(), this.UPTs[i].getUPTDescription()));
            
            
            }

            for (int i = 0; i < this.checkedParametersToTest.Count; i++)
            {
                checkedParametersData.Add(
                    new DTCheckedParameter(this.checkedParametersToTest[i].getParameterName(),
                                            this.checkedParametersToTest[i].getIsChecked()));

            }


            return new DTTestSet(testCasesData,
                                 uptsData,
                                 this.getLastNumberCase(),
                                 this.getProcedureId(),
                                 this.runUPTs,
                                 checkedParametersData);
        
        }

        public Collection<UPT> getUPTs()
        {
            return UPTs;
        }

        public Collection<TestCase> getTestCases()
        {
            return testCases;
        }

        public int getLastNumberCase()
        {
            return this.lastNumberCase;
        }
        /// <summary>
        /// Increments before returning, so starting from 0 the first call returns 1 and leaves the
        /// counter at 1.
        /// </summary>
        public int incLastNumberCase()
        {
            this.lastNumberCase = this.lastNumberCase + 1;
            return this.lastNumberCase;
        }

        public bool getRunUPTs()
        {
            return this.runUPTs;
        }

        public int getProcedureId()
        {
            return this.procedureId;
        }

        /// <summary>
        /// Derives the procedure's parameter list from the first test case only, and returns the
        /// same Parametro objects, not copies. After each INOUT entry the following entry is
        /// skipped. For entries [a IN, b INOUT, b, c OUT], i goes 0, 1, 3, 4 and the result is [a,
        /// b, c]. With no test cases the result is empty.
        /// </summary>
        public Collection<Parametro> getProcedureParameters()
        {
            int i = 0;
            Collection<Parametro> result = new Collection<Parametro>();
            
            if (this.testCases.Count > 0)
            {
                while (i < this.testCases[0].parameters.Count)
                {
                    result.Add(this.testCases[0].parameters[i]);
                    if (this.testCases[0].parameters[i].getMode() == "INOUT"){
                    i = i + 1;
                    }
                    i=i+1;
                
                }
            
            }

            return result;
        }

    /// <summary>
    /// Returns referencesList itself, which reflects the last successful saveData or whatever
    /// kmwImport appended.
    /// </summary>
    public override IEnumerable<EntityReference> GetPartReferences()
        {
            return this.referencesList;
        }

        public void setCheckedParametersToTest(Collection<CheckedParameter> col)
        {
            this.checkedParametersToTest = col;
        }
        
        public void setCancelButtonPressed(int pressed)
        {
            this.cancelButtonPressed = pressed;

        }

        /// <summary>
        /// Matches by exact, case-sensitive name. The first match keeps its own object and takes
        /// t's parameter collection instance; later cases with the same name are left as they are.
        /// If nothing matches, t itself is appended.
        /// </summary>
        public void addOrModifyTestCase(TestCase t)
        {
            bool find = false;
            foreach (TestCase testCase in this.testCases)
            {
                if (t.name == testCase.name)
                { 
                    testCase.parameters=t.parameters;
                    find = true;
                    break;
                }
            
            
            }
            if (!find)
            {
                this.testCases.Add(t);
            }


        }

        public void setTestCases(Collection<TestCase> cases)
        {
            this.testCases = cases;
        }

        /// <summary>
        /// Copies a DTTestSet into new collections instead of clearing the old ones, so collections
        /// a caller obtained earlier keep their previous contents. referencesList and
        /// cancelButtonPressed are left unchanged.
        /// </summary>
        public void loadPartData(DTTestSet data) 
        {
            this.lastNumberCase = data.getLastNumberCase();
            this.procedureId = data.getProcedureId();
            this.runUPTs = data.getRunUPTs();

            this.UPTs = new Collection<UPT>();
            this.testCases = new Collection<TestCase>();
            this.checkedParametersToTest = new Collection<CheckedParameter>();


            for (int i = 0; i < data.getUPts().Count; i++)
            {
                this.UPTs.Add(
                    new UPT(data.getUPts()[i].getUPTId(), data.getUPts()[i].getUPTDescription())
                    );

            }

            for (int i = 0; i < data.getCheckedParametersToTest().Count; i++) 
            {
                this.checkedParametersToTest.Add(
                                                 new CheckedParameter(
                                                     data.getCheckedParametersToTest()[i].getParameterName(), 
                                                     data.getCheckedParametersToTest()[i].getIsChecked())
                );
            }


            for (int i = 0; i < data.getTestCases().Count; i++)
            {
                DTTestCase case_i = data.getTestCases()[i];

                Collection<Parametro> parameters = new Collection<Parametro>();
                for (int k = 0; k < case_i.getParameters().Count; k++)
                {
                    DTParameter parameter = case_i.getParameters()[k];

                    // The DTParameter accessor fills the Parametro mode slot, matching
                    // getPartData, which passes getMode() into the same position.
                    parameters.Add( new Parametro(
                                                  parameter.getName(),
                                                  parameter.getType(), 
                                                  parameter.getAccessor(), 
                                                  parameter.getValue())
                        );
                }
                this.testCases.Add(
                                   new TestCase(
                                       case_i.getName(), 
                                       parameters)
                    );
            
            
            }



        }

        /// metodo para persistir la part
        public bool saveData()
        {
            // Creo el Factory Object
            Factory factory = Factory.getInstance();

            // Creo el componente IGXUnitComponent
            IGXComponent gxUnitComponent = factory.getIGXComponent();

            //persisto los datos
            TestSetEditor test = (TestSetEditor)this.Editor;

            // With no editor attached, the part stays as it is and the call still returns true.
            // Otherwise every failure clears the Output window, writes one error line, shows the
            // window and returns false. On success the fields change in this order: procedureId,
            // testCases, UPTs, checked parameters, runUPTs and finally referencesList.
            if (test != null)
            {           
                // Collects this save's Use references; the list replaces referencesList only at
                // the end, so a failed save keeps the previous references.
                List<EntityReference> list = new List<EntityReference>();

                // The editor's procedure name is read only while no procedure is stored; once an
                // id is stored, later saves only revalidate that id.
                if (this.procedureId == -1)
                {
                    string pr=test.getProcedureName();

                    // A null or empty name means no procedure was chosen.
                    if (!string.IsNullOrEmpty(pr))
                    {
                                        
                        if (gxUnitComponent.existProcedure(pr))
                        {
                            // procedureId is set before validation and cleared again when the
                            // procedure is not valid, so the next save reads the name anew.
                            this.procedureId = gxUnitComponent.retrieveProcedureData(pr).getProcedureId();

                            if (gxUnitComponent.isValidProcedureToTest(this.procedureId))
                            {
                                    TestSet t = ((TestSet)base.KBObject);

                                    // Each reference runs from this TestSet's key to the
                                    // procedure's key, with ReferenceType.Use.
                                    EntityReference r = new EntityReference(UIServices.KB.CurrentModel,
                              t.Key, gxUnitComponent.retrieveProcedureKey(this.procedureId),
                                     1, ReferenceType.Use);

                                list.Add(r);
                            }
                            else
                            {
                                this.procedureId = -1;
                                CommonServices.Output.Clear();
                                CommonServices.Output.AddErrorLine("The procedure to test is not valid");
                                Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();
                                
                                return false;
                            }

                        }
                        else
                        {
                            CommonServices.Output.Clear();
                            CommonServices.Output.AddErrorLine("The procedure to test does not exist");
                            Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();

                            return false;
                        
                        }

                    }
                    else
                    {
                        CommonServices.Output.Clear();
                        CommonServices.Output.AddErrorLine("You must select a Procedure to test");
                        Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();

                        return false;
                    }


                }
                else {

                    // If a stored procedure fails isValidProcedureToTest, the save fails, but
                    // unlike the first-selection path procedureId keeps its value.
                    if (gxUnitComponent.isValidProcedureToTest(this.procedureId))
                    {
                        TestSet t = ((TestSet)base.KBObject);

                        EntityReference r = new EntityReference(UIServices.KB.CurrentModel,
                          t.Key, gxUnitComponent.retrieveProcedureKey(this.procedureId),
                                 1, ReferenceType.Use);

                        list.Add(r);
                    }
                    else
                    {
                        CommonServices.Output.Clear();
                        CommonServices.Output.AddErrorLine("The procedure to test is not valid");
                        Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();

                        return false;
                    }
                }
                
                // testCases is replaced before the UPT check below, so if that step fails the
                // editor's cases are already in the part.
                Collection<TestCase> t_cases = test.getTestCasesEditor();
                          
                this.testCases = t_cases;

                Collection<UPT> new_upts = test.getUPTs();

                // A null result stops the save before UPTs, UPT references, checked parameters,
                // runUPTs and referencesList change.
                if (new_upts == null) // Se produjo un error de entrada de datos
                {
                    CommonServices.Output.Clear();
                    CommonServices.Output.AddErrorLine("Can't save UPTs, you are editing the row ");
                    Artech.Core.UI.ToolWindows.ToolWindows.Output.MakeVisible();
                    return false;
                
                }

                this.UPTs = new_upts;


                // One Use reference is added per UPT. The list is built anew on each save and
                // replaces referencesList once the save succeeds.
                foreach (UPT upt in new_upts)
                {

                    // UPT ids are procedure ids, so retrieveProcedureKey resolves them the same
                    // way as the procedure under test.
                    TestSet t = ((TestSet)base.KBObject);

                    EntityReference r = new EntityReference(UIServices.KB.CurrentModel,
                      t.Key, gxUnitComponent.retrieveProcedureKey(upt.getUPTId()),
                             1, ReferenceType.Use);

                    list.Add(r);
                
                }

                this.checkedParametersToTest = test.getCheckedParameters();

                // Editor is the same object as test, so this reads the same editor's runUPTs flag.
                this.runUPTs = ((TestSetEditor)this.Editor).getRunUPTs();

                // Assigned last, so the part reports the new references only when every earlier
                // step has passed.
                this.referencesList = list;

            }

            return true;
            
            
        }

        /// <summary>
        /// Reports whether the stored data no longer matches the procedure's current parameters.
        /// With no procedure (-1) the answer is false. With test cases, only the first case is
        /// walked: i over its entries (skipping the extra entry after each INOUT) and j over the
        /// procedure's parameters. Any Equals mismatch, running out of case entries first, or
        /// entries left over gives true. Without test cases, only the procedure's parameter count
        /// and the checked-parameter count are compared.
        /// </summary>
        public bool inconsistentProcedureParameters()
        {
            // Creo el Factory Object
            Factory factory = Factory.getInstance();

            // Creo el componente IGXUnitComponent
            IGXComponent gxUnitComponent = factory.getIGXComponent();

            if (this.getProcedureId() == -1)
                return false;

            string procedureName = gxUnitComponent.retrieveProcedureData(this.getProcedureId()).getProcedureName();


            Collection<TestCase> tCases = this.getTestCases();
            bool result = false;

            Collection<DTParameter> parametersProc = gxUnitComponent.retrieveProcedureParameters(procedureName);

            if (tCases.Count != 0) { 

            TestCase first = tCases[0];

            Collection<Parametro> parametersFirstCase = first.parameters;

            // Example: for procedure (a IN, b INOUT) and entries [a, b, b], a matches and i=1,
            // j=1; b matches and is INOUT, so i=3, j=2; the loop ends with i equal to Count 3,
            // giving false. For entries [a, b], it ends with i=3 against Count 2, giving true.
            int i = 0;
            int j = 0;

            while (j < parametersProc.Count)
            {
                // The case's entries ran out while procedure parameters remain.
                if (parametersFirstCase.Count == i)
                {
                    return true;
                }
                // The case entry is rebuilt from name, type and mode only, so its value plays no
                // part in the comparison.
                DTParameter paramCase_i = new DTParameter(
                    parametersFirstCase[i].getName(),
                    parametersFirstCase[i].getType(),
                    parametersFirstCase[i].getMode());

                if (!paramCase_i.Equals(parametersProc[j]))
                {
                    result = true;
                    break;
                
                }

                if (parametersFirstCase[i].getMode() == "INOUT")
                {
                    i = i + 1;
                }
                i = i + 1;
                j = j + 1;

            }

            // Entries left over mean the case lists more parameters than the procedure has.
            if (parametersFirstCase.Count != i)
            {
                return true;
            }
            }
            else if(parametersProc.Count != this.checkedParametersToTest.Count)
            {
                // With no cases, only the length of the checked-parameter list is compared against
                // the procedure's parameter count.
                result=true;

            }

            return result;
        }

        /// <summary>
        /// Stores whatever convertTestSetDataToXML returns for the getPartData snapshot, so
        /// anything getPartData leaves out is not persisted.
        /// </summary>
        protected override byte[] SerializeData()
        {
            // Creo el Factory Object
            Factory factory = Factory.getInstance();

            // Creo el componente IGXUnitComponent
            IGXComponent gxUnitComponent = factory.getIGXComponent();


            return gxUnitComponent.convertTestSetDataToXML(this.getPartData());
        }

        /// <summary>
        /// Reverses SerializeData: the bytes become a string through the Artech helper, the XML
        /// becomes a DTTestSet, and loadPartData applies it.
        /// </summary>
        protected override void DeserializeData(byte[] data)
        {
            string value = Artech.Common.Helpers.Convert.ToString(data, this);

            // Creo el Factory Object
            Factory factory = Factory.getInstance();

            // Creo el componente IGXUnitComponent
            IGXComponent gxUnitComponent = factory.getIGXComponent();

            try
            {
                DTTestSet testSetData = gxUnitComponent.loadTestSetDataFromXML(value);

                this.loadPartData(testSetData);
            }
            catch (Exception ex)
            {
                // loadPartData assigns fields one after another, so a failure partway could leave
                // a mix of old and new values. Every persisted field and referencesList is
                // therefore set back to the constructor defaults before the message box appears.
                this.testCases = new Collection<TestCase>();
                this.UPTs = new Collection<UPT>();
                this.lastNumberCase = 0;
                this.procedureId = -1;
                this.runUPTs = true;
                this.checkedParametersToTest = new Collection<CheckedParameter>();
                this.referencesList = new List<EntityReference>();
                System.Windows.Forms.MessageBox.Show("An error occured while reading the XML file of the TestSet to restore data");
            }

        }

        #region KMW related code
        /// <summary>
        /// kmwImport looks up each Export member by its property name, so renaming one means its
        /// value is no longer read back on import.
        /// </summary>
        [KmwElement]
        public int lastNumberCaseExport { get { return this.lastNumberCase; } set { this.lastNumberCase = value; } }

        [KmwElement]
        public bool runUPTsExport { get { return this.runUPTs; } set { this.runUPTs = value; } }

        /// <summary>
        /// Exports the procedure name rather than procedureId, and the setter maps a name back to
        /// an id through retrieveProcedureData.
        /// </summary>
        [KmwElement]
        public string procedureNameExport { get {
            // Creo el Factory Object
            Factory factory = Factory.getInstance();

            // Creo el componente IGXUnitComponent
            IGXComponent gxUnitComponent = factory.getIGXComponent();

            string name = gxUnitComponent.retrieveProcedureData(this.procedureId).getProcedureName();
            return name; 
        }
            
          set {
            // Creo el Factory Object
            Factory factory = Factory.getInstance();

            // Creo el componente IGXUnitComponent
            IGXComponent gxUnitComponent = factory.getIGXComponent();

            this.procedureId = gxUnitComponent.retrieveProcedureData(value).getProcedureId();
        } }

        /// <summary>
        /// These return the part's own collection instances, and the setters replace them outright.
        /// </summary>
        [KmwCollection]
        public Collection<UPT> UPTsExport { get { return this.UPTs; } set { this.UPTs = value; } }

        [KmwCollection]
        public Collection<TestCase> testCasesExport { get { return this.testCases; } set { this.testCases = value; } }

        [KmwCollection]
        public Collection<CheckedParameter> checkedParametersExport { get { return this.checkedParametersToTest; } set { this.checkedParametersToTest = value; } }

        /// <summary>
        /// Rebuilds the part from a KMW part node. The three collections are cleared in place; then
        /// each Export child that is present is read, and absent ones leave their fields as they
        /// were. Procedure and UPT names are resolved to ids, and each found one adds a Use
        /// reference to referencesList, which is not cleared first. The method always returns true.
        /// </summary>
        internal bool kmwImport(KBModel model, IReferenceResolver resolver, XPathNavigator partNavigator)
        { 
 
            // Creo el Factory Object
            Factory factory = Factory.getInstance();

            // Creo el componente IGXUnitComponent
            IGXComponent gxUnitComponent = factory.getIGXComponent();

            // Clear() empties the existing instances, so anything holding them from getTestCases,
            // getUPTs or getCheckedParametersToTest sees them emptied too.
            this.testCases.Clear();
            this.UPTs.Clear();
            this.checkedParametersToTest.Clear();

            XPathNavigator navAux;
            if (XPathNavHelper.SelectSingleNode(partNavigator, "lastNumberCaseExport", out navAux))
            {
                this.lastNumberCase = navAux.ValueAsInt;
            }
            if (XPathNavHelper.SelectSingleNode(partNavigator, "runUPTsExport", out navAux))
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                // FormatException for other text.
                this.runUPTs = System.Convert.ToBoolean(navAux.Value);
            }
            // When the procedure is missing no reference is added and procedureId keeps its
            // earlier value.
            if (XPathNavHelper.SelectSingleNode(partNavigator, "procedureNameExport", out navAux))
            {

                if (gxUnitComponent.existProcedure(navAux.Value))
                {
                    this.procedureId = gxUnitComponent.retrieveProcedureData(navAux.Value).getProcedureId();
                    TestSet t = ((TestSet)base.KBObject);

                    EntityReference r = new EntityReference(UIServices.KB.CurrentModel,
                      t.Key, gxUnitComponent.retrieveProcedureKey(this.procedureId),
                             1, ReferenceType.Use);

                    referencesList.Add(r);

                }

            }
            // Each child element is one UPT whose attributes carry UPTIdExport and
            // UPTDescriptionExport. The id attribute is passed by name to existProcedure and
            // retrieveProcedureData, which turn it into a procedure id.
            if (XPathNavHelper.SelectSingleNode(partNavigator, "UPTsExport",out navAux))
            {
                if (navAux.HasChildren)
                {
                    navAux.MoveToFirstChild();
                    do
                    {
                        if (navAux.HasAttributes)
                        {
                            string uptId = null;
                            string description = null;
                            // The navigator moves onto the attributes here, and MoveToParent below
                            // puts it back on the UPT element before MoveToNext looks for the next
                            // sibling.
                            navAux.MoveToFirstAttribute();
                            do
                            {
                                if (navAux.LocalName == "UPTIdExport")
                                {
                                    uptId = navAux.Value;
                                }
                                if (navAux.LocalName == "UPTDescriptionExport")
                                {
                                    description = navAux.Value;
                                }
                            } while (navAux.MoveToNextAttribute());

                            // UPTs whose procedure no longer exists are dropped with no
                            // reference.
                            if (gxUnitComponent.existProcedure(uptId))
                            {
                                int uptIdInt = gxUnitComponent.retrieveProcedureData(uptId).getProcedureId();
                                UPTs.Add(new UPT(uptIdInt, description));

                                TestSet t = ((TestSet)base.KBObject);

                                EntityReference r = new EntityReference(UIServices.KB.CurrentModel,
                                t.Key, gxUnitComponent.retrieveProcedureKey(uptIdInt),
                                     1, ReferenceType.Use);

                                referencesList.Add(r);
                            }
                            navAux.MoveToParent();
                        }
                    } while (navAux.MoveToNext());
                    // Returns to the UPTsExport element once the last UPT has been read.
                    navAux.MoveToParent();
                }
            }
            // Expected shape: each case element carries its name as its first attribute and has,
            // as its first child, an element whose children are the parameter elements. Only that
            // first child is read.
            if (XPathNavHelper.SelectSingleNode(partNavigator, "testCasesExport", out navAux))
            {
                if (navAux.HasChildren)
                {
                    navAux.MoveToFirstChild();
                    do
                    {
                        // The first attribute is taken as the case name, whatever its name is.
                        navAux.MoveToFirstAttribute();
                        string caseName = navAux.Value;
                        Collection<Parametro> param = new Collection<Parametro>();
                        navAux.MoveToParent();
                        if (navAux.HasChildren)
                        {
                            navAux.MoveToFirstChild();
                            if (navAux.HasChildren)
                            {
                                navAux.MoveToFirstChild();
                                do
                                {
                                    if (navAux.HasAttributes)
                                    {
                                        // Any attribute that is absent leaves its Parametro field
                                        // null, unlike Parametro's default constructor, which uses
                                        // empty strings.
                                        string paramValue = null;
                                        string paramMode = null;
                                        string paramName = null;
                                        string paramType = null;
                                        navAux.MoveToFirstAttribute();
                                        do
                                        {
                                            if (navAux.LocalName == "parametroValueExport")
                                            {
                                                paramValue = navAux.Value;
                                            }
                                            if (navAux.LocalName == "parametroModeExport")
                                            {
                                                paramMode = navAux.Value;
                                            }
                                            if (navAux.LocalName == "parametroNameExport")
                                            {
                                                paramName = navAux.Value;
                                            }
                                            if (navAux.LocalName == "parametroTypeExport")
                                            {
                                                paramType = navAux.Value;
                                            }
                                        } while (navAux.MoveToNextAttribute());
                                        // Entries are added in document order, which keeps the
                                        // entry order that getProcedureParameters and
                                        // inconsistentProcedureParameters depend on.
                                        Parametro p = new Parametro(paramName, paramType, paramMode, paramValue);
                                        param.Add(p);
                                        navAux.MoveToParent();
                                    }
                                } while (navAux.MoveToNext());
                                // Climbs from the last parameter to its container and then, in the
                                // next step, to the case element, so MoveToNext moves on to the
                                // next case.
                                navAux.MoveToParent();
                            }
                            navAux.MoveToParent();
                        }
                        // A case element without children is still added, with an empty parameter
                        // list.
                        TestCase t = new TestCase(caseName, param);
                        this.testCases.Add(t);
                    } while (navAux.MoveToNext());
                }
            }
            if (XPathNavHelper.SelectSingleNode(partNavigator, "checkedParametersExport", out navAux))
            {
                if (navAux.HasChildren)
                {
                    navAux.MoveToFirstChild();
                    do
                    {
                        if (navAux.HasAttributes)
                        {
                            string parameterName = null;
                            // isChecked stays false when isCheckedExport is absent.
                            bool isChecked = false;
                            navAux.MoveToFirstAttribute();
                            do
                            {
                                if (navAux.LocalName == "parameterNameExport")
                                {
                                    parameterName = navAux.Value;
                                }
                                if (navAux.LocalName == "isCheckedExport")
                                {
                                    isChecked = System.Convert.ToBoolean(navAux.Value);
                                }
                            } while (navAux.MoveToNextAttribute());
                            // Returns to the element before MoveToNext looks for the next sibling.
                            navAux.MoveToParent();
                            this.checkedParametersToTest.Add(new CheckedParameter(parameterName, isChecked));
                        }
                    } while (navAux.MoveToNext());
                    navAux.MoveToParent();
                }
            }          

            return true;
        }
        #endregion 

    }

    /// <summary>
    /// clase que sirve para intercambiar la informacion de los
    /// parametros del procedimiento,que se almacena en cada Caso de Prueba,s
    /// con el editor
    /// A su vez me permite guardarlos para la persistencia,estableciendo el formato
    /// en que se guardarán
    /// </summary>
    [KmwElement]
    public class Parametro
    {
        /// <summary>
        /// mode is compared with the exact text "INOUT" by TestSetPart, so its spelling and case
        /// decide how the surrounding entries are paired.
        /// </summary>
        private string name;
        private string type;
        private string mode;
        private string value;


        public Parametro(string name, string type, string mode, string value)
        {
            this.name = name;
            this.type = type;
            this.mode = mode;
            this.value = value;
        }

        /// <summary>
        /// Every field starts as an empty string rather than null.
        /// </summary>
        public Parametro()
        {
            this.name = "";
            this.type = "";
            this.mode = "";
            this.value = "";

        }


        public string getName()
        {
            return this.name;
        }
        public string getType()
        {
            return this.type;
        }
        public string getMode()
        {
            return this.mode;
        }
        public string getValue()
        {
            return this.value;
        }


        #region KMW related code
        /// <summary>
        /// These attribute names are the ones kmwImport matches by LocalName; renaming one would
        /// leave that field null on import.
        /// </summary>
        [KmwElement(Type = KmwElementType.Attribute)]
        public string parametroValueExport { get { return this.value; } set { this.value = value; } }

        [KmwElement(Type = KmwElementType.Attribute)]
        public string parametroModeExport { get { return this.mode; } set { this.mode = value; } }

        [KmwElement(Type = KmwElementType.Attribute)]
        public string parametroNameExport { get { return this.name; } set { this.name = value; } }

        [KmwElement(Type = KmwElementType.Attribute)]
        public string parametroTypeExport { get { return this.type; } set { this.type = value; } }

        #endregion 

    }


}
