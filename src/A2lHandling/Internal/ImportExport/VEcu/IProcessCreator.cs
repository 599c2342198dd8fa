namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu
{
    using System.Diagnostics;

    /// <summary>
    /// Defines a process creator.
    /// </summary>
    internal interface IProcessCreator
    {
        /// <summary>
        /// Creates a Process from a given process start info.
        /// </summary>
        /// <param name="startInfo">The startup instructions for the process.</param>
        /// <returns>The <see cref="Process"/>.</returns>
        Process Create(ProcessStartInfo startInfo);
    }
}
