/*
 * Exercises A2L export through IVariableDescriptionServices, after starting the MC support and
 * variable description components and registering environment and Python services. One static
 * memory (Speed) and one constant memory (Gain) are added to the SWC for every test. The tests
 * cover export of one ECU configuration and merging of a VEcu implementation's classic VEcus. They
 * also cover a merge-tool failure, and how merge-tool output lines turn into messages when a
 * process creator starts another program. Outcomes are checked through message codes taken from
 * the slice of the global RawMessage log written during the call.
 */
using System.Diagnostics;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Scripting;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.VEcu;
using Xunit;

namespace VariableDescriptionServices.Tests
{
    /// <summary>The VariableDescriptionServices component's start and the A2L exports through the service it registers;
    /// the VEcu merger's rules (several classic VEcus, merge-tool output and failures, temporary files).</summary>
    [Collection("Host")]
    public class VariableDescriptionServicesTests : IDisposable
    {
        private readonly ModelBuilder model = new ModelBuilder();
        /// <summary>
        /// The folder name carries a GUID in "N" format so parallel or leftover runs don't collide;
        /// Dispose deletes it recursively.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "VdsTests_" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly VariableDescriptionServicesComponent component = new VariableDescriptionServicesComponent();

        /// <summary>
        /// The parts register the service looked up by Services, so they must be created before any
        /// test calls it.
        /// </summary>
        public VariableDescriptionServicesTests()
        {
            new McSupportDataGenerationComponent().CreateParts();
            component.CreateParts();
            ServiceProvider.RegisterService<IEnvironmentManager>(new EnvironmentManager(AppDomain.CurrentDomain.BaseDirectory));
            ServiceProvider.RegisterService<IPythonExecutionService>(new PythonExecutionService());
            model.StaticMemory("Speed", model.UInt8);
            model.ConstantMemory("Gain", model.SInt16);
        }

        private static IVariableDescriptionServices Services => ServiceProvider.TryGetService<IVariableDescriptionServices>();

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Adds one VEcu implementation with one classic VEcu per name, each bound to a new ECU
        /// configuration from the builder. The options write to vecu.a2l in the test folder and are
        /// non-interactive.
        /// </summary>
        private IA2LExportOptions VEcuOptions(params string[] ecuConfigurations)
        {
            var vEcuImplementation = ProjectManagerComponentAccess.ProjectManager.ActiveProject.VEcuImplementations.AddNew();
            vEcuImplementation.VEcu = ModelFactory.Create<IClassicVEcu>(vEcuImplementation);
            vEcuImplementation.VEcu.Name.Set("VEcu");
            foreach (var name in ecuConfigurations)
            {
                var classicVEcu = vEcuImplementation.ClassicVEcus.AddNew();
                classicVEcu.Name.Set("Classic" + name);
                classicVEcu.EcuConfigurationRef.Set(model.EcuConfiguration(name));
            }
            var options = Services.CreateA2LExportOptions(vEcuImplementation);
            options.A2LFileName = Path.Combine(folder, "vecu.a2l");
            options.Interactive = false;
            return options;
        }

        /// <summary>
        /// Counting before the call and skipping that many entries keeps only the messages this
        /// export appended to the shared log.
        /// </summary>
        private static List<RawMessage> Run(Func<bool> export, out bool result)
        {
            var before = RawMessage.MessageLog.Count;
            result = export();
            return RawMessage.MessageLog.Skip(before).ToList();
        }

        private static int[] Codes(IEnumerable<RawMessage> messages) => messages.Select(m => m.MessageCode).ToArray();

        [Fact]
        public void ComponentRegistersOnePartForBothServicesAndCleansItUpAtProjectClose()
        {
            // Both service interfaces resolve to the same part instance.
            Assert.IsType<VariableDescriptionServicesPart>(Services);
            Assert.Same(Services, ServiceProvider.TryGetService<IAccessVariableDescriptionServices>());
            component.ProjectClosing("Test.sdp");
        }

        [Fact]
        public void ExportA2LFileWritesTheA2LOfTheEcuConfiguration()
        {
            var options = Services.CreateA2LExportOptions(model.EcuConfiguration("Ecu"));
            options.A2LFileName = Path.Combine(folder, "ecu.a2l");
            options.ExportSymbolLink = true;

            var messages = Run(() => Services.ExportA2LFile(options), out var result);

            var text = File.ReadAllText(options.A2LFileName);
            Assert.True(result);
            // Only the first and last message codes are pinned; the messages in between may vary.
            Assert.Equal((1016, 1110), (messages.First().MessageCode, messages.Last().MessageCode));
            Assert.Contains("/begin PROJECT Test \"\"\n  /begin MODULE Ecu ", text);
            // Gain (SInt16, constant memory) shows up as a CHARACTERISTIC with RL_SWORD limits
            // -32768..32767, and with a SYMBOL_LINK because ExportSymbolLink is set. Speed (UInt8,
            // static memory) shows up as a MEASUREMENT with UBYTE limits 0..255.
            Assert.Contains("/begin CHARACTERISTIC Gain \"Swc_Ib_ConstantMemory_Gain\"\n      VALUE 0x0 RL_SWORD 0 NO_COMPU_METHOD -32768 32767\n      SYMBOL_LINK \"Gain\" 0\n", text);
            Assert.Contains("/begin MEASUREMENT Speed \"Swc_Ib_StaticMemory_Speed\"\n      UBYTE NO_COMPU_METHOD 0 0 0 255\n", text);
        }

