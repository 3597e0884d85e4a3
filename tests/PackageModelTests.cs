/*
 * Checks the GXUnit2 package's model: a test set's part data survives being saved and read back
 * with its KB, only procedures the component counts as testable are offered together with their
 * UPTs and parameter types, and a test set becomes inconsistent when its procedure's parameters
 * change. Test sets are built straight from DTTestSet data through the NewTestSet helper, with no
 * editor involved. Procedure ids, parameters and UPTs are all read through the same IGXComponent
 * from Factory.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Elderen.Common.Objects;
using Fenvirix.Packages.GXUnit2;
using Fenvirix.Packages.GXUnit2.DataTypes;
using Fenvirix.Packages.GXUnit2.GXComponent;
using Fenvirix.Packages.GXUnit2.TestSetComponent;
using Xunit;

namespace Elderen.Tests
{
    public class PackageModelTests
    {
        /// <summary>
        /// The type identifier passed to KBObject.Create to make test set objects.
        /// </summary>
        private static readonly System.Guid TestSetType = new System.Guid("f03b22ce-0a36-4046-b83c-4718c926c46c");

        /// <summary>
        /// Argument order is name, type, mode, value, as for DTParameter.
        /// </summary>
        private static DTParameter P(string name, string type, string mode, string value)
        {
            return new DTParameter(name, type, mode, value);
        }

        /// <summary>
        /// Creates the object, names it, loads the data into its TestSetPart and saves it; the
        /// assertion fails the test if the save is refused.
        /// </summary>
        private static KBObject NewTestSet(KBModel model, string name, DTTestSet data)
        {
            KBObject testSet = KBObject.Create(model, TestSetType);
            testSet.Name = name;
            testSet.Parts.Get<TestSetPart>().loadPartData(data);
            Assert.True(testSet.SaveObject());
            return testSet;
        }

        [Fact]
        public void TestSetPartIsSavedAndReadBackWithItsKB()
        {
            KBModel model = Host.OpenSampleKB();
            IGXComponent component = Factory.getInstance().getIGXComponent();
            int increment = component.retrieveProcedureData("Increment").getProcedureId();
            int checkAnswer = component.retrieveProcedureData("CheckAnswer").getProcedureId();
            // An INOUT parameter appears twice in a case, first with the value passed in and then
            // with the value expected back, so Caso1 passes Count 4 and expects 5. Caso2's null
            // input checks that a missing value survives the round trip.
            Collection<DTTestCase> cases = new Collection<DTTestCase>
            {
                new DTTestCase("Caso1", new Collection<DTParameter> { P("Count", "NUMERIC(6.0)", "INOUT", "4"), P("Count", "NUMERIC(6.0)", "INOUT", "5") }),
                new DTTestCase("Caso2", new Collection<DTParameter> { P("Count", "NUMERIC(6.0)", "INOUT", null), P("Count", "NUMERIC(6.0)", "INOUT", "1") }),
            };
            // The two UPTs share one procedure id, and one has an empty description, so both a
            // duplicate and an empty string are stored. Read back below: 2 is the last case
            // number, increment the procedure id and false the UPT flag.
            DTTestSet data = new DTTestSet(cases, new Collection<DTUpt> { new DTUpt(checkAnswer, "always true"), new DTUpt(checkAnswer, "") }, 2, increment, false,
                new Collection<DTCheckedParameter> { new DTCheckedParameter("Count", true) });
            NewTestSet(model, "CountUp", data);

            // Reopen reloads the KB, so every value below comes from what was saved, not from the
            // object in memory.
            KBObject reopened = Host.Reopen().Objects.GetAll().Single(o => o.Name == "CountUp");
            TestSetPart part = reopened.Parts.Get<TestSetPart>();
            Assert.Equal(increment, part.getProcedureId());
            Assert.Equal(2, part.getLastNumberCase());
            Assert.False(part.getRunUPTs());
            Assert.Equal(new[] { "Caso1", "Caso2" }, part.getTestCases().Select(c => c.name));
            Assert.Equal(new[] { "4", "5" }, part.getTestCases()[0].parameters.Select(p => p.getValue()));
            Assert.Null(part.getTestCases()[1].parameters[0].getValue());
            Assert.Equal("INOUT", part.getTestCases()[1].parameters[1].getMode());
            Assert.Equal(new[] { "Count" }, part.getProcedureParameters().Select(p => p.getName()));
            Assert.Equal(new[] { checkAnswer, checkAnswer }, part.getUPTs().Select(u => u.getUPTId()));
            Assert.Equal(new[] { "always true", "" }, part.getUPTs().Select(u => u.getUPTDescription()));
            Assert.True(part.getCheckedParametersToTest().Single().getIsChecked());
            // The stored parameters still match Increment, so the part is not inconsistent.
            Assert.False(part.inconsistentProcedureParameters());
        }

        [Fact]
        public void OnlyTestableProceduresAreOfferedWithTheirUPTs()
        {
            KBModel model = Host.OpenSampleKB();
            IGXComponent component = Factory.getInstance().getIGXComponent();
            string[] testable = component.retrieveProceduresToTest().Select(p => p.getProcedureName()).ToArray();
            Assert.Contains("Add", testable);
            Assert.Contains("IsAfter2000", testable);
            Assert.DoesNotContain("PictureSize", testable);
            Procedure greeting = Procedure.Get(model, "Greeting");
            // Greeting's rule now names a variable that is not defined, which makes it drop out of
            // the testable list and fail isValidProcedureToTest.
            greeting.Rules.Source = "Parm(in: &Name, out: &Undefined);";
            Assert.DoesNotContain("Greeting", component.retrieveProceduresToTest().Select(p => p.getProcedureName()));
            Assert.False(component.isValidProcedureToTest(greeting.Id));

            // Each procedure is offered only its own UPTs, and Greeting has none.
            Assert.Equal(new[] { "CheckAdd" }, component.retrieveUPTs("Add").Select(p => p.getProcedureName()));
            Assert.Equal(new[] { "CheckAnswer" }, component.retrieveUPTs("Answer").Select(p => p.getProcedureName()));
            Assert.Empty(component.retrieveUPTs("Greeting"));
            // A type string gives length and decimals as NUMERIC(length.decimals), with "(Signed)"
            // added for signed variables.
            Assert.Equal(new[] { "NUMERIC(10.2)(Signed)", "NUMERIC(4.2)", "NUMERIC(10.2)(Signed)" },
                component.retrieveProcedureParameters("Discount").Select(p => p.getType()));
        }

        [Fact]
        public void ChangedProcedureParametersMakeTheTestSetInconsistent()
        {
            KBModel model = Host.OpenSampleKB();
            IGXComponent component = Factory.getInstance().getIGXComponent();
            int add = component.retrieveProcedureData("Add").getProcedureId();
            // IN and OUT parameters take one value each; Sum's 5 is the expected output for inputs
            // 2 and 3.
            DTTestCase sum = new DTTestCase("Caso1", new Collection<DTParameter>
                { P("A", "NUMERIC(4.0)", "IN", "2"), P("B", "NUMERIC(4.0)", "IN", "3"), P("Sum", "NUMERIC(5.0)", "OUT", "5") });
            KBObject testSet = NewTestSet(model, "Sums", new DTTestSet(new Collection<DTTestCase> { sum }, new Collection<DTUpt>(), 1, add, true,
                new Collection<DTCheckedParameter> { new DTCheckedParameter("Sum", true) }));
            TestSetPart part = testSet.Parts.Get<TestSetPart>();
            Assert.False(part.inconsistentProcedureParameters());

            Procedure procedure = Procedure.Get(model, "Add");
            // Changing Sum's length from 5 to 6 alone is enough to make the test set inconsistent.
            procedure.Variables.GetVariable("Sum").Length = 6;
            Assert.True(part.inconsistentProcedureParameters());

            procedure.Variables.GetVariable("Sum").Length = 5;
            // With the length back at 5, dropping Sum from the Parm rule makes it inconsistent
            // again.
            procedure.Rules.Source = "Parm(in: &A, in: &B);";
            Assert.True(part.inconsistentProcedureParameters());
        }
    }
}
