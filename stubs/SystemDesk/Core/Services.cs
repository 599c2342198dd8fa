// Stand-in for the host SystemDesk's service contracts that plug-ins implement for the host
// (torneTec.SystemDesk.Core.Services): the host asks the registered service for RTE variable names.
namespace torneTec.SystemDesk.Core.Services
{
    public enum VariableTargetType
    {
        DataElement,
        NvDataElement,
        ParameterElement,
        SharedParameters,
        PerInstanceParameters,
        ModeSwitchGroup,
        OperationArg,
        InterrunnableVar,
        PerInstanceMemory
    }

    public interface IVariableNamingService
    {
        string GenerateVariableName(object instance, VariableTargetType targetType);

        bool TryGenerateVariableName(object instance, VariableTargetType targetType, out string name);
    }
}
