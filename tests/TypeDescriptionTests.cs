/*
 * Checks the XML type descriptions and textual address formulas produced by the variable
 * description services. Typedef trees are built from implementation data types, with Error
 * attributes for unsupported and recursive types. Marking a structure component or an array
 * element yields its address formula. Some asserts go through the registered
 * IAccessVariableDescriptionServices, while others call VariableDescriptionCreator,
 * ComponentMarkingUtilities and VariableCalculation directly. The formula round-trip and
 * malformed-input tests work on strings and XML alone, without model types.
 */
using System.Xml;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation;
using Xunit;

namespace VariableDescriptionServices.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel. That matters here because ModelBuilder
    /// replaces the global active project and Services registers parts globally.
    /// </summary>
    [Collection("Host")]
    public class TypeDescriptionTests
    {
        private readonly ModelBuilder model = new ModelBuilder();

        /// <summary>The type-description services the VariableDescriptionServices component registers.</summary>
        private static IAccessVariableDescriptionServices Services()
        {
            new VariableDescriptionServicesComponent().CreateParts();
            return ServiceProvider.TryGetService<IAccessVariableDescriptionServices>();
        }

        [Fact]
        public void DescribeDatatypeWritesTheTypedefOfStructuresArraysAndReferences()
        {
            // Expected output traced: the alias takes its own name but describes Record, "table"
            // flattens 2×3 into Dimensions "2,3" and Width 6, "pointer" (DATA_REFERENCE) becomes
            // POINTER32, and "unknown" (VALUE with no base type) carries an "Unsupported type"
            // error while its siblings are still written.
            var inner = model.Idt("Inner", "STRUCTURE");
            model.Element(inner, "flag", model.UInt8);
            var record = model.Idt("Record", "STRUCTURE");
            model.Element(record, "count", model.SInt16);
            model.Element(record, "table", model.Array("Table_2x3", model.UInt8, 2, 3));
            model.Element(record, "inner", inner);
            model.Element(record, "pointer", category: "DATA_REFERENCE");
            model.Element(record, "unknown", category: "VALUE");
            var alias = model.Idt("RecordAlias", "TYPE_REFERENCE");
            alias.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().ImplementationDataTypeRef.Set(record);

            var typedef = Services().DescribeDatatype(alias).DocumentElement;

            Assert.Equal("<Typedef SymbolName=\"RecordAlias\" BaseType=\"STRUCT\"><Components>"
                + "<Typedef SymbolName=\"count\" BaseType=\"INT16\" />"
                + "<Typedef SymbolName=\"table\" BaseType=\"UINT8\" Dimensions=\"2,3\" Width=\"6\" />"
                + "<Typedef SymbolName=\"inner\" BaseType=\"STRUCT\"><Components><Typedef SymbolName=\"flag\" BaseType=\"UINT8\" /></Components></Typedef>"
                + "<Typedef SymbolName=\"pointer\" BaseType=\"POINTER32\" />"
                + "<Typedef SymbolName=\"unknown\" Error=\"Unsupported type\" />"
                + "</Components></Typedef>", typedef.OuterXml);
        }

        [Fact]
        public void RecursiveTypesAreMarkedAsErrors()
        {
            // "Node" recurses through its own element, while "Loop" references itself directly as
            // a TYPE_REFERENCE. Both must put the error on the root Typedef.
            var node = model.Idt("Node", "STRUCTURE");
            model.Element(node, "next", node);
            var loop = model.Idt("Loop", "TYPE_REFERENCE");
            loop.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().ImplementationDataTypeRef.Set(loop);

            Assert.Equal("Recursive data type", VariableDescriptionCreator.GenerateTypeInfo(node).DocumentElement.GetAttribute("Error"));
            Assert.Equal("Recursive data type", VariableDescriptionCreator.GenerateTypeInfo(loop).DocumentElement.GetAttribute("Error"));
        }

        [Fact]
        public void MarkingAComponentOrAnArrayElementGivesItsAddressFormula()
        {
            var record = model.Idt("Record", "STRUCTURE");
            model.Element(record, "a", model.UInt8);
            model.Element(record, "b", model.SInt16);
            var matrix = VariableDescriptionCreator.GenerateTypeInfo(model.Array("Matrix", model.UInt8, 2, 3));
            var vector = VariableDescriptionCreator.GenerateTypeInfo(model.Array("Vector", model.SInt16, 4));

            // Marking path "Record", "b" selects the second component. The expected formula keeps
            // both components inside STRUCT{...} and puts [0] on the marked one.
            var member = Services().MarkComponent(Services().DescribeDatatype(record), new[] { "Record", "b" }, 0);

            Assert.Equal("Record + STRUCT{UINT8 + INT16[0]}[0]", Services().GenerateAdressFormula(member));
            // Element [1][2] of a 2×3 matrix flattens to 1·3 + 2 = 5 within 6 elements, giving
            // "UINT8(6)[5]". An unmarked array has no index suffix, as the last assert shows.
            Assert.Equal("Matrix + UINT8(6)[5]", VariableCalculation.GenerateAdressFormula(ComponentMarkingUtilities.MarkComponent(matrix, new[] { "Matrix", "[1][2]" }, 0)));
            Assert.Equal("Vector + INT16(4)[3]", VariableCalculation.GenerateAdressFormula(ComponentMarkingUtilities.MarkComponent(vector, new[] { "Vector", "[3]" }, 0)));
            Assert.Equal("Vector + INT16(4)", VariableCalculation.GenerateAdressFormula(vector));
        }

        [Theory]
        [InlineData("s + STRUCT{UINT8 + INT16(4)[2]}[0]")]
        [InlineData("s + UINT8(3)[1]")]
        [InlineData("s")]
        public void AddressFormulasRoundTripThroughTheirTypeInfo(string formula)
        {
            // In all three formulas the symbol is the text before the first " + ", or the whole
            // formula when there is none.
            Assert.Equal("s", VariableCalculation.GetSymbolName(formula));
            Assert.Equal(formula, VariableCalculation.GenerateAdressFormula(VariableCalculation.GenerateTypeInfo(formula)));
        }

        [Fact]
        public void MalformedFormulasAndTypeInfosAreReported()
        {
            // An unclosed STRUCT brace still produces a Typedef root; its Error text contains
            // "Column".
            var typedef = VariableCalculation.GenerateTypeInfo("s + STRUCT{UINT8").DocumentElement;

            Assert.Equal(("Typedef", true), (typedef.Name, typedef.GetAttribute("Error").Contains("Column")));
            // Two top-level components without a wrapper come back wrapped in STRUCT{...}. An
            // unparsable XML string gives an empty formula, while an empty XmlDocument throws
            // ArgumentException.
            Assert.Equal("s + STRUCT{UINT8 + UINT16}", VariableCalculation.GenerateAdressFormula(VariableCalculation.GenerateTypeInfo("s + UINT8 + UINT16")));
            Assert.Equal(string.Empty, VariableCalculation.GenerateAdressFormula("<Typedef"));
            Assert.Throws<ArgumentException>(() => VariableCalculation.GenerateAdressFormula(new XmlDocument()));
        }
    }
}
