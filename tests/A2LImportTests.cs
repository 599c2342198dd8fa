/*
 * Checks that importing an A2L file into an internal behaviour builds the expected AUTOSAR
 * elements. ImportedA2L imports tests/Data/import.a2l once through IVariableDescriptionServices
 * and keeps the result, the behaviour and the logged messages with their direct children.
 * A2LImportTests shares that one fixture, only reads it and looks elements up by short name. The
 * names show the import's naming: A2L names get prefixes such as CM_ for constant memories and
 * compu methods, SM_ for static memories and ADT_, IDT_, DC_, RL_, U_ and PD_ for types,
 * constraints, layouts, units and dimensions. A2LImportRunTests runs A2LImporter on fresh
 * behaviours for re-import, failing files, a comma culture and parser severities.
 */
using System.Globalization;
using System.Threading;
using torneTec.Common.MessageHandler;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using Xunit;
using MessageSeverity = torneTec.Common.MessageHandler.Severity;
using Severity = torneTec.SystemDesk.Core.Severity;

namespace VariableDescriptionServices.Tests
{
    /// <summary>An internal behaviour of a fresh project, with tests/Data/import.a2l imported into it through the
    /// IVariableDescriptionServices the VariableDescriptionServices component registers.</summary>
    public class ImportedA2L
    {
        public ImportedA2L()
        {
            // The behaviour comes first because NewBehavior registers the environment manager; the
            // log count taken next leaves only what CreateParts and the import logged.
            Behavior = NewBehavior();
            var before = RawMessage.MessageLog.Count;
            new VariableDescriptionServicesComponent().CreateParts();
            Result = ServiceProvider.TryGetService<IVariableDescriptionServices>().ImportA2LFile(Behavior, DataFile("import.a2l"));
            // Each top-level message is followed by its direct children, one level deep, so Warned
            // also finds warnings nested under a summary message.
            Messages = RawMessage.MessageLog.Skip(before).SelectMany(m => new[] { m }.Concat(m.Children)).ToList();
        }

        public IInternalBehavior Behavior { get; }

        public SubmittedMessageAdapter Result { get; }

        public List<RawMessage> Messages { get; }

        /// <summary>
        /// Data files are found in a Data folder beside the test assembly, whatever the working
        /// directory is.
        /// </summary>
        public static string DataFile(string name) => Path.Combine(Path.GetDirectoryName(typeof(ImportedA2L).Assembly.Location), "Data", name);

        /// <summary>A fresh active project with an SWC holding an internal behaviour.</summary>
        public static IInternalBehavior NewBehavior()
        {
            ServiceProvider.RegisterService<IEnvironmentManager>(new EnvironmentManager(Path.GetTempPath()));
            return new ModelBuilder().Behavior;
        }

        /// <summary>The element of the project with this short name.</summary>
        public T Get<T>(string shortName) where T : IReferrable
            => ProjectManagerComponentAccess.ProjectManager.ActiveProject.QueryElements<T>().Single(e => e.ShortName.Value == shortName);

        /// <summary>
        /// True when any collected warning has this code and this first parameter, which in these
        /// tests names the A2L object or keyword warned about.
        /// </summary>
        public bool Warned(int code, string firstParameter)
            => Messages.Any(m => m.Severity == Severity.Warning && m.MessageCode == code && m.Parameters[0].Value == firstParameter);
    }

    /// <summary>
    /// xUnit creates one ImportedA2L for all tests of this class, so the import runs once and no
    /// test may change the model it built.
    /// </summary>
    public class A2LImportTests : IClassFixture<ImportedA2L>
    {
        private readonly ImportedA2L a2l;

        public A2LImportTests(ImportedA2L a2l)
        {
            this.a2l = a2l;
        }

        private static string[] Texts(IEnumerable<IValueVariationPoint> values) => values.Select(v => v.MixedContent.Value).ToArray();

        /// <summary>
        /// The cast throws for an axis whose grouped part is another kind, such as the shared axes
        /// read through ISwAxisGrouped below.
        /// </summary>
        private static ISwAxisIndividual Axis(IApplicationDataType type, int index) => (ISwAxisIndividual)type.SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalprmAxisSet.Value.SwCalprmAxis[index].SwAxisGrouped.Value;

        /// <summary>
        /// Renders an element as its category, its own ArraySize in brackets (empty for 0), then
        /// the shape of its only sub-element or, otherwise, the referenced implementation type's
        /// short name (nothing when null). For example ARRAY[2]TYPE_REFERENCE[3]float32 is an ARRAY
        /// of size 2 whose one sub-element is a TYPE_REFERENCE of size 3 referring to float32.
        /// </summary>
        private static string Shape(IImplementationDataTypeElement element)
            => element.Category.Value + "[" + (element.ArraySize.Value > 0 ? element.ArraySize.Value.ToString() : "") + "]" + (element.SubElements.Count == 1 ? Shape(element.SubElements[0]) : element.SwDataDefProps.Value?.SwDataDefPropsVariants[0].ImplementationDataTypeRef.Value?.ShortName.Value);

