// The example's `import <file.a2l>` command: imports the file into the demo project's internal behaviour (through
// the IVariableDescriptionServices the VariableDescriptionServices component registered) and
// prints what the import created, package by package, with the elements' key properties (the messages are
// printed as the import submits them).
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Core;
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
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace Host
{
    internal static partial class Program
    {
        /// <summary>
        /// Imports the file into the first IInternalBehavior of the active project; First() throws
        /// InvalidOperationException when there is none. It then prints the behaviour's memories
        /// and the non-empty packages under InternalA2LVariables.
        /// </summary>
        private static void Import(string fileName)
        {
            var internalBehavior = ProjectManagerComponentAccess.ProjectManager.ActiveProject.QueryElements<IInternalBehavior>().First();
            ServiceProvider.TryGetService<IVariableDescriptionServices>().ImportA2LFile(internalBehavior, fileName);

            // The direct cast throws InvalidCastException if the internal behaviour is not an
            // ISwcInternalBehavior.
            Console.WriteLine($"internal behaviour {internalBehavior.AUTOSARPathName}: {internalBehavior.ConstantMemorys.Count} const memories, {internalBehavior.StaticMemorys.Count} static memories, "
                + $"{((ISwcInternalBehavior)internalBehavior).InstantiationDataDefPropss.Count} instantiation data def props");
            // Concat with an explicit element type joins the two collections as
            // IAutosarDataPrototype; constant memories are listed first.
            foreach (var memory in internalBehavior.ConstantMemorys.Concat<IAutosarDataPrototype>(internalBehavior.StaticMemorys))
            {
                // The symbol link is read from the custom attribute A2L_SYMBOL_LINK; the type name
                // stays empty when TypeTref is unresolved.
                Console.WriteLine($"  {memory.ShortName.Value}: {memory.TypeTref.Value?.ShortName.Value}, symbol link '{memory.GetCustomStringAttributeValue("A2L_SYMBOL_LINK")}'");
            }
            // Only a direct sub-package of the behaviour's owning package with this short name is
            // searched; when it is absent, nothing more is printed.
            var package = internalBehavior.OwningPackage.ArPackages.FirstOrDefault(p => p.ShortName.Value == "InternalA2LVariables");
            // Packages without elements are skipped, so only packages that hold elements get a
            // heading.
            foreach (var subPackage in package == null ? Enumerable.Empty<IARPackage>() : ModelFactory.Descendants(package).OfType<IARPackage>().Where(p => p.Elements.Count > 0))
            {
                // Elements are grouped by Kind and counted, so a package with three compu methods
                // and one unit gives a line such as "3 CompuMethod, 1 Unit".
                Console.WriteLine($"package {subPackage.AUTOSARPathName}: {string.Join(", ", subPackage.Elements.GroupBy(e => Kind(e)).Select(g => $"{g.Count()} {g.Key}"))}");
                foreach (var element in subPackage.Elements)
                {
                    Console.WriteLine($"  {element.ShortName.Value}{Describe(element)}");
                }
            }
        }

        /// <summary>
        /// Drops the first character of the name of the element's state type, so a type named
        /// ICompuMethod gives CompuMethod; an empty type name makes Substring throw.
        /// </summary>
        private static string Kind(object element) => ModelFactory.StateOf(element).Type.Name.Substring(1);

        /// <summary>
        /// Returns a suffix beginning with ": " for the listed element kinds and an empty string
        /// for the rest. The first matching case wins, so an element that implements several of
        /// these interfaces is described by the earliest one.
        /// </summary>
        private static string Describe(IARElement element)
        {
            switch (element)
            {
                case ICompuMethod compuMethod:
                    // The internal-to-physical conversion is preferred and the
                    // physical-to-internal one is the fallback; the scale count is 0 when neither
                    // is set.
                    var compu = compuMethod.CompuInternalToPhys.Value ?? compuMethod.CompuPhysToInternal.Value;
                    return $": {compuMethod.Category.Value}, unit {compuMethod.UnitRef.Value?.ShortName.Value}, format {compuMethod.DisplayFormat.Value}, {compu?.CompuScales.Count ?? 0} scales";
                case IUnit unit:
                    return $": '{unit.DisplayName.Value?.MixedContent.Value}', dimension {unit.PhysicalDimensionRef.Value?.ShortName.Value}, factor {unit.FactorSiToUnit.Value}, offset {unit.OffsetSiToUnit.Value}";
                case IPhysicalDimension dimension:
                    return $": length {dimension.LengthExp.Value}, time {dimension.TimeExp.Value}";
                case IApplicationDataType dataType:
                    // Only the compu method of the first SwDataDefProps variant is shown.
                    return $": {dataType.Category.Value}, record layout {dataType.RecordLayout?.ShortName.Value}, compu method {dataType.SwDataDefProps.Value?.SwDataDefPropsVariants.FirstOrDefault()?.CompuMethodRef.Value?.ShortName.Value}";
                case IImplementationDataType dataType:
                    return $": {dataType.Category.Value}, {dataType.SubElements.Count} sub-elements";
                case ISwRecordLayout recordLayout:
                    // Either count is blank when the record layout group or its content is unset.
                    return $": {recordLayout.SwRecordLayoutGroup.Value?.SwRecordLayoutGroupContent.Value?.SwRecordLayoutV.Count} values, {recordLayout.SwRecordLayoutGroup.Value?.SwRecordLayoutGroupContent.Value?.SwRecordLayoutGroup.Count} groups";
                case IDataConstr dataConstr:
                    // The physical pair is used whenever StrongestPhysMin is set, even if
                    // StrongestPhysMax is null, which prints as "[min, ]"; otherwise the internal
                    // pair is used.
                    var limits = dataConstr.StrongestPhysMin != null ? (dataConstr.StrongestPhysMin, dataConstr.StrongestPhysMax) : (dataConstr.StrongestInternalMin, dataConstr.StrongestInternalMax);
                    return $": [{limits.Item1?.MixedContent.Value}, {limits.Item2?.MixedContent.Value}]";
                case ISwAxisType axisType:
                    return $": {axisType.Category.Value}";
                case IAliasNameSet aliasNameSet:
                    return $": {string.Join(" ", aliasNameSet.AliasNames.Select(a => a.ShortLabel.Value))}";
                case IFlatMap flatMap:
                    return $": {flatMap.Instances.Count} instances";
                case IDataTypeMappingSet mappingSet:
                    return $": {mappingSet.DataTypeMaps.Count} maps";
                case IMcFunction function:
                    return $": {function.SubFunctionRefs.Count} sub-functions";
                case IMcGroup group:
                    return $": {group.McFunctionRefs.Count} functions, {group.SubGroupRefs.Count} sub-groups";
                // Leaves the element's line as just its short name.
                default:
                    return string.Empty;
            }
        }
    }
}
