/*
 * Builds the merge tool's command line from the merge options and starts the tool through the
 * injected process creator with standard output redirected. It reads the whole output and submits
 * a message for each recognised report line. A nonzero exit code or any exception becomes an error
 * message and a false result.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export;
    using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;

    /// <summary>
    /// Runs the A2L merge tool (A2LMergeTool.exe in the A2L tools directory) and turns its output into messages.
    /// The tool reports one line each: ERROR, WARNING or INFO, optionally the file in quotes, then ": " and the text.
    /// </summary>
    internal class A2LMergeTool : IA2LMergeTool
    {
        internal const string ToolFileName = "A2LMergeTool.exe";

        /// <summary>
        /// Example: 'ERROR "a.a2l": bad' gives severity ERROR, file a.a2l and text bad. 'INFO:
        /// done' has no file group. A line that does not match is dropped by CreateMessage.
        /// </summary>
        private static readonly Regex ReportLine = new Regex(@"^(?<severity>ERROR|WARNING|INFO)(?: ""(?<file>[^""]*)"")?: (?<text>.*)$");

        private readonly IProcessCreator processCreator;

        public A2LMergeTool(IProcessCreator processCreator)
        {
            this.processCreator = processCreator;
        }

        public bool Execute(IA2LMergeOptions options)
        {
            // The order is -o, -p, -m, then -t only for a non-empty template, -silent if set, then
            // each input file. Example: output o.a2l, project P, module M and inputs a, b give -o
            // "o.a2l" -p "P" -m "M" "a" "b".
            var arguments = $"-o {Quote(options.OutputFile)} -p {Quote(options.ProjectName)} -m {Quote(options.ModuleName)}"
                + (string.IsNullOrEmpty(options.TemplateFile) ? string.Empty : " -t " + Quote(options.TemplateFile))
                + (options.SilentMode ? " -silent" : string.Empty)
                + string.Concat(options.InputFiles.Select(file => " " + Quote(file)));
            // UseShellExecute must be false for RedirectStandardOutput to work.
            var startInfo = new ProcessStartInfo(Path.Combine(A2LExporter.GetA2lToolsDirectory(), ToolFileName), arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
            };

            try
            {
                using (var process = this.processCreator.Create(startInfo))
                {
                    process.Start();
                    // Standard output is read to its end before WaitForExit, so the tool cannot
                    // block on a full output pipe while this side waits for it to exit.
                    var output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();

                    // Splitting on both CR and LF and removing empty entries keeps CRLF line ends
                    // from producing blank lines.
                    foreach (var line in output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        CreateMessage(line)?.Submit();
                    }

                    // Messages from the output are already submitted at this point even on
                    // failure; the generic error is added after them.
                    if (process.ExitCode != 0)
                    {
                        VariableDescriptionServicesMessages.A2LMergeToolError().Submit();
                        return false;
                    }

                    return true;
                }
            }
            catch (Exception exception)
            {
                // This also covers a tool that cannot be started, for example a missing
                // executable.
                VariableDescriptionServicesMessages.A2LMergeToolExecutionFailed(exception.Message).Submit();
                return false;
            }
        }

        /// <summary>
        /// ERROR and WARNING lines choose the file-specific message or the generic one, depending
        /// on whether a file was given. INFO, the remaining severity, folds the file into the text
        /// as "file: text".
        /// </summary>
        private static Core.RawMessage CreateMessage(string line)
        {
            var match = ReportLine.Match(line);
            if (!match.Success)
            {
                return null;
            }

            var file = match.Groups["file"].Success ? match.Groups["file"].Value : null;
            var text = match.Groups["text"].Value;
            switch (match.Groups["severity"].Value)
            {
                case "ERROR":
                    return file == null ? VariableDescriptionServicesMessages.A2LMergerGenericErrorMessage(text) : VariableDescriptionServicesMessages.A2LMergerErrorMessage(file, text);
                case "WARNING":
                    return file == null ? VariableDescriptionServicesMessages.A2LMergerGenericWarningMessage(text) : VariableDescriptionServicesMessages.A2LMergerWarningMessage(file, text);
                default:
                    return VariableDescriptionServicesMessages.A2LMergerInfoMessage(file == null ? text : file + ": " + text);
            }
        }

        /// <summary>
        /// Quoting keeps paths that contain spaces as single arguments.
        /// </summary>
        private static string Quote(string argument)
        {
            return "\"" + argument + "\"";
        }
    }
}
