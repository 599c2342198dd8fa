// Stand-in for the host SystemDesk's A2L generator script (Tools/A2LGenerator/torneTec_A2L.py with its
// StringTemplate A2lGenerator.a2l.st). It writes the A2L file from the input it is handed: the template's
// $ProjectName$, $ModuleName$, $EcuConfiguration$, $Characteristics$ and $Measurements$ are replaced by the
// input's names and by the McSupport instances of the selected implementations (parameter instances as
// CHARACTERISTIC, variable instances as MEASUREMENT, structure and array elements as their own entries).
using System.Text;
using System.Text.RegularExpressions;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using DomainImplementation = torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation.IImplementation;

namespace torneTec.SystemDesk.Tools.A2LGenerator
{
    public class A2LGeneratorScript
    {
        /// <summary>The script's entry: def Execute(input).</summary>
        public IA2LExportResult Execute(IA2LExportInput input)
        {
            var result = new A2LExportResult();
            if (!File.Exists(input.A2LTemplateFile))
            {
                result.Add(MessageSeverity.Error, $"A2L template file not found: {input.A2LTemplateFile}");
                return result;
            }

            var characteristics = new StringBuilder();
            var measurements = new StringBuilder();
            foreach (var implementation in input.SelectedImplementations)
            {
                var mcSupport = ((DomainImplementation)implementation.ModelElement).McSupport.Value;
                if (mcSupport == null)
                {
                    result.Add(MessageSeverity.Warning, "Implementation has no McSupport data.", implementation);
                    continue;
                }
                foreach (var instance in mcSupport.McParameterInstances)
                {
                    Write(characteristics, "CHARACTERISTIC", instance, instance.Symbol.Value, input.ExportSymbolLink);
                }
                foreach (var instance in mcSupport.McVariableInstances)
                {
                    Write(measurements, "MEASUREMENT", instance, instance.Symbol.Value, input.ExportSymbolLink);
                }
            }

            var values = new Dictionary<string, string>
            {
                ["ProjectName"] = input.ProjectName,
                ["ModuleName"] = input.ModuleName,
                ["EcuConfiguration"] = input.EcuConfiguration?.Name,
                ["Characteristics"] = characteristics.ToString().TrimEnd('\n'),
                ["Measurements"] = measurements.ToString().TrimEnd('\n'),
            };
            var text = Regex.Replace(File.ReadAllText(input.A2LTemplateFile), @"\$(\w+)\$", match =>
            {
                if (values.TryGetValue(match.Groups[1].Value, out var value))
                {
                    return value;
                }
                result.Add(MessageSeverity.Warning, $"Unknown template attribute {match.Value} in {input.A2LTemplateFile}");
                return string.Empty;
            });
            File.WriteAllText(input.A2LFileName, text);
            result.Add(MessageSeverity.Info, $"{Regex.Matches(text, @"/begin (CHARACTERISTIC|MEASUREMENT) ").Count} objects written to {input.A2LFileName}");
            return result;
        }

        private static void Write(StringBuilder output, string keyword, IMcDataInstance instance, string name, bool exportSymbolLink)
        {
            if (instance.SubElements.Count > 0)
            {
                foreach (var subElement in instance.SubElements)
                {
                    var symbol = subElement.Symbol.Value ?? string.Empty;
                    Write(output, keyword, subElement, name + (symbol.StartsWith("[") ? symbol : "." + symbol), exportSymbolLink);
                }
                return;
            }
            output.Append($"    /begin {keyword} {name} \"{instance.ShortName.Value}\"\n");
            output.Append($"      /* category {instance.Category.Value} */\n");
            if (instance.ArraySize.Value > 1)
            {
                output.Append($"      MATRIX_DIM {instance.ArraySize.Value}\n");
            }
            if (exportSymbolLink)
            {
                output.Append($"      SYMBOL_LINK \"{instance.SymbolNamePattern.Value ?? instance.Symbol.Value}\" 0\n");
            }
            output.Append($"    /end {keyword}\n");
        }

        private sealed class A2LExportResult : IA2LExportResult
        {
            public IList<IBswModuleScriptMessage> Messages { get; } = new List<IBswModuleScriptMessage>();

            public void Add(MessageSeverity severity, string message, IImplementation link = null)
                => Messages.Add(new UserDefinedBswModuleScriptMessage(severity, message, link));
        }
    }
}
