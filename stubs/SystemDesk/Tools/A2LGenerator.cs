// Stand-in for the host SystemDesk's A2L generator script (Tools/A2LGenerator/torneTec_A2L.py with its
// StringTemplate A2lGenerator.a2l.st). It writes the A2L file from the input it is handed: the template's $! !$
// comments are left out, its $ProjectName$, $ModuleName$, $EcuConfiguration$, $RecordLayouts$, $Characteristics$
// and $Measurements$ are replaced by the input's names and by the McSupport instances of the selected
// implementations (parameter instances as CHARACTERISTIC, variable instances as MEASUREMENT, named after their
// data prototype; a value or a (multi-dimensional) array of values is one object with its ASAP2 data type from the
// base type, a structure is written member by member, an array of structures element by element).
using System.Text;
using System.Text.RegularExpressions;
using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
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

            var recordLayouts = new SortedSet<string>();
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
                    Write(characteristics, result, "CHARACTERISTIC", instance, NameOf(instance), input.ExportSymbolLink, recordLayouts);
                }
                foreach (var instance in mcSupport.McVariableInstances)
                {
                    Write(measurements, result, "MEASUREMENT", instance, NameOf(instance), input.ExportSymbolLink, recordLayouts);
                }
            }

            var values = new Dictionary<string, string>
            {
                ["ProjectName"] = input.ProjectName,
                ["ModuleName"] = input.ModuleName,
                ["EcuConfiguration"] = input.EcuConfiguration?.Name,
                ["RecordLayouts"] = string.Concat(recordLayouts.Select(t => $"    /begin RECORD_LAYOUT RL_{t}\n      FNC_VALUES 1 {t} ROW_DIR DIRECT\n    /end RECORD_LAYOUT\n")).TrimEnd('\n'),
                ["Characteristics"] = characteristics.ToString().TrimEnd('\n'),
                ["Measurements"] = measurements.ToString().TrimEnd('\n'),
            };
            var template = Regex.Replace(File.ReadAllText(input.A2LTemplateFile), @"\$!.*?!\$\r?\n?", string.Empty, RegexOptions.Singleline);
            var text = Regex.Replace(template, @"\$(\w+)\$", match =>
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

        /// <summary>The A2L name of an instance: the name of the data prototype its flat map entry stands for.</summary>
        private static string NameOf(IMcDataInstance instance)
            => instance.FlatMapEntryRef.Value?.UpstreamReferenceIref.Value?.TargetRef.Value?.ShortName.Value ?? instance.Symbol.Value;

        /// <summary>Writes an instance: a value or an array of values as one object, a structure member by member, an array of
        /// structures element by element.</summary>
        private static void Write(StringBuilder output, A2LExportResult result, string keyword, IMcDataInstance instance, string name, bool exportSymbolLink, ISet<string> recordLayouts, Func<string, string> link = null)
        {
            link ??= pattern => pattern;
            var dimensions = new List<uint>();
            var element = instance;
            while (element.ArraySize.Value > 0 && element.SubElements.Count == 1)
            {
                dimensions.Add(element.ArraySize.Value);
                element = element.SubElements[0];
            }
            if (element.SubElements.Count > 0)
            {
                // an array of structures element by element: its instances describe element [0], the others take their
                // address formulas with the array's mark (the last "(width)[0]") set to their index
                var width = dimensions.Aggregate(1u, (size, dimension) => size * dimension);
                for (var index = 0u; index < width; index++)
                {
                    var indexText = string.Empty;
                    var rest = index;
                    for (var dimension = dimensions.Count - 1; dimension >= 0; dimension--)
                    {
                        indexText = $"[{rest % dimensions[dimension]}]" + indexText;
                        rest /= dimensions[dimension];
                    }
                    Func<string, string> elementLink = pattern => ReplaceLast(link(pattern), $"({width})[0]", $"({width})[{index}]");
                    foreach (var subElement in element.SubElements)
                    {
                        Write(output, result, keyword, subElement, name + indexText + "." + subElement.Symbol.Value, exportSymbolLink, recordLayouts, elementLink);
                    }
                }
                return;
            }
            var baseType = (element.ResultingProperties.Value?.SwDataDefPropsVariants.FirstOrDefault() ?? instance.ResultingProperties.Value?.SwDataDefPropsVariants.FirstOrDefault())?.BaseTypeRef.Value;
            var dataType = DataTypeOf(baseType);
            if (dataType == null)
            {
                result.Add(MessageSeverity.Warning, $"{name}: {instance.Category.Value} without a base type the stand-in writes (values and arrays of values), not exported");
                return;
            }
            var (lower, upper) = Limits(dataType);
            if (keyword == "CHARACTERISTIC")
            {
                recordLayouts.Add(dataType);
            }
            output.Append($"    /begin {keyword} {name} \"{instance.ShortName.Value}\"\n");
            output.Append(keyword == "MEASUREMENT"
                ? $"      {dataType} NO_COMPU_METHOD 0 0 {lower} {upper}\n      ECU_ADDRESS 0x0\n"
                : $"      {(element == instance ? "VALUE" : "VAL_BLK")} 0x0 RL_{dataType} 0 NO_COMPU_METHOD {lower} {upper}\n");
            if (element != instance)
            {
                output.Append($"      MATRIX_DIM {string.Join(" ", dimensions)}\n");
            }
            if (exportSymbolLink)
            {
                output.Append($"      SYMBOL_LINK \"{link(instance.SymbolNamePattern.Value ?? instance.Symbol.Value)}\" 0\n");
            }
            output.Append($"    /end {keyword}\n");
        }

        private static string ReplaceLast(string text, string oldValue, string newValue)
        {
            var at = text.LastIndexOf(oldValue, StringComparison.Ordinal);
            return at < 0 ? text : text.Substring(0, at) + newValue + text.Substring(at + oldValue.Length);
        }

        /// <summary>The ASAP2 data type of a base type (size in bits and encoding).</summary>
        private static string DataTypeOf(ISwBaseType baseType)
        {
            var encoding = baseType?.BaseTypeEncoding.Value;
            switch (baseType?.BaseTypeSize.Value)
            {
                case 8: return encoding == "2C" ? "SBYTE" : "UBYTE";
                case 16: return encoding == "2C" ? "SWORD" : "UWORD";
                case 32: return encoding == "IEEE754" ? "FLOAT32_IEEE" : encoding == "2C" ? "SLONG" : "ULONG";
                case 64: return encoding == "IEEE754" ? "FLOAT64_IEEE" : encoding == "2C" ? "A_INT64" : "A_UINT64";
                default: return null;
            }
        }

        private static (string Lower, string Upper) Limits(string dataType)
        {
            switch (dataType)
            {
                case "SBYTE": return ("-128", "127");
                case "UBYTE": return ("0", "255");
                case "SWORD": return ("-32768", "32767");
                case "UWORD": return ("0", "65535");
                case "SLONG": return ("-2147483648", "2147483647");
                case "ULONG": return ("0", "4294967295");
                case "A_INT64": return ("-9223372036854775808", "9223372036854775807");
                case "A_UINT64": return ("0", "18446744073709551615");
                default: return ("-3.4E+38", "3.4E+38");
            }
        }

        private sealed class A2LExportResult : IA2LExportResult
        {
            public IList<IBswModuleScriptMessage> Messages { get; } = new List<IBswModuleScriptMessage>();

            public void Add(MessageSeverity severity, string message, IImplementation link = null)
                => Messages.Add(new UserDefinedBswModuleScriptMessage(severity, message, link));
        }
    }
}
