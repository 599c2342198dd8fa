// Stand-in for the host SystemDesk's AUTOSAR serializer (torneTec.SystemDesk.Components.AutosarSerializer):
// "imports" the host's own ARXML templates into the active project. It parses no ARXML: it knows what the
// platform template (<InstallationDir>\Templates\AUTOSAR_Platform.arxml) holds - the platform base types and
// the implementation data types /AUTOSAR_Platform/ImplementationDataTypes/<uint8..float64> on them - and
// creates those elements that the project does not have yet. Other files add nothing.
using torneTec.SystemDesk.Components.AutosarSerializer;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;

namespace torneTec.SystemDesk.Components.AutosarSerializer
{
    public interface IImportSettings
    {
        string[] FilePaths { get; set; }
    }

    public interface IAutosarSerializer
    {
        void BeginBulkImport();

        void EndBulkImport();

        IImportSettings GetNewImportSettings();

        void ImportElements(IImportSettings importSettings);
    }
}

namespace torneTec.SystemDesk.Components
{
    public static class AutosarSerializerComponentAccess
    {
        public static IAutosarSerializer AutosarSerializer { get; } = new StandInAutosarSerializer();

        private sealed class StandInAutosarSerializer : IAutosarSerializer
        {
            private const string InstallationDirPlaceholder = "<InstallationDir>";

            /// <summary>The platform types of AUTOSAR_Platform.arxml.</summary>
            private static readonly (string Name, uint Size, string Encoding)[] PlatformTypes =
        {
            ("boolean", 8, "BOOLEAN"), ("uint8", 8, "NONE"), ("sint8", 8, "2C"), ("uint16", 16, "NONE"), ("sint16", 16, "2C"), ("uint32", 32, "NONE"),
            ("sint32", 32, "2C"), ("uint64", 64, "NONE"), ("sint64", 64, "2C"), ("float32", 32, "IEEE754"), ("float64", 64, "IEEE754")
        };

            public void BeginBulkImport()
            {
            }

            public void EndBulkImport()
            {
            }

            public IImportSettings GetNewImportSettings() => new ImportSettings();

            public void ImportElements(IImportSettings importSettings)
            {
                var root = ProjectManagerComponentAccess.ProjectManager.ActiveProject?.RootAUTOSAR.Value;
                var installationDir = ServiceProvider.TryGetService<IEnvironmentManager>()?.ApplicationRoot;
                foreach (var filePath in importSettings.FilePaths ?? new string[0])
                {
                    var path = installationDir == null ? filePath : filePath.Replace(InstallationDirPlaceholder, installationDir);
                    var template = Path.GetFileNameWithoutExtension(path.Replace('\\', '/').Split('/').Last());
                    if (root != null && template == "AUTOSAR_Platform")
                    {
                        ImportPlatformTypes(root);
                    }
                }
            }

            private static void ImportPlatformTypes(IAUTOSAR root)
            {
                var baseTypes = root.GetOrCreateArPackage("/AUTOSAR_Platform/BaseTypes");
                var implementationDataTypes = root.GetOrCreateArPackage("/AUTOSAR_Platform/ImplementationDataTypes");
                foreach (var (name, size, encoding) in PlatformTypes)
                {
                    var baseType = baseTypes.Elements.OfType<DomainModel.AUTOSAR.AsamHdo.BaseTypes.ISwBaseType>().FirstOrDefault(t => t.ShortName.Value == name);
                    if (baseType == null)
                    {
                        baseType = baseTypes.Elements.AddNewSwBaseType();
                        baseType.ShortName.Set(name);
                        baseType.BaseTypeSize.Set(size);
                        baseType.BaseTypeEncoding.Set(encoding);
                    }
                    if (!implementationDataTypes.Elements.OfType<IReferrable>().Any(t => t.ShortName.Value == name))
                    {
                        var type = implementationDataTypes.Elements.AddNewImplementationDataType();
                        type.ShortName.Set(name);
                        type.Category.Set("VALUE");
                        type.SwDataDefProps.SetNew().SwDataDefPropsVariants.AddNew().BaseTypeRef.Set(baseType);
                    }
                }
            }
        }

        private sealed class ImportSettings : IImportSettings
        {
            public string[] FilePaths { get; set; }
        }
    }
}