        [Fact]
        public void ExportA2LFileOfAVEcuImplementationMergesItsClassicVEcusAndRemovesTheirFiles()
        {
            var options = VEcuOptions("Ecu1", "Ecu2");
            // Counting ClassicEcu*.a2l files in the system temp folder before and after the
            // export, rather than expecting zero, leaves room for files other processes already
            // put there.
            var temporaryFiles = Directory.GetFiles(Path.GetTempPath(), "ClassicEcu*.a2l").Length;

            var messages = Run(() => Services.ExportA2LFile(options), out var result);

            var text = File.ReadAllText(options.A2LFileName);
            Assert.True(result);
            // The project and module names end up taken from the project ("Test") and the VEcu
            // ("VEcu").
            Assert.Equal(("Test", "VEcu"), (options.ProjectName, options.ModuleName));
            Assert.StartsWith("ASAP2_VERSION 1 71\n/begin PROJECT Test \"\"\n  /begin MODULE VEcu \"\"\n", text);
            Assert.Contains("/begin MEASUREMENT Speed ", text);
            Assert.Equal(new[] { 1096, 1093 }, Codes(messages).Skip(messages.Count - 2));
            // The second-to-last message reports the merge count, here "of 2 files" for the two
            // classic VEcus.
            Assert.Contains("of 2 files merged", messages[messages.Count - 2].Parameters[0].Value);
            Assert.Equal(temporaryFiles, Directory.GetFiles(Path.GetTempPath(), "ClassicEcu*.a2l").Length);
        }

        [Fact]
        public void MergeToolFailureEndsInTheMergeToolErrorAndWritesNothing()
        {
            var options = VEcuOptions("Ecu1");
            // The template path points into the new test folder, where no such file exists.
            // Interactive is switched on for this test only.
            options.SelectedA2LTemplateKind = ChoiceCreateVariableDescription.UseTemplate;
            options.A2LTemplateFile = Path.Combine(folder, "missing.a2l");
            options.Interactive = true;

            var messages = Run(() => Services.ExportA2LFile(options), out var result);

            Assert.False(result);
            Assert.Equal(new[] { 1094, 1099 }, Codes(messages).Skip(messages.Count - 2));
            // The template path is the first parameter of the second-to-last message, and no
            // output file may be created.
            Assert.Equal(options.A2LTemplateFile, messages[messages.Count - 2].Parameters[0].Value);
            Assert.False(File.Exists(options.A2LFileName));
        }

        [Fact]
        public void MergeToolOutputLinesBecomeMergerMessagesAndAToolThatCannotStartAnExecutionFailure()
        {
            var options = VEcuOptions("Ecu1");
            var output = "INFO: i\nWARNING \"a.a2l\": w\nWARNING: gw\nERROR \"b.a2l\": e\nERROR: ge\nnot a report line\n";
            // The text is passed to printf through /bin/sh -c, with quotes escaped and newlines
            // turned into literal \n, and the shell exits with 3. This test therefore needs a
            // POSIX shell at /bin/sh.
            var tool = new A2LMergeTool(new ProcessCreatorReplacing("/bin/sh", $"-c \"printf '{output.Replace("\"", "\\\"").Replace("\n", "\\n")}'; exit 3\""));

            var messages = Run(() => new VEcuA2LMerger(options, new EcuConfigA2LExporter(), tool).Merge(), out var result);

            Assert.False(result);
            // The six trailing codes follow the report lines, the non-zero exit and the overall
            // failure. The file-specific ERROR line yields the parameters "b.a2l" and "e" on the
            // third-to-last message.
            Assert.Equal(new[] { 1096, 1095, 1100, 1094, 1097, 1099 }, Codes(messages).Skip(messages.Count - 6));
            Assert.Equal(new[] { "b.a2l", "e" }, messages[messages.Count - 3].Parameters.Select(p => p.Value));

            // A program path inside the test folder that does not exist, so the process cannot
            // start; the merge must end with code 1098.
            messages = Run(() => new VEcuA2LMerger(options, new EcuConfigA2LExporter(), new A2LMergeTool(new ProcessCreatorReplacing(Path.Combine(folder, "none"), string.Empty))).Merge(), out result);

            Assert.False(result);
            Assert.Equal(1098, messages.Last().MessageCode);
        }

        /// <summary>Starts another program instead of the merge tool.</summary>
        private sealed class ProcessCreatorReplacing : IProcessCreator
        {
            private readonly string fileName;
            private readonly string arguments;

            public ProcessCreatorReplacing(string fileName, string arguments)
            {
                this.fileName = fileName;
                this.arguments = arguments;
            }

            /// <summary>
            /// Only the file name and arguments are replaced. All other settings the merge tool put
            /// on startInfo stay as they are, and the process is created but not started here.
            /// </summary>
            public Process Create(ProcessStartInfo startInfo)
            {
                startInfo.FileName = fileName;
                startInfo.Arguments = arguments;
                return new Process { StartInfo = startInfo };
            }
        }
    }
}