        [Fact]
        public void ImportCreatesThePackageOfTheBehaviourWithEveryElementKind()
        {
            var package = a2l.Get<IARPackage>("Ib");

            // The result message carries module number 95, and the elements land in a package
            // named after the behaviour under /Swcs/InternalA2LVariables/Swc, split into one
            // sub-package per element kind with these counts.
            Assert.Equal(95, a2l.Result.Message.MainModuleNumber);
            Assert.Equal("/Swcs/InternalA2LVariables/Swc/Ib", package.AUTOSARPathName);
            Assert.Equal(
                new[] { "AliasNameSets:7", "ApplicationDataTypes:29", "CompuMethods:9", "DataConstraints:30", "DataTypeMappingSets:1", "FlatMaps:1", "ImplementationDataTypes:17", "McFunctions:2", "McGroups:2", "PhysicalDimensions:3", "RecordLayouts:13", "SwAxisTypes:3", "Units:3" },
                package.ArPackages.Select(p => p.ShortName.Value + ":" + p.Elements.Count).OrderBy(s => s).ToArray());
            Assert.Equal(18, a2l.Behavior.ConstantMemorys.Count);
            Assert.Equal(5, a2l.Behavior.StaticMemorys.Count);
            // The three instance data def props belong to CM_C_curve_com, CM_C_map_com and
            // CM_C_cub, as the shared-axis test lists.
            Assert.Equal(3, ((ISwcInternalBehavior)a2l.Behavior).InstantiationDataDefPropss.Count);
            Assert.Same(a2l.Get<IDataTypeMappingSet>("DTMS_Ib"), a2l.Behavior.DataTypeMappingRefs.Single());
        }

        [Fact]
        public void UnitsBecomeUnitsOrPhysicalDimensionsAndWarnWhatIsMissing()
        {
            var km = a2l.Get<IUnit>("U_U_km");
            Assert.Equal("km", km.DisplayName.Value.MixedContent.Value);
            Assert.Equal(0.001, km.FactorSiToUnit.Value);
            Assert.Same(a2l.Get<IPhysicalDimension>("PD_U_m"), km.PhysicalDimensionRef.Value);
            Assert.Equal(1, a2l.Get<IPhysicalDimension>("PD_U_m").LengthExp.Value);
            Assert.Equal("meter", a2l.Get<IPhysicalDimension>("PD_U_m").SdDescription.Value);
            Assert.True(a2l.Warned(1115, "U_s") && a2l.Warned(1113, "U_bad") && a2l.Warned(1114, "U_bad"));
            Assert.Equal(new[] { "U_m", "U_s", "U_km", "U_bad", "NoUnit", "NoDimension" }, a2l.Get<IAliasNameSet>("ANS_Units").AliasNames.Select(a => a.ShortLabel.Value));
        }

