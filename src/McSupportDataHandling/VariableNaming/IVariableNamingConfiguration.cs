namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.VariableNaming
{
    /// <summary>
    /// A variable naming configuration: the naming pattern per variable target type
    /// (see <see cref="Preferences.VariableNamingConfiguration"/>).
    /// </summary>
    public interface IVariableNamingConfiguration
    {
    }
}
