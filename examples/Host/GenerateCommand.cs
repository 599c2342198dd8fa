// The example's `generate` command: McSupportData generation for the demo implementation through the
// IMcSupportDataGenerationService that McSupportDataGenerationComponent registered.
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Generation.Services;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;

namespace Host
{
    internal static partial class Program
    {
        /// <summary>
        /// Runs McSupportData generation for the first ISwcImplementation of the active project,
        /// then prints every flat map entry in the project and the implementation's McSupport
        /// instances as a tree. First() throws InvalidOperationException when the project holds no
        /// implementation; the arguments are not read.
        /// </summary>
        private static void Generate(string[] arguments)
        {
            var project = ProjectManagerComponentAccess.ProjectManager.ActiveProject;
            var implementation = project.QueryElements<ISwcImplementation>().First();
            ServiceProvider.TryGetService<IMcSupportDataGenerationService>().GenerateMcSupportData(implementation);

            // SelectMany joins the instances of all flat maps in the project into one sequence;
            // the null-conditional chain leaves the target path empty when the upstream reference
            // or its target is unset.
            foreach (var descriptor in project.QueryElements<IFlatMap>().SelectMany(map => map.Instances))
            {
                Console.WriteLine($"flat map entry {descriptor.AUTOSARPathName} -> {descriptor.UpstreamReferenceIref.Value?.TargetRef.Value?.AUTOSARPathName}");
            }
            var mcSupport = implementation.McSupport.Value;
            // Variable instances are printed before parameter instances, and each one's kind label
            // comes from whether McVariableInstances contains it.
            foreach (var instance in mcSupport.McVariableInstances.Concat(mcSupport.McParameterInstances))
            {
                Print(instance, mcSupport.McVariableInstances.Contains(instance) ? "McVariableInstance" : "McParameterInstance", 0);
            }
        }

        /// <summary>
        /// Recurses through SubElements, one level deeper per call, indenting two spaces per level,
        /// so an element at depth 2 starts with four spaces.
        /// </summary>
        private static void Print(IMcDataInstance instance, string kind, int depth)
        {
            var line = $"{new string(' ', 2 * depth)}{kind} {instance.ShortName.Value}: symbol={instance.Symbol.Value} category={instance.Category.Value}";
            // The array size is shown only when it is not zero, and the pattern only when it is
            // not null.
            line += instance.ArraySize.Value != 0 ? $" arraySize={instance.ArraySize.Value}" : string.Empty;
            line += instance.SymbolNamePattern.Value != null ? $" pattern=\"{instance.SymbolNamePattern.Value}\"" : string.Empty;
            // The flat map entry and the Generator custom attribute are printed only for top-level
            // instances (depth 0), not for sub-elements.
            line += depth == 0 ? $" flatMapEntry={instance.FlatMapEntryRef.Value?.ShortName.Value} Generator={instance.GetCustomStringAttributeValue("Generator")}" : string.Empty;
            Console.WriteLine(line);
            foreach (var subElement in instance.SubElements)
            {
                Print(subElement, "SubElement", depth + 1);
            }
        }
    }
}
