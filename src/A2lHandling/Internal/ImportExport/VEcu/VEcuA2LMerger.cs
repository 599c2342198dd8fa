namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu
{
    using System.Collections.Generic;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
    using torneTec.SystemDesk.DomainModel.VEcu;

    /// <summary>
    /// Exports the A2L file of a vECU implementation: the A2L file of each classic vECU's ECU configuration is
    /// exported into a temporary file, and the A2L merge tool merges them into the target file.
    /// </summary>
    internal class VEcuA2LMerger
    {
        private readonly IA2LExportOptions options;
        private readonly IEcuConfigA2LExporter ecuConfigA2LExporter;
        private readonly IA2LMergeTool mergeTool;

        /// <summary>
        /// Initializes a new instance of the <see cref="VEcuA2LMerger"/> class.
        /// </summary>
        /// <param name="options">The export options of the vECU implementation.</param>
        public VEcuA2LMerger(IA2LExportOptions options)
            : this(options, new EcuConfigA2LExporter(), new A2LMergeTool(new ProcessCreator()))
        {
        }

        /// <summary>
        /// Takes the collaborators directly; the public constructor wires in the real exporter and
        /// merge tool.
        /// </summary>
        internal VEcuA2LMerger(IA2LExportOptions options, IEcuConfigA2LExporter ecuConfigA2LExporter, IA2LMergeTool mergeTool)
        {
            this.options = options;
            this.ecuConfigA2LExporter = ecuConfigA2LExporter;
            this.mergeTool = mergeTool;
        }

        /// <summary>
        /// Exports the classic vECUs and merges their A2L files into the target file.
        /// </summary>
        /// <returns>True, if successful.</returns>
        public bool Merge()
        {
            try
            {
                var inputFiles = new List<string>();
                // The first classic vECU that fails to export ends the merge, so the tool is never
                // run on a partial input list.
                foreach (IClassicVEcu classicVEcu in this.options.VEcuImplementation.ClassicVEcus)
                {
                    if (!this.ecuConfigA2LExporter.Export(classicVEcu, this.options.ProjectName, this.options.ModuleName, out string filePath))
                    {
                        return false;
                    }

                    inputFiles.Add(filePath);
                }

                // A template is passed only when UseTemplate is selected; otherwise it is null and
                // the tool call leaves out -t. The output path is made absolute before it is
                // handed to the separate process.
                var mergeOptions = new A2LMergeOptions
                {
                    OutputFile = Helpers.GetAbsoluteFileName(this.options.A2LFileName),
                    InputFiles = inputFiles.ToArray(),
                    TemplateFile = this.options.SelectedA2LTemplateKind == ChoiceCreateVariableDescription.UseTemplate ? this.options.A2LTemplateFile : null,
                    ProjectName = this.options.ProjectName,
                    ModuleName = this.options.ModuleName,
                    SilentMode = this.options.SilentMode,
                };

                if (!this.mergeTool.Execute(mergeOptions))
                {
                    return false;
                }

                // The finished message is shown only outside silent mode; failures are reported
                // either way.
                if (!this.options.SilentMode)
                {
                    VariableDescriptionServicesMessages.ExportFinishedMessage().Submit();
                }

                return true;
            }
            finally
            {
                // This runs on every exit path, including the early returns, so temporary A2L
                // files are removed whether or not the merge succeeded.
                this.ecuConfigA2LExporter.CleanUp();
            }
        }
    }
}
