namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu
{
    using torneTec.SystemDesk.DomainModel.VEcu;

    /// <summary>
    /// Interface for A2L export from vECU.
    /// </summary>
    internal interface IEcuConfigA2LExporter
    {
        /// <summary>
        /// Exports an A2L file for a classic vECU configuration.
        /// </summary>
        /// <param name="classicVEcu">The classic vECU.</param>
        /// <param name="projectName">The project name.</param>
        /// <param name="moduleName">The module name.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns>True, if successful.</returns>
        bool Export(IClassicVEcu classicVEcu, string projectName, string moduleName, out string filePath);

        /// <summary>
        /// Reverts A2L export from an ECU configuration.
        /// </summary>
        void CleanUp();
    }
}
