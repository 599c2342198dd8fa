// The example's `export <file.a2l>`, `export-vecu <file.a2l>`, `describe <implementation data type>` and
// `mark <implementation data type> <path>` commands, through the services the VariableDescriptionServices
// component registered (IVariableDescriptionServices, IAccessVariableDescriptionServices).
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;

namespace Host
{
    internal static partial class Program
    {
        private static IVariableDescriptionServices Services => ServiceProvider.TryGetService<IVariableDescriptionServices>();

        private static IAccessVariableDescriptionServices TypeServices => ServiceProvider.TryGetService<IAccessVariableDescriptionServices>();

        /// <summary>Exports the demo ECU configuration.</summary>
        private static void Export(string fileName)
            => Export(Services.CreateA2LExportOptions(ProjectManagerComponentAccess.ProjectManager.ActiveProject.EcuConfigurations.First()), fileName);

        /// <summary>Exports the demo VEcu implementation: its classic VEcus' A2L files merged by the merge tool.</summary>
        private static void ExportVEcu(string fileName)
            => Export(Services.CreateA2LExportOptions(ProjectManagerComponentAccess.ProjectManager.ActiveProject.VEcuImplementations.First()), fileName);

        /// <summary>Exports with the options non-interactively (the file name as a file dialog would give it: absolute;
        /// an empty name is handed on as it is, for the program's check).</summary>
        private static void Export(IA2LExportOptions options, string fileName)
        {
            options.A2LFileName = fileName.Length == 0 ? fileName : Path.GetFullPath(fileName);
            options.Interactive = false;
            Console.WriteLine($"exported: {Services.ExportA2LFile(options)}");
            PrintFile(options.A2LFileName);
        }

        private static void Describe(string typeName)
        {
            if (DataType(typeName) is not { } type)
            {
                return;
            }
            var description = TypeServices.DescribeDatatype(type);
            Console.WriteLine(description?.OuterXml);
            Console.WriteLine($"address formula: {TypeServices.GenerateAdressFormula(description)}");
        }

        /// <summary>The address formula of a component of the type: path of member names and [index] parts, '.'-separated.</summary>
        private static void Mark(string typeName, string path)
        {
            if (DataType(typeName) is not { } type)
            {
                return;
            }
            var hierarchy = new[] { typeName }.Concat(path.Split('.')).ToArray();
            var marked = TypeServices.MarkComponent(TypeServices.DescribeDatatype(type), hierarchy, 0);
            Console.WriteLine($"address formula of {typeName}.{path}: {TypeServices.GenerateAdressFormula(marked)}");
        }

        /// <summary>The implementation data type of the name; null, with a line that says so, if there is none.</summary>
        private static IImplementationDataType DataType(string name)
        {
            var type = ProjectManagerComponentAccess.ProjectManager.ActiveProject.QueryElements<IImplementationDataType>().FirstOrDefault(t => t.ShortName.Value == name);
            if (type == null)
            {
                Console.WriteLine($"no implementation data type {name}");
            }
            return type;
        }

        private static void PrintFile(string fileName)
        {
            Console.WriteLine(File.Exists(fileName) ? File.ReadAllText(fileName) : $"(no file {fileName})");
        }
    }
}