        [Fact]
        public void CompuMethodsConvertEachConversionType()
        {
            // Method adds the CM_ prefix, so CM_ident is looked up as CM_CM_ident.
            ICompuMethod Method(string name) => a2l.Get<ICompuMethod>("CM_" + name);
            ICompuRationalCoeffs Coeffs(ICompu compu, int scale) => compu.CompuScales[scale].CompuRationalCoeffs.Value;

            Assert.Equal("IDENTICAL", Method("CM_ident").Category.Value);
            Assert.Null(Method("CM_ident").UnitRef.Value);
            Assert.Equal("%6.2f", Method("CM_ident").DisplayFormat.Value);

            // A linear conversion becomes one rational scale with numerator coefficients 1 and 2.5
            // over denominator 1.
            var linear = Coeffs(Method("CM_lin").CompuInternalToPhys.Value, 0);
            Assert.Equal(new[] { "1", "2.5" }, Texts(linear.CompuNumerator.Value.V));
            Assert.Equal(new[] { "1" }, Texts(linear.CompuDenominator.Value.V));
            Assert.Same(a2l.Get<IUnit>("U_U_km"), Method("CM_lin").UnitRef.Value);
            // CM_lin_nounit links to U_NoUnit, and its A2L unit text rpm survives in
            // A2LUnitString.
            Assert.Same(a2l.Get<IUnit>("U_NoUnit"), Method("CM_lin_nounit").UnitRef.Value);
            Assert.Equal("rpm", Method("CM_lin_nounit").GetCustomStringAttributeValue("A2LUnitString"));
            Assert.Equal("%5d", Method("CM_lin_nounit").DisplayFormat.Value);

            // Unlike the linear method, the rational one is stored in the physical-to-internal
            // direction.
            var rational = Coeffs(Method("CM_rat").CompuPhysToInternal.Value, 0);
            Assert.Equal(new[] { "0", "1", "0" }, Texts(rational.CompuNumerator.Value.V));
            Assert.Equal(new[] { "1", "0", "0" }, Texts(rational.CompuDenominator.Value.V));

            // The interpolated table gives one linear scale per interval: 0..10 with 0 + 0.5x and
            // 10..20 with -10.5 + 1.55x. At 0 this yields 0, at 10 both scales give 5 and at 20
            // the second gives 20.5, the output values kept in A2LCompuTabIntpOutValues.
            var interpolated = Method("CM_tabi").CompuInternalToPhys.Value;
            Assert.Equal("SCALE_LINEAR", Method("CM_tabi").Category.Value);
            Assert.Equal(new[] { "0", "0.5", "-10.5", "1.55" }, interpolated.CompuScales.SelectMany(s => Texts(s.CompuRationalCoeffs.Value.CompuNumerator.Value.V)));
            Assert.Equal(new[] { "0", "10", "10", "20" }, interpolated.CompuScales.SelectMany(s => new[] { s.LowerLimit.Value.MixedContent.Value, s.UpperLimit.Value.MixedContent.Value }));
            Assert.Equal("-1", interpolated.CompuDefaultValue.Value.Vf.Value.MixedContent.Value);
            Assert.Equal("0,5,20.5", Method("CM_tabi").GetCustomStringAttributeValue("A2LCompuTabIntpOutValues"));

            // A table without interpolation gives constant scales 100 and 200 and a text default.
            var table = Method("CM_tabn").CompuInternalToPhys.Value;
            Assert.Equal(new[] { "100", "200" }, table.CompuScales.Select(s => s.CompuConst.Value.Vf.Value.MixedContent.Value));
            Assert.Equal("invalid", table.CompuDefaultValue.Value.Vt.Value);

            // Verbal tables become TEXTTABLE scales whose symbol is the method name, an underscore
            // and the text, e.g. CM_CM_verb_OFF; range tables keep limits per text, and a table
            // without a default has none.
            var verbal = Method("CM_verb").CompuInternalToPhys.Value;
            Assert.Equal("TEXTTABLE", Method("CM_verb").Category.Value);
            Assert.Equal(new[] { "OFF:CM_CM_verb_OFF", "ON:CM_CM_verb_ON" }, verbal.CompuScales.Select(s => s.CompuConst.Value.Vt.Value + ":" + s.Symbol.Value));
            Assert.Equal("UNKNOWN", verbal.CompuDefaultValue.Value.Vt.Value);
            var ranges = Method("CM_verbr").CompuInternalToPhys.Value;
            Assert.Equal(new[] { "LOW 0 9", "HIGH 10 255" }, ranges.CompuScales.Select(s => $"{s.CompuConst.Value.Vt.Value} {s.LowerLimit.Value.MixedContent.Value} {s.UpperLimit.Value.MixedContent.Value}"));
            Assert.Null(Method("CM_verb_nodef").CompuInternalToPhys.Value.CompuDefaultValue.Value);
        }

