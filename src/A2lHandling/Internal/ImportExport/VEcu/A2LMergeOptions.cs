/*
 * Plain settable data for one merge run. VEcuA2LMerger fills it, and A2LMergeTool.Execute reads it
 * to build the tool's command line.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu
{
    /// <summary>
    /// The ASAP2 merge tool executable options.
    /// </summary>
    internal class A2LMergeOptions : IA2LMergeOptions
    {
        public string OutputFile { get; set; }

        public string[] InputFiles { get; set; }

        public string TemplateFile { get; set; }

        public string ProjectName { get; set; }

        public string ModuleName { get; set; }

        public bool SilentMode { get; set; }
    }
}
