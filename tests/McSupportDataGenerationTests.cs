/*
 * Drives the MC support data generation service over a model built per test and checks what it
 * writes to the implementation's McSupport. Static memories become variable instances and constant
 * memories become parameter instances, each with a flat map descriptor, address patterns for
 * nested elements, symbol links and COM axis links. Regeneration and error reporting are checked
 * too. Each test gets a fresh ModelBuilder through the field initializer, since xUnit creates a
 * new class instance per test. Messages are taken by slicing the shared message log from its count
 * before the call, which relies on tests not running in parallel.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Generation.Services;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using Xunit;

namespace VariableDescriptionServices.Tests
{
    /// <summary>
    /// Tests in the same named xUnit collection run one after another.
    /// </summary>
    [Collection("Host")]
    public class McSupportDataGenerationTests
    {
        private readonly ModelBuilder model = new ModelBuilder();

        /// <summary>
        /// CreateParts is called before every lookup; the tests rely on it putting the generation
        /// service into ServiceProvider.
        /// </summary>
        private static IMcSupportDataGenerationService Service()
        {
            new McSupportDataGenerationComponent().CreateParts();
            return ServiceProvider.TryGetService<IMcSupportDataGenerationService>();
        }

        /// <summary>
        /// Runs one generation, on the builder's implementation when none is passed, and returns
        /// only the log entries that run added, in order.
        /// </summary>
        private IList<RawMessage> Generate(ISwcImplementation implementation = null)
        {
            var before = RawMessage.MessageLog.Count;
            Service().GenerateMcSupportData(implementation ?? model.Implementation);
            return RawMessage.MessageLog.Skip(before).ToList();
        }

        /// <summary>
        /// Finds a generated instance among both variable and parameter instances by the generated
        /// short name: the Swc_Ib_ prefix plus memory kind and name, so "StaticMemory_Speed" gives
        /// "Swc_Ib_StaticMemory_Speed"; Single throws if none or several match.
        /// </summary>
        private IMcDataInstance Instance(string memory)
            => model.Implementation.McSupport.Value.McVariableInstances.Concat(model.Implementation.McSupport.Value.McParameterInstances)
                .Single(i => i.ShortName.Value == "Swc_Ib_" + memory);

        [Fact]
        public void RegisteredServiceGeneratesAnInstancePerMeasurableOrCalibratableMemory()
        {
            model.StaticMemory("Speed", model.UInt8);
            // Being NotAccessible, this memory gets no instance.
            model.StaticMemory("Hidden", model.UInt8, SwCalibrationAccessEnum.NotAccessible);
            model.ConstantMemory("Gain", model.SInt16);

            Generate();

            var mcSupport = model.Implementation.McSupport.Value;
            Assert.Equal(new[] { "Swc_Ib_StaticMemory_Speed" }, mcSupport.McVariableInstances.Select(i => i.ShortName.Value));
            Assert.Equal(new[] { "Swc_Ib_ConstantMemory_Gain" }, mcSupport.McParameterInstances.Select(i => i.ShortName.Value));
            var speed = Instance("StaticMemory_Speed");
            // Symbol is the memory's own name, the category is VALUE for a plain integer type, and
            // the Generator custom attribute marks the instance as generated.
            Assert.Equal(("Speed", "VALUE", "SystemDesk"), (speed.Symbol.Value, speed.Category.Value, speed.GetCustomStringAttributeValue("Generator")));
            var flatMap = (IFlatMap)model.Types.RootAutosar.GetOrCreateArPackage("/Swcs").Elements.Single(e => e is IFlatMap);
            Assert.Equal("FlatMap_Swc_Ib", flatMap.ShortName.Value);
            // Three descriptors although only two instances exist: the NotAccessible memory still
            // gets a flat map entry.
            Assert.Equal(3, flatMap.Instances.Count);
            Assert.Same(speed.FlatMapEntryRef.Value, flatMap.Instances.Single(d => d.ShortName.Value == "Swc_Ib_StaticMemory_Speed"));
            // The descriptor's upstream reference has the internal behavior as its only context
            // element.
            Assert.Equal(new IIdentifiable[] { model.Behavior }, speed.FlatMapEntryRef.Value.UpstreamReferenceIref.Value.ContextElementRef);
        }

        [Fact]
        public void StructureAndArraySubElementsGetAddressFormulasOfTheirPlace()
        {
            var inner = model.Idt("Inner", "STRUCTURE");
            model.Element(inner, "x", model.UInt8);
            model.Element(inner, "y", model.SInt16);
            var outer = model.Idt("Outer", "STRUCTURE");
            model.Element(outer, "a", model.UInt8);
            model.Element(outer, "b", inner);
            model.StaticMemory("Record", outer);
            model.StaticMemory("Matrix", model.Array("Matrix_2x3", model.UInt8, 2, 3));
            model.StaticMemory("Inputs", model.Array("Inputs_3", inner, 3));

            Generate();

            var record = Instance("StaticMemory_Record");
            // The structure instance itself gets no pattern; only its sub-elements do.
            Assert.Equal(("STRUCTURE", null), (record.Category.Value, record.SymbolNamePattern.Value));
            var b = record.SubElements.Single(s => s.ShortName.Value == "b");
            // Each structure level adds a STRUCT{...} listing its element base types, and a [0]
            // follows the addressed element: after the inner STRUCT for b, after INT16 for y,
            // while the outermost STRUCT is followed by [0] in both.
            Assert.Equal(("b", "STRUCTURE", "Record + STRUCT{UINT8 + STRUCT{UINT8 + INT16}[0]}[0]"), (b.Symbol.Value, b.Category.Value, b.SymbolNamePattern.Value));
            Assert.Equal("Record + STRUCT{UINT8 + STRUCT{UINT8 + INT16[0]}[0]}[0]", b.SubElements.Single(s => s.ShortName.Value == "y").SymbolNamePattern.Value);
            var matrix = Instance("StaticMemory_Matrix");
            // A 2x3 array becomes an ARRAY of size 2 whose single sub-element is a row ARRAY of
            // size 3; row and element both get the symbol [0].
            Assert.Equal(("ARRAY", 2u), (matrix.Category.Value, matrix.ArraySize.Value));
            var row = matrix.SubElements.Single();
            Assert.Equal(("[0]", "ARRAY", 3u), (row.Symbol.Value, row.Category.Value, row.ArraySize.Value));
            Assert.Equal("[0]", row.SubElements.Single().Symbol.Value);
            var input = Instance("StaticMemory_Inputs").SubElements.Single();
            // For an array of three Inner structures, (3) follows the STRUCT, and the [0] marker
            // sits after x's UINT8 for x and after y's INT16 for y.
            Assert.Equal(new[] { "Inputs + STRUCT{UINT8[0] + INT16}(3)[0]", "Inputs + STRUCT{UINT8 + INT16[0]}(3)[0]" }, input.SubElements.Select(s => s.SymbolNamePattern.Value));
        }

        [Fact]
        public void SymbolLinkGivesSymbolOffsetOrPatternAndBadOnesAreReported()
        {
            // A name and a number give Symbol and an OFFSET{n} pattern, a name with a pattern
            // keeps the pattern without the trailing number, and a bare name is not taken as a
            // link.
            model.ConstantMemory("Offset", model.UInt8).AddCustomStringAttribute("A2L_SYMBOL_LINK", "Block 4");
            model.ConstantMemory("Pattern", model.UInt8).AddCustomStringAttribute("A2L_SYMBOL_LINK", "Block + UINT16 0");
            model.ConstantMemory("Invalid", model.UInt8).AddCustomStringAttribute("A2L_SYMBOL_LINK", "Block");
            var record = model.Idt("Rec", "STRUCTURE");
            model.Element(record, "m", model.UInt8);
            model.ConstantMemory("Composite", record).AddCustomStringAttribute("A2L_SYMBOL_LINK", "Block 8");

            var messages = Generate();

            var offset = Instance("ConstantMemory_Offset");
            // The offset is also stored as text in the SymbolOffset custom attribute.
            Assert.Equal(("Block", "Block + OFFSET{4}", "4"), (offset.Symbol.Value, offset.SymbolNamePattern.Value, offset.GetCustomStringAttributeValue("SymbolOffset")));
            var pattern = Instance("ConstantMemory_Pattern");
            Assert.Equal(("Block", "Block + UINT16"), (pattern.Symbol.Value, pattern.SymbolNamePattern.Value));
            Assert.Equal(("Invalid", null), (Instance("ConstantMemory_Invalid").Symbol.Value, Instance("ConstantMemory_Invalid").SymbolNamePattern.Value));
            var composite = Instance("ConstantMemory_Composite");
            // On a structure the link still sets Symbol, but no offset pattern is made.
            Assert.Equal(("Block", null), (composite.Symbol.Value, composite.SymbolNamePattern.Value));
            // Of the four links, only two non-info messages are expected, codes 1046 then 13.
            Assert.Equal(new[] { 1046, 13 }, messages.Where(m => m.Severity != Severity.SevInfo).Select(m => m.MessageCode));
        }

        [Fact]
        public void CurveIsLinkedToTheInstanceOfItsComAxisParameter()
        {
            var axis = model.ConstantMemory("Axis", model.Adt("AxisType", "COM_AXIS", model.Array("Axis_8", model.UInt8, 8)));
            var curveType = model.Adt("CurveType", "CURVE", model.Array("Curve_8", model.SInt16, 8));
            // Gives the curve type a single axis entry of category COM_AXIS, grouped to the Axis
            // memory through a local parameter reference.
            var grouped = curveType.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().SwCalprmAxisSet.SetNew().SwCalprmAxis.AddNew();
            grouped.Category.Set(CalprmAxisCategoryEnum.COM_AXIS);
            grouped.SwAxisGrouped.SetNewSwAxisGrouped().ArParameter.SetNew().LocalParameterRef.Set(axis);
            model.ConstantMemory("Curve", curveType);

            var messages = Generate();

            var curve = Instance("ConstantMemory_Curve");
            Assert.Equal(("CURVE", "COM_AXIS"), (curve.Category.Value, Instance("ConstantMemory_Axis").Category.Value));
            // Unlike a plain array memory, the curve gets no sub-elements.
            Assert.Empty(curve.SubElements);
            var linked = (ISwAxisGrouped)curve.ResultingProperties.Value.SwDataDefPropsVariants.Single().SwCalprmAxisSet.Value.SwCalprmAxis.Single().SwAxisGrouped.Value;
            Assert.Same(Instance("ConstantMemory_Axis"), linked.McDataInstanceRef.Value);
            // The link to the axis instance lives in the instance's ResultingProperties; the
            // type's own grouped axis keeps a null McDataInstanceRef.
            Assert.Null(((ISwAxisGrouped)grouped.SwAxisGrouped.Value).McDataInstanceRef.Value);
            Assert.DoesNotContain(messages, m => m.Severity == Severity.SevWarning);
        }

        [Fact]
        public void RegenerationReplacesGeneratedInstancesAndKeepsUserMadeOnes()
        {
            model.StaticMemory("Generated", model.UInt8);
            var axis = model.ConstantMemory("UserAxis", model.UInt8);
            Generate();
            // Keeps the generated axis's descriptor, deletes that instance and adds two user-made
            // COM_AXIS parameters pointing at it, without a Generator attribute.
            var descriptor = Instance("ConstantMemory_UserAxis").FlatMapEntryRef.Value;
            Instance("ConstantMemory_UserAxis").Delete();
            foreach (var name in new[] { "Mine", "MineToo" })
            {
                var user = model.Implementation.McSupport.Value.McParameterInstances.AddNew();
                user.ShortName.Set(name);
                user.Category.Set("COM_AXIS");
                user.FlatMapEntryRef.Set(descriptor);
            }
            var first = Instance("StaticMemory_Generated");

            Generate();

            // The first run's instance is deleted and replaced, and only Mine and MineToo remain
            // as parameters: no ConstantMemory_UserAxis instance is regenerated though the memory
            // still exists.
            Assert.True(ModelFactory.StateOf(first).IsDeleted);
            Assert.Single(model.Implementation.McSupport.Value.McVariableInstances);
            Assert.Equal(new[] { "Mine", "MineToo" }, model.Implementation.McSupport.Value.McParameterInstances.Select(i => i.ShortName.Value));
        }

        [Fact]
        public void MissingInternalBehaviorOrImplementationDataTypeIsReported()
        {
            // The application type is given no implementation type, so the memory has none.
            model.StaticMemory("Untyped", model.Adt("Unmapped", "VALUE", null));
            // A bare implementation with no internal behavior.
            var orphan = model.Types.Elements.AddNew<ISwcImplementation>();

            var withoutIdt = Generate();
            var withoutBehavior = Generate(orphan);

            Assert.Empty(model.Implementation.McSupport.Value.McVariableInstances);
            // The untyped memory yields exactly codes 1044 then 15 and no instance; the orphan run
            // ends with error 1043 and creates no McSupport.
            Assert.Equal(new[] { 1044, 15 }, withoutIdt.Select(m => m.MessageCode));
            Assert.Equal((1043, Severity.SevError), (withoutBehavior.Last().MessageCode, withoutBehavior.Last().Severity));
            Assert.Null(orphan.McSupport.Value);
        }

        [Fact]
        public void ImportedA2LMemoriesGetInstancesWithSymbolLinksArraySizesAndComAxisLinks()
        {
            // The importer needs an environment manager, registered here over the temp path.
            ServiceProvider.RegisterService<IEnvironmentManager>(new EnvironmentManager(Path.GetTempPath()));
            new A2LImporter().ImportA2L(model.Behavior, ImportedA2L.DataFile("import.a2l"));

            var messages = Generate();

            // ASCII and CUBOID characteristics get no implementation data type from the import
            Assert.Equal(new[] { "CM_C_ascii", "CM_C_cub" }, messages.Where(m => m.Severity != Severity.SevInfo).Select(m => m.Parameters[0].Value));
            // Five variable and sixteen parameter instances come from the imported file.
            Assert.Equal((5, 16), (model.Implementation.McSupport.Value.McVariableInstances.Count, model.Implementation.McSupport.Value.McParameterInstances.Count));
            var axis = Instance("ConstantMemory_CM_A_speed");
            // The imported axis keeps its A2L symbol, and its offset gives the OFFSET{4} pattern.
            Assert.Equal(("a_speed_sym", "COM_AXIS", "a_speed_sym + OFFSET{4}"), (axis.Symbol.Value, axis.Category.Value, axis.SymbolNamePattern.Value));
            var matrix = Instance("StaticMemory_SM_M_arr2");
            Assert.Equal(("M_arr2", "ARRAY", 2u, 3u), (matrix.Symbol.Value, matrix.Category.Value, matrix.ArraySize.Value, matrix.SubElements.Single().ArraySize.Value));
            var map = Instance("ConstantMemory_CM_C_map_com");
            var axes = map.ResultingProperties.Value.SwDataDefPropsVariants.Single().SwCalprmAxisSet.Value.SwCalprmAxis;
            Assert.Equal(("MAP", "STD_AXIS COM_AXIS"), (map.Category.Value, string.Join(" ", axes.Select(a => a.Category.Value))));
            // The map's second axis is the COM axis, linked to the imported axis instance.
            Assert.Same(axis, ((ISwAxisGrouped)axes[1].SwAxisGrouped.Value).McDataInstanceRef.Value);
        }
    }
}