        [Fact]
        public void RecordLayoutsDescribeAxesValuesAndFixedAxisPoints()
        {
            // The map layout lists its SwRecordLayoutV entries as property:axis, ending in a
            // RESERVED entry of base type uint8, followed by one group per axis and one for the
            // values.
            var map = a2l.Get<ISwRecordLayout>("RL_RL_map").SwRecordLayoutGroup.Value.SwRecordLayoutGroupContent.Value;
            Assert.Equal(
                new[] { "IDENTIFIER:", "COUNT:1", "COUNT:2", "OFFSET:1", "SHIFT:1", "DIST:1", "ADDRESS:1", "RESULT-ADR:0", "SOURCE-ADR:1", "RESERVED:" },
                map.SwRecordLayoutV.Select(v => v.SwRecordLayoutVProp.Value + ":" + v.SwRecordLayoutVAxis.Value));
            Assert.Equal("uint8", map.SwRecordLayoutV.Last().BaseTypeRef.Value.ShortName.Value);
            // From and to carry the direction: INDEX_INCR runs 1..-1 and INDEX_DECR -1..1; the
            // value group nests one group indexed by Y whose single entry is indexed by X Y.
            Assert.Equal(
                new[] { "X INDEX_INCR 1..-1", "Y INDEX_DECR -1..1", "VAL ROW_DIR 1..-1" },
                map.SwRecordLayoutGroup.Select(g => $"{g.ShortLabel.Value} {g.Category.Value} {g.SwRecordLayoutGroupFrom.Value}..{g.SwRecordLayoutGroupTo.Value}"));
            var mapValues = map.SwRecordLayoutGroup[2].SwRecordLayoutGroupContent.Value.SwRecordLayoutGroup.Single();
            Assert.Equal("Y", mapValues.SwRecordLayoutGroupIndex.Value);
            Assert.Equal("X Y", mapValues.SwRecordLayoutGroupContent.Value.SwRecordLayoutV.Single().SwRecordLayoutVIndex.Value);

            // A column-direction block becomes nested single groups; the loop follows the only
            // subgroup until none is left, collecting axes 1, 2 and 3, and SingleOrDefault throws
            // if a level has more.
            var block = a2l.Get<ISwRecordLayout>("RL_RL_blk_col").SwRecordLayoutGroup.Value.SwRecordLayoutGroupContent.Value.SwRecordLayoutGroup.Single();
            var axes = new List<uint?>();
            for (var group = block; group != null; group = group.SwRecordLayoutGroupContent.Value.SwRecordLayoutGroup.SingleOrDefault())
            {
                axes.Add(group.SwRecordLayoutGroupAxis.Value);
            }
            Assert.Equal(new uint?[] { 1, 2, 3 }, axes);
            Assert.Equal("COLUMN_DIR", block.Category.Value);

            // Fixed axis point counts are kept as custom attributes, and FNC_VALUES raises warning
            // 1067.
            var fixedAxes = a2l.Get<ISwRecordLayout>("RL_RL_fix_xy");
            Assert.Equal("4 3", fixedAxes.GetCustomStringAttributeValue("FIX_NO_AXIS_PTS_X") + " " + fixedAxes.GetCustomStringAttributeValue("FIX_NO_AXIS_PTS_Y"));
            Assert.True(a2l.Warned(1067, "FNC_VALUES"));
        }

        [Fact]
        public void AxisPointsBecomeComAxisParameters()
        {
            // An axis points object becomes a constant memory of a COM_AXIS type whose standard
            // axis carries conversion, 8 points, input variable, monotony, limit, step size and
            // layout; A2L-only details go into custom attributes.
            var memory = a2l.Get<IParameterDataPrototype>("CM_A_speed");
            var type = (IApplicationPrimitiveDataType)memory.TypeTref.Value;
            var axis = Axis(type, 0);

            Assert.Equal("COM_AXIS", type.Category.Value);
            Assert.Equal(CalprmAxisCategoryEnum.STD_AXIS, type.SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalprmAxisSet.Value.SwCalprmAxis[0].Category.Value);
            Assert.Equal("%5.1f", type.SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalprmAxisSet.Value.SwCalprmAxis[0].DisplayFormat.Value);
            Assert.Same(a2l.Get<ICompuMethod>("CM_CM_lin"), axis.CompuMethodRef.Value);
            Assert.Equal("8", axis.SwMaxAxisPoints.Value.MixedContent.Value);
            Assert.Same(a2l.Get<IVariableDataPrototype>("SM_M_speed"), axis.SwVariableRefs.Single().AutosarVariable.Value.LocalVariableRef.Value);
            Assert.Equal(MonotonyEnum.STRICT_INCREASE, axis.Monotony.Value);
            Assert.Equal("200", axis.DataConstrRef.Value.StrongestPhysMax.MixedContent.Value);
            Assert.Equal(0.5, type.SwDataDefProps.Value.SwDataDefPropsVariants[0].StepSize.Value);
            Assert.Same(a2l.Get<ISwRecordLayout>("RL_RL_axis"), type.RecordLayout);
            Assert.Equal("ABSOLUTE", type.GetCustomStringAttributeValue("DepositMode"));
            // Symbol name and the number after it are kept as one string.
            Assert.Equal("a_speed_sym 4", memory.GetCustomStringAttributeValue("A2L_SYMBOL_LINK"));
            Assert.Equal("A_speed", memory.GetCustomStringAttributeValue("A2L_NAME"));
            // Equivalent to asserting that the single sub-element's shape is
            // TYPE_REFERENCE[8]float32.
            Assert.Equal("ARRAY[]TYPE_REFERENCE[8]float32", "ARRAY[]" + Shape(a2l.Get<IImplementationDataType>("IDT_A_speed").SubElements.Single()));
            // The alias holds the display identifier and points, through its flat instance, back
            // to this prototype.
            var alias = a2l.Get<IAliasNameSet>("ANS_ConstMemories").AliasNames.First();
            Assert.Equal("A_speed_disp", alias.ShortLabel.Value);
            Assert.Same(memory, alias.FlatInstanceRef.Value.UpstreamReferenceIref.Value.TargetRef.Value);

            // A structured axis becomes an implementation type with a count element and an array
            // of points.
            var structured = a2l.Get<IImplementationDataType>("IDT_A_struct");
            Assert.Equal(new[] { "NO_AXIS_PTS_X TYPE_REFERENCE", "AXIS_PTS_X ARRAY" }, structured.SubElements.Select(e => e.ShortName.Value + " " + e.Category.Value));
            Assert.Equal(MonotonyEnum.MON_DECREASE, Axis(a2l.Get<IApplicationPrimitiveDataType>("ADT_A_struct"), 0).Monotony.Value);
            Assert.True(a2l.Warned(1068, "A_struct"));
        }

