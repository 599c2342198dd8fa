/*
 * Wraps Process construction behind IProcessCreator, so A2LMergeTool receives an unstarted Process
 * and starts it itself.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu
{
    using System.Diagnostics;

    /// <summary>
    /// Creates (not yet started) processes.
    /// </summary>
    internal class ProcessCreator : IProcessCreator
    {
        public Process Create(ProcessStartInfo startInfo)
        {
            return new Process { StartInfo = startInfo };
        }
    }
}
