namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu
{
    /// <summary>
    /// The ASAP2 merge tool executable options.
    /// </summary>
    internal interface IA2LMergeOptions
    {
        /// <summary>
        /// Gets or sets the output file.
        /// </summary>
        string OutputFile { get; set; }

        /// <summary>
        /// Gets or sets the input files.
        /// </summary>
        string[] InputFiles { get; set; }

        /// <summary>
        /// Gets or sets the template file.
        /// </summary>
        string TemplateFile { get; set; }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the name of the module.
        /// </summary>
        string ModuleName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tool should run in silent mode.
        /// </summary>
        bool SilentMode { get; set; }
    }
}