        [Fact]
        public void MeasurementsBecomeStaticMemoriesOfScalarOrArrayTypes()
        {
            // Measurements become static memories with their access and display format copied;
            // speed's application type maps to uint16.
            var speed = a2l.Get<IVariableDataPrototype>("SM_M_speed");
            Assert.Equal(SwCalibrationAccessEnum.ReadWrite, speed.SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalibrationAccess.Value);
            Assert.Equal("%5.1f", speed.SwDataDefProps.Value.SwDataDefPropsVariants[0].DisplayFormat.Value);
            Assert.Equal(SwCalibrationAccessEnum.ReadOnly, a2l.Get<IVariableDataPrototype>("SM_M_state").SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalibrationAccess.Value);
            Assert.Equal("255", a2l.Get<IDataConstr>("DC_M_state").StrongestInternalMax.MixedContent.Value);
            var maps = a2l.Get<IDataTypeMappingSet>("DTMS_Ib").DataTypeMaps;
            Assert.Equal("uint16", maps.Single(m => m.ApplicationDataTypeRef.Value == speed.TypeTref.Value).ImplementationDataTypeRef.Value.ShortName.Value);

            // A two-dimensional measurement becomes two nested application array types of 2 and 3
            // elements around ADT_M_arr2, with its layout direction in A2LLayout.
            var array = a2l.Get<IVariableDataPrototype>("SM_M_arr2");
            var dim1 = (IApplicationArrayDataType)array.TypeTref.Value;
            var dim2 = (IApplicationArrayDataType)dim1.Element.Value.TypeTref.Value;
            Assert.Equal("2 3 ADT_M_arr2", $"{dim1.Element.Value.MaxNumberOfElements.Value} {dim2.Element.Value.MaxNumberOfElements.Value} {dim2.Element.Value.TypeTref.Value.ShortName.Value}");
            Assert.Equal("COLUMN_DIR", dim1.GetCustomStringAttributeValue("A2LLayout"));
            Assert.Same(a2l.Get<IImplementationDataType>("IDT_M_arr2"), maps.Single(m => m.ApplicationDataTypeRef.Value == dim1).ImplementationDataTypeRef.Value);
            Assert.Equal("ARRAY[2]TYPE_REFERENCE[3]float32", Shape(a2l.Get<IImplementationDataType>("IDT_M_arr2").SubElements.Single()));
            // Dimensions run outside in: M_arr3 with 4, 3 and 2 ends in uint8, and a
            // one-dimensional array is a single TYPE_REFERENCE of size 4.
            Assert.Equal("ARRAY[4]ARRAY[3]TYPE_REFERENCE[2]uint8", Shape(a2l.Get<IImplementationDataType>("IDT_M_arr3").SubElements.Single()));
            Assert.Equal("TYPE_REFERENCE[4]sint32", Shape(a2l.Get<IImplementationDataType>("IDT_M_arr1").SubElements.Single()));
            Assert.Equal("M_speed_disp", a2l.Get<IAliasNameSet>("ANS_StaticMemories").AliasNames.Single().ShortLabel.Value);
        }

