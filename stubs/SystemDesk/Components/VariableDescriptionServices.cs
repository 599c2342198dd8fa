// Stand-in for the host SystemDesk's contract of the VariableDescriptionServices service
// (torneTec.SystemDesk.Components): the service interfaces the plug-in's part implements and the
// A2L export options other components and scripts hand to it.
using System.Xml;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.VEcu.VEcuImpl;

namespace torneTec.SystemDesk.Components
{
    /// <summary>A2L import and export.</summary>
    public interface IVariableDescriptionServices
    {
        SubmittedMessageAdapter ImportA2LFile(IInternalBehavior internalBehavior, string a2LFileName);

        void ImportA2LFileInteractive(IInternalBehavior internalBehavior);

        bool ExportA2LFile(IA2LExportOptions options);

        void ExportA2LFileInteractive(IEcuConfiguration ecuConfig);

        void ExportA2LFileInteractive(IVEcuImplementation vEcuImplementation);

        IA2LExportOptions CreateA2LExportOptions(IEcuConfiguration ecuConfiguration);

        IA2LExportOptions CreateA2LExportOptions(IVEcuImplementation vecuImplementation);
    }

    /// <summary>Type descriptions (Typedef XML) and address formulas for other components.</summary>
    public interface IAccessVariableDescriptionServices
    {
        XmlDocument DescribeDatatype(IImplementationDataType dataType);

        XmlDocument MarkComponent(XmlDocument typeDescription, string[] hierarchy, int level);

        string GenerateAdressFormula(XmlDocument typeInfo);
    }

    /// <summary>What to export into which A2L file.</summary>
    public interface IA2LExportOptions
    {
        IEcuConfiguration EcuConfiguration { get; }

        IVEcuImplementation VEcuImplementation { get; }

        string A2LFilePath { get; }

        string A2LFileName { get; set; }

        ChoiceCreateVariableDescription SelectedA2LTemplateKind { get; set; }

        string A2LTemplateFile { get; set; }

        string ModuleName { get; set; }

        string ProjectName { get; set; }

        List<string> SelectedVariableDescriptions { get; }

        List<IImplementation> SelectedElements { get; }

        string[] VariableDescriptions { get; }

        bool ExportSymbolLink { get; set; }

        bool Interactive { get; set; }

        bool SilentMode { get; set; }

        bool CheckFilePath();

        bool CheckFileAccess();

        void SelectVariableDescription(string varDescriptionName);

        void UnselectVariableDescription(string varDescriptionName);

        bool Validate();

        ValidationError[] ValidateReturnErrorCode();

        void CopyFrom(IA2LExportOptions original);
    }

    /// <summary>Where the A2L file's frame comes from: the generator's own template or a user template.</summary>
    public enum ChoiceCreateVariableDescription
    {
        Default,
        UseTemplate
    }

    /// <summary>Why export options are not valid.</summary>
    public enum ValidationError
    {
        NoError,
        NoDataToWorkWith,
        NoA2LFileName,
        A2LFileAccessFailed,
        IncorrectPath,
        NoTemplateFile,
        NoExistingTemplateFile,
        A2lModuleNameConflict,
        A2lModuleNameInvalid,
        A2lProjectNameConflict,
        A2lProjectNameInvalid
    }
}
