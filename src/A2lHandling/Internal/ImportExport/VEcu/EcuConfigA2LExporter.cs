/*
 * Exports the A2L of one classic vECU's ECU configuration through the registered service into a
 * uniquely named temporary file and records each path. CleanUp deletes all recorded files;
 * VEcuA2LMerger calls it in a finally block after merging.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.DomainModel.VEcu;

    /// <summary>
    /// Exports the A2L file of a classic vECU's ECU configuration into a temporary file, through the
    /// ECU configuration export of the VariableDescriptionServices service.
    /// </summary>
    internal class EcuConfigA2LExporter : IEcuConfigA2LExporter
    {
        /// <summary>
        /// Paths accumulate across Export calls until CleanUp. Each path is recorded before the
        /// export runs, so a file from a failed export is removed as well.
        /// </summary>
        private readonly List<string> temporaryFiles = new List<string>();

        public bool Export(IClassicVEcu classicVEcu, string projectName, string moduleName, out string filePath)
        {
            filePath = null;
            var ecuConfiguration = classicVEcu.EcuConfigurationRef.Value;
            // Without an ECU configuration, filePath stays null and false is returned, which makes
            // the merger stop.
            if (ecuConfiguration == null)
            {
                VariableDescriptionServicesMessages.A2LMergerGenericErrorMessage($"The classic vECU {classicVEcu.Name.Value} has no ECU configuration.").Submit();
                return false;
            }

            var services = ServiceProvider.TryGetService<IVariableDescriptionServices>();
            var options = services.CreateA2LExportOptions(ecuConfiguration);
            // Example: DemoVEcu_ followed by 32 hex digits and .a2l in the temporary directory.
            // The GUID keeps vECUs with the same name apart.
            filePath = Path.Combine(Path.GetTempPath(), $"{classicVEcu.Name.Value}_{Guid.NewGuid():N}.a2l");
            this.temporaryFiles.Add(filePath);
            options.A2LFileName = filePath;
            // The project and module names come from the vECU options, matching what the merge
            // tool receives with -p and -m.
            options.ProjectName = projectName;
            options.ModuleName = moduleName;
            options.Interactive = false;
            options.SilentMode = true;
            return services.ExportA2LFile(options);
        }

        public void CleanUp()
        {
            foreach (var file in this.temporaryFiles)
            {
                // Recorded files that were never written are skipped.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }

            this.temporaryFiles.Clear();
        }
    }
}