        [Fact]
        public void CharacteristicsGetTheirCategoryBlockSizesAndTypes()
        {
            // Type and Element look up a characteristic's application type and its implementation
            // sub-elements.
            IApplicationDataType Type(string name) => (IApplicationDataType)a2l.Get<IParameterDataPrototype>("CM_" + name).TypeTref.Value;
            IImplementationDataTypeElement Element(string name, int index = 0) => a2l.Get<IImplementationDataType>("IDT_" + name).SubElements[index];

            Assert.Equal("VALUE float32", Type("C_val").Category.Value + " " + a2l.Get<IDataTypeMappingSet>("DTMS_Ib").DataTypeMaps.Single(m => m.ApplicationDataTypeRef.Value == Type("C_val")).ImplementationDataTypeRef.Value.ShortName.Value);
            // MaxDiff lands in the physical constraints of the first rule.
            Assert.Equal("0.5", a2l.Get<IDataConstr>("DC_C_val").DataConstrRules[0].PhysConstrs.Value.MaxDiff.Value?.ToString());
            Assert.Equal("1", a2l.Get<IDataConstr>("DC_C_txt").StrongestInternalMax.MixedContent.Value);
            // A two-dimensional block keeps its sizes 2 and 3 as SwValueBlockSizeMults, matching
            // the ARRAY[2]TYPE_REFERENCE[3] shape.
            Assert.Equal(new[] { "2", "3" }, Texts(Type("C_blk2").SwDataDefProps.Value.SwDataDefPropsVariants[0].SwValueBlockSizeMults));
            Assert.Equal("ARRAY[2]TYPE_REFERENCE[3]float32", Shape(Element("C_blk2")));
            Assert.Equal("ARRAY[4]ARRAY[3]TYPE_REFERENCE[2]uint16", Shape(Element("C_blk3")));
            Assert.Equal("TYPE_REFERENCE[4]float32", Shape(Element("C_blk1")));
            Assert.Equal("TYPE_REFERENCE[3]sint32", Shape(Element("C_blk_id")));
            Assert.True(a2l.Warned(1059, "C_blk1"));
            // An ASCII characteristic becomes a STRING of at most 16 characters; it and C_cub are
            // reported with warning 1057.
            Assert.Equal("STRING 16", Type("C_ascii").Category.Value + " " + Type("C_ascii").SwDataDefProps.Value.SwDataDefPropsVariants[0].SwTextProps.Value.SwMaxTextSize.Value.MixedContent.Value);
            Assert.True(a2l.Warned(1057, "C_ascii") && a2l.Warned(1057, "C_cub"));
            // A standard curve splits into a count, 8 axis points and 8 function values, each with
            // its own base type.
            Assert.Equal(new[] { "NO_AXIS_PTS_X TYPE_REFERENCE[]uint8", "AXIS_PTS_X ARRAY[]TYPE_REFERENCE[8]uint16", "FNC_VALUES ARRAY[]TYPE_REFERENCE[8]sint16" },
                a2l.Get<IImplementationDataType>("IDT_C_curve_std").SubElements.Select(e => e.ShortName.Value + " " + Shape(e)));
            // Index 12 of IDT_C_map has no array size itself and a 4 by 3 body of sint32.
            Assert.Equal("ARRAY[]ARRAY[4]TYPE_REFERENCE[3]sint32", Shape(Element("C_map", 12)));
        }

        [Fact]
        public void CurveAndMapAxesAreStandardFixedOrShared()
        {
            var standard = Axis((IApplicationDataType)a2l.Get<IParameterDataPrototype>("CM_C_curve_std").TypeTref.Value, 0);
            Assert.Equal("200", standard.DataConstrRef.Value.StrongestPhysMax.MixedContent.Value);
            // The axis constraint is named DC_, the characteristic name, _SwCalprmAxis and the
            // axis number 1.
            Assert.Equal("DC_C_curve_std_SwCalprmAxis1", standard.DataConstrRef.Value.ShortName.Value);

            // Renders a generic axis as its axis type followed by each parameter as name=values.
            string FixedAxis(string name)
            {
                var generic = Axis(a2l.Get<IApplicationDataType>("ADT_" + name), 0).SwAxisGeneric.Value;
                return generic.SwAxisTypeRef.Value.ShortName.Value + ":" + string.Join(",", generic.SwGenericAxisParams.Select(p => p.SwGenericAxisParamTypeRef.Value.ShortName.Value + "=" + string.Join(" ", Texts(p.Vf))));
            }
            // Three kinds of fixed axis map to three axis types: offset and shift, offset and
            // distance, or an explicit point list.
            Assert.Equal("SAT_FixAxisPar:Offset=0,Shift=3", FixedAxis("C_fix1"));
            Assert.Equal("SAT_FixAxisParDist:Offset=0,Distance=10", FixedAxis("C_fix2"));
            Assert.Equal("SAT_FixAxisParList:List=0 10 20 30 40", FixedAxis("C_fix3"));

            // A shared axis refers to ADT_A_speed; the instance props list each parameter with a
            // shared axis and its axis index, and the first names CM_A_speed as axis parameter.
            var shared = a2l.Get<IApplicationDataType>("ADT_C_curve_com").SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalprmAxisSet.Value.SwCalprmAxis.Single();
            Assert.Equal(CalprmAxisCategoryEnum.COM_AXIS, shared.Category.Value);
            Assert.Same(a2l.Get<IApplicationDataType>("ADT_A_speed"), ((ISwAxisGrouped)shared.SwAxisGrouped.Value).SharedAxisTypeRef.Value);
            var instances = ((ISwcInternalBehavior)a2l.Behavior).InstantiationDataDefPropss;
            Assert.Equal(new[] { "CM_C_curve_com:1", "CM_C_map_com:2", "CM_C_cub:3" }, instances.Select(i => i.ParameterInstance.Value.LocalParameterRef.Value.ShortName.Value + ":" + i.SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalprmAxisSet.Value.SwCalprmAxis.Single().SwAxisIndex.Value));
            Assert.Same(a2l.Get<IParameterDataPrototype>("CM_A_speed"), ((ISwAxisGrouped)instances[0].SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalprmAxisSet.Value.SwCalprmAxis[0].SwAxisGrouped.Value).ArParameter.Value.LocalParameterRef.Value);

            // A map numbers its axes 1 and 2; a characteristic whose axis is a RES_AXIS gets no
            // axis set and warning 1069.
            Assert.Equal(new uint?[] { 1, 2 }, a2l.Get<IApplicationDataType>("ADT_C_map").SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalprmAxisSet.Value.SwCalprmAxis.Select(a => a.SwAxisIndex.Value));
            Assert.Null(a2l.Get<IApplicationDataType>("ADT_C_res").SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalprmAxisSet.Value);
            Assert.True(a2l.Warned(1069, "RES_AXIS"));
            // a skipped first axis still counts: the axes after it are numbered from 2
            Assert.Equal(new uint?[] { 2, 3 }, a2l.Get<IApplicationDataType>("ADT_C_cub").SwDataDefProps.Value.SwDataDefPropsVariants[0].SwCalprmAxisSet.Value.SwCalprmAxis.Select(a => a.SwAxisIndex.Value));
        }

