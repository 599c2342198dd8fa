namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu
{
    /// <summary>
    /// Interface to a tool that merges A2L files.
    /// </summary>
    internal interface IA2LMergeTool
    {
        /// <summary>
        /// Executes the tool using the given settings.
        /// </summary>
        /// <param name="options">Execution settings.</param>
        /// <returns>True, if successful.</returns>
        bool Execute(IA2LMergeOptions options);
    }
}