        [Fact]
        public void FunctionsAndGroupsReferToTheFlatInstances()
        {
            // Functions and groups become elements prefixed FN_ and GR_, whose data sets list flat
            // map entries named like the prototypes.
            string[] Refs(IEnumerable<IFlatInstanceDescriptor> refs) => refs.Select(r => r.ShortName.Value).ToArray();
            var main = a2l.Get<IMcFunction>("FN_F_main");
            Assert.Equal("main", main.SdDescription.Value);
            Assert.Equal(new[] { "CM_C_val", "CM_C_curve_std" }, Refs(main.DefCalprmSet.Value.McFunctionDataRefSetVariants.Single().FlatMapEntryRefs));
            Assert.Equal(new[] { "CM_C_map", "CM_A_speed" }, Refs(main.RefCalprmSet.Value.McFunctionDataRefSetVariants.Single().FlatMapEntryRefs));
            // The in, out and local measurement sets are read in that order and concatenated.
            Assert.Equal(new[] { "SM_M_speed", "SM_M_arr1", "SM_M_state" }, new[] { main.InMeasurementSet, main.OutMeasurementSet, main.LocMeasurementSet }.SelectMany(s => Refs(s.Value.McFunctionDataRefSetVariants.Single().FlatMapEntryRefs)));
            Assert.Same(a2l.Get<IMcFunction>("FN_F_sub"), main.SubFunctionRefs.Single());
            // A function with no defined characteristics has no DefCalprmSet at all.
            Assert.Null(a2l.Get<IMcFunction>("FN_F_sub").DefCalprmSet.Value);

            var root = a2l.Get<IMcGroup>("GR_G_root");
            Assert.Equal(new[] { "CM_C_val", "SM_M_speed" }, Refs(root.RefCalprmSet.Value.McGroupDataRefSetVariants.Single().FlatMapEntryRefs.Concat(root.RefMeasurementSet.Value.McGroupDataRefSetVariants.Single().FlatMapEntryRefs)));
            Assert.Same(main, root.McFunctionRefs.Single());
            Assert.Same(a2l.Get<IMcGroup>("GR_G_sub"), root.SubGroupRefs.Single());
            Assert.Same(a2l.Behavior, a2l.Get<IFlatInstanceDescriptor>("CM_C_val").UpstreamReferenceIref.Value.ContextElementRef.Single());
        }
    }

    /// <summary>
    /// Each test makes its own behaviour so it can import more than once or under changed settings.
    /// </summary>
    public class A2LImportRunTests
    {
        [Fact]
        public void ASecondImportReplacesTheElementsOfTheFirst()
        {
            var behavior = ImportedA2L.NewBehavior();
            new A2LImporter().ImportA2L(behavior, ImportedA2L.DataFile("import.a2l"));
            // Three Single calls go one level down each below the behaviour's owning package to
            // the imported package, throwing if a level has more than one child.
            var oldPackage = behavior.OwningPackage.ArPackages.Single().ArPackages.Single().ArPackages.Single();

            // The second file replaces package, memories, instance props and mapping reference
            // rather than adding to them.
            new A2LImporter().ImportA2L(behavior, ImportedA2L.DataFile("replacement.a2l"));

            var package = behavior.OwningPackage.ArPackages.Single().ArPackages.Single().ArPackages.Single();
            Assert.NotSame(oldPackage, package);
            Assert.Equal("SM_M_other", behavior.StaticMemorys.Single().ShortName.Value);
            Assert.Empty(behavior.ConstantMemorys);
            Assert.Empty(((ISwcInternalBehavior)behavior).InstantiationDataDefPropss);
            // Only the kinds the replacement file needs get a sub-package.
            Assert.Equal(new[] { "ApplicationDataTypes", "DataConstraints", "DataTypeMappingSets", "FlatMaps" }, package.ArPackages.Select(p => p.ShortName.Value).OrderBy(n => n));
            Assert.Same(package.ArPackages.Single(p => p.ShortName.Value == "DataTypeMappingSets").Elements.Single(), behavior.DataTypeMappingRefs.Single());
        }

        [Theory]
        [InlineData("missing.a2l", 1015)]
        [InlineData("syntax_error.a2l", 1048)]
        [InlineData("no_project.a2l", 1123)]
        public void AFileThatCannotBeImportedEndsWithItsErrorAndChangesNothing(string file, int errorCode)
        {
            var behavior = ImportedA2L.NewBehavior();
            // The earlier replacement.a2l import gives the descendant count and static memory that
            // must survive the failing import.
            new A2LImporter().ImportA2L(behavior, ImportedA2L.DataFile("replacement.a2l"));
            var packages = ModelFactory.Descendants(ProjectManagerComponentAccess.ProjectManager.ActiveProject.RootAUTOSAR.Value).Count();
            var before = RawMessage.MessageLog.Count;

            new A2LImporter().ImportA2L(behavior, ImportedA2L.DataFile(file));

            // Single throws unless this import logged exactly one error.
            var error = RawMessage.MessageLog.Skip(before).Single(m => m.Severity == Severity.Error);
            Assert.Equal(errorCode, error.MessageCode);
            // Only the syntax error carries parser detail as a child from module 610.
            Assert.Equal(file == "syntax_error.a2l", error.Children.Any(c => c.MainModuleNumber == 610));
            Assert.Equal(packages, ModelFactory.Descendants(ProjectManagerComponentAccess.ProjectManager.ActiveProject.RootAUTOSAR.Value).Count());
            Assert.Equal("SM_M_other", behavior.StaticMemorys.Single().ShortName.Value);
        }

        [Fact]
        public void NumbersAreWrittenWithADecimalPointUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma, yet imported numbers keep a decimal
            // point; the commas in 0,5,20.5 separate list items.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Built here rather than taken as a fixture, so the import runs under the changed
                // culture.
                var a2l = new ImportedA2L();
                var linear = a2l.Get<ICompuMethod>("CM_CM_lin").CompuInternalToPhys.Value.CompuScales[0].CompuRationalCoeffs.Value;
                Assert.Equal("2.5", linear.CompuNumerator.Value.V[1].MixedContent.Value);
                var interpolated = a2l.Get<ICompuMethod>("CM_CM_tabi");
                Assert.Equal("1.55", interpolated.CompuInternalToPhys.Value.CompuScales[1].CompuRationalCoeffs.Value.CompuNumerator.Value.V[1].MixedContent.Value);
                Assert.Equal("0,5,20.5", interpolated.GetCustomStringAttributeValue("A2LCompuTabIntpOutValues"));
                Assert.Equal("100.5", a2l.Get<IDataConstr>("DC_C_val").StrongestPhysMax.MixedContent.Value);
            }
            finally
            {
                // The culture is put back so later tests on this thread keep the original.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ParserMessagesKeepTheirSeverity()
        {
            var severities = new[] { MessageSeverity.None, MessageSeverity.Error, MessageSeverity.FatalError, MessageSeverity.Info, MessageSeverity.Warning, MessageSeverity.Step, MessageSeverity.Verbose, MessageSeverity.Debug };

            // The messages differ only in severity; each maps one-to-one, e.g. None to No_Severity
            // and FatalError to Error_Fatal, and keeps its single parameter p.
            var messages = MessageConverter.ConvertBaseMessagesToRawMessages(severities.Select(s => new BaseMessage(610, 1, 9, s, "p")).ToList());

            Assert.Equal(new[] { Severity.No_Severity, Severity.Error, Severity.Error_Fatal, Severity.Info, Severity.Warning, Severity.Step, Severity.Verbose, Severity.Debug }, messages.Select(m => m.Severity).ToArray());
            Assert.Equal("p", messages[0].Parameters.Single().Value);
        }
    }
}
