/*
 * Checks the A2L export of an ECU configuration: the defaults and validation rules of
 * A2LExportOptions, the template file and flag that A2LExportInput derives from them, and how
 * A2LExporter.ExportA2LFile ends when options, generation, model validation or the generator
 * script fail. A last test maps script messages to export message codes. Every test starts from
 * the model its constructor builds and a per-test temp folder. It calls the export through Export
 * and judges it by the result flag, the codes added to RawMessage.MessageLog and whether out.a2l
 * exists. The tests change process-wide service registrations, so the class sits in the Host
 * collection, whose tests xUnit runs one at a time.
 */
using torneTec.SystemDesk.BswModuleAbstraction;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Components.AutomationFacade;
using torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.A2LExportScriptEngine;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Scripting;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using Xunit;

namespace VariableDescriptionServices.Tests
{
    /// <summary>The rules the A2L export of an ECU configuration rests on: options, template choice, engine abort paths.</summary>
    [Collection("Host")]
    public class A2LExportTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own model
        /// and folder; only the ServiceProvider registrations carry over between tests.
        /// </summary>
        private readonly ModelBuilder model = new ModelBuilder();
        /// <summary>
        /// The folder name ends in a GUID in "N" format, 32 hex digits, so runs do not collide;
        /// Dispose deletes it with everything a test wrote into it.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "A2LExportTests_" + Guid.NewGuid().ToString("N"))).FullName;

        public A2LExportTests()
        {
            new McSupportDataGenerationComponent().CreateParts();
            // Rooted at the test binaries' folder, whose ApplicationRoot holds
            // Tools/A2LGenerator/A2L_Validation.vrc; the missing-script test swaps this
            // registration and restores it.
            ServiceProvider.RegisterService<IEnvironmentManager>(new EnvironmentManager(AppDomain.CurrentDomain.BaseDirectory));
            ServiceProvider.RegisterService<IPythonExecutionService>(new PythonExecutionService());
            // Speed, a uint8 static memory, is the MEASUREMENT the user-template test expects
            // first; Gain, an sint16 constant memory, is the object that must not show up there as
            // CHARACTERISTIC.
            model.StaticMemory("Speed", model.UInt8);
            model.ConstantMemory("Gain", model.SInt16);
        }

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// ecuName feeds the module name checks (MODULE becomes _MODULE), and the default Ecu is
        /// what $ModuleName$ expands to; the output file lies in the test folder so Dispose removes
        /// it.
        /// </summary>
        private A2LExportOptions Options(string ecuName = "Ecu")
        {
            var options = new A2LExportOptions(model.EcuConfiguration(ecuName), new List<IImplementation> { model.Implementation });
            options.A2LFileName = Path.Combine(folder, "out.a2l");
            options.Interactive = false;
            return options;
        }

        private List<RawMessage> Export(A2LExportOptions options, out bool result)
        {
            // Counting first means only messages of this export are returned, not entries earlier
            // tests left in the shared log.
            var before = RawMessage.MessageLog.Count;
            result = new A2LExporter().ExportA2LFile(options);
            return RawMessage.MessageLog.Skip(before).ToList();
        }

        private static int[] Codes(IEnumerable<RawMessage> messages) => messages.Select(m => m.MessageCode).ToArray();

        [Fact]
        public void NewOptionsEnforceValidNamesAndSelectAllElements()
        {
            // A name with a space; the expected ProjectName below is Default, so the options do
            // not take this name as is.
            ProjectManagerComponentAccess.ProjectManager.ActiveProject.Name.Set("My Project");

            var options = Options("MODULE");

            Assert.Equal(("Default", "_MODULE"), (options.ProjectName, options.ModuleName));
            Assert.Equal(new[] { "Swc" }, options.VariableDescriptions);
            Assert.Equal(new IImplementation[] { model.Implementation }, options.SelectedElements);
            Assert.True(options.Interactive == false && options.Validate());
        }

        /// <summary>
        /// Each round sets three faults at once and expects all three codes in the listed order, so
        /// validation collects every error instead of stopping at the first.
        /// </summary>
        [Fact]
        public void ValidationReportsEachRule()
        {
            var options = Options();
            options.A2LFileName = string.Empty;
            options.ModuleName = "ECU";
            // A dotted name with an index passes: no A2lProjectNameInvalid appears in this round,
            // while the 129-character name below raises it.
            options.ProjectName = "a.b[2].c";
            options.UnselectVariableDescription("Swc");
            Assert.Equal(new[] { ValidationError.NoDataToWorkWith, ValidationError.NoA2LFileName, ValidationError.A2lModuleNameConflict },
                options.ValidateReturnErrorCode());

            // A file in a folder that does not exist gives IncorrectPath, a space makes the module
            // name invalid, and reselecting Swc clears NoDataToWorkWith.
            options.A2LFileName = Path.Combine(folder, "missing", "out.a2l");
            options.ModuleName = "a b";
            options.ProjectName = new string('p', 129);
            options.SelectVariableDescription("Swc");
            Assert.Equal(new[] { ValidationError.IncorrectPath, ValidationError.A2lModuleNameInvalid, ValidationError.A2lProjectNameInvalid },
                options.ValidateReturnErrorCode());

            options.A2LFileName = Path.Combine(folder, "out.a2l");
            // Choosing a user template adds two rules in turn: a file must be named, then it must
            // exist.
            options.SelectedA2LTemplateKind = ChoiceCreateVariableDescription.UseTemplate;
            Assert.Equal(new[] { ValidationError.NoTemplateFile }, options.ValidateReturnErrorCode());
            options.A2LTemplateFile = Path.Combine(folder, "missing.st");
            Assert.Equal(new[] { ValidationError.NoExistingTemplateFile }, options.ValidateReturnErrorCode());
        }

        [Fact]
        public void InvalidOptionsEndInTheirValidationMessagesAndWriteNothing()
        {
            var options = Options();
            options.A2LFileName = string.Empty;
            options.ModuleName = "PROJECT";

            // All validation errors reach the log as one message 1031 whose children carry one
            // text per failed rule, prefixed with the option name; the export returns false and
            // writes no file.
            var messages = Export(options, out var result);

            Assert.False(result);
            Assert.Equal(new[] { 1031 }, Codes(messages));
            Assert.Equal(new[] { "A2LFileName:No file is specified.", "ModuleName: The name is an ASAP2 keyword (ECU, PROJECT, MODULE)." },
                messages[0].Children.Select(c => c.Parameters[0].Value));
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void TemplateChoiceSelectsGeneratorOrUserTemplate()
        {
            var options = Options();
            var input = new A2LExportInput(options, "Generator");
            // Without UseTemplate the input points to A2lGenerator.a2l.st inside the given
            // generator folder.
            Assert.Equal((Path.Combine("Generator", "A2lGenerator.a2l.st"), false), (input.A2LTemplateFile, input.UseTemplate));

            options.SelectedA2LTemplateKind = ChoiceCreateVariableDescription.UseTemplate;
            options.A2LTemplateFile = Path.Combine(folder, "user.st");
            // The template names only $ProjectName$, $ModuleName$ and $Measurements$, so the Gain
            // characteristic has no place in the output.
            File.WriteAllText(options.A2LTemplateFile, "/begin PROJECT $ProjectName$ \"user\"\n/begin MODULE $ModuleName$ \"\"\n$Measurements$\n/end MODULE\n/end PROJECT\n");
            input = new A2LExportInput(options, "Generator");
            Assert.Equal((options.A2LTemplateFile, true), (input.A2LTemplateFile, input.UseTemplate));

            Export(options, out var result);

            var text = File.ReadAllText(options.A2LFileName);
            Assert.True(result);
            // The output holds project name Test, module name Ecu and the Speed measurement
            // indented by four spaces.
            Assert.StartsWith("/begin PROJECT Test \"user\"\n/begin MODULE Ecu \"\"\n    /begin MEASUREMENT Speed ", text);
            Assert.DoesNotContain("CHARACTERISTIC", text);
        }

        [Fact]
        public void GenerationErrorAbortsTheExport()
        {
            // A static memory whose A2L_SYMBOL_LINK value the generation rejects gives error 1046;
            // the export ends with 1109, returns false and leaves no out.a2l.
            model.StaticMemory("Bad", model.UInt8).AddCustomStringAttribute("A2L_SYMBOL_LINK", "NoOffset");

            var messages = Export(Options(), out var result);

            Assert.False(result);
            Assert.Contains(1046, Codes(messages));
            Assert.Equal(1109, messages.Last().MessageCode);
            Assert.False(File.Exists(Path.Combine(folder, "out.a2l")));
        }

        [Fact]
        public void ValidationFailureAbortsTheExport()
        {
            // A short name starting with a digit fails model validation (rule R100 from
            // ValidationManager); the export stops before 1117 is logged and ends with 1109.
            model.Behavior.ShortName.Set("1Ib");

            var messages = Export(Options(), out var result);

            Assert.False(result);
            Assert.Contains(messages, m => m.ModuleName == "ValidationManager" && m.Parameters[0].Value == "R100");
            Assert.DoesNotContain(1117, Codes(messages));
            Assert.Equal(1109, messages.Last().MessageCode);
        }

        [Fact]
        public void MissingGeneratorScriptOrFunctionOrTemplateEndsInAnErrorMessage()
        {
            // The application root is moved to a folder whose Tools/A2LGenerator holds only the
            // copied validation file, leaving the script as the only missing piece.
            var root = Directory.CreateDirectory(Path.Combine(folder, "Root", "Tools", "A2LGenerator")).FullName;
            ServiceProvider.RegisterService<IEnvironmentManager>(new EnvironmentManager(Path.Combine(folder, "Root")));
            File.Copy(Path.Combine(new EnvironmentManager(AppDomain.CurrentDomain.BaseDirectory).ApplicationRoot, "Tools", "A2LGenerator", "A2L_Validation.vrc"), Path.Combine(root, "A2L_Validation.vrc"));
            try
            {
                // With no script the codes are 1016 then 1108.
                Assert.Equal(new[] { 1016, 1108 }, Codes(Export(Options(), out var noScript)));

                File.WriteAllText(Path.Combine(root, "torneTec_A2L.py"), "def Generate(input):\n    pass\n");
                // Skipping 1109 checks the error before it: a script without Execute ends in 1107.
                Assert.Equal(1107, Export(Options(), out var noFunction).Last(m => m.MessageCode != 1109).MessageCode);

                File.WriteAllText(Path.Combine(root, "torneTec_A2L.py"), "def Execute(input):\n    pass\n");
                // An Execute that returns nothing ends in 1106 then 1109.
                var noTemplate = Export(Options(), out var result);
                Assert.Equal(new[] { 1106, 1109 }, Codes(noTemplate).Skip(Codes(noTemplate).Length - 2));
                Assert.False(noScript || noFunction || result);
            }
            finally
            {
                // Registrations outlive the test, so the original environment manager is put back
                // even when an assertion fails.
                ServiceProvider.RegisterService<IEnvironmentManager>(new EnvironmentManager(AppDomain.CurrentDomain.BaseDirectory));
            }
        }

        [Fact]
        public void ScriptMessagesBecomeExportMessagesBySeverityAndLink()
        {
            var link = AutomationFacadeComponentAccess.AutomationFacade.GetAutomationEntity(model.Implementation);
            var before = RawMessage.MessageLog.Count;

            // Each of the six script messages becomes one export message in order: without a link
            // Info, Warning and Error give 1104, 1105 and 1106; with an implementation link 1101,
            // 1102 and 1103, plus a second parameter Impl whose Target is the model element.
            new A2LExportMessageConverter().CreateSystemDeskMessages(new[]
            {
                new UserDefinedBswModuleScriptMessage(MessageSeverity.Info, "i"), new UserDefinedBswModuleScriptMessage(MessageSeverity.Warning, "w"),
                new UserDefinedBswModuleScriptMessage(MessageSeverity.Error, "e"), new UserDefinedBswModuleScriptMessage(MessageSeverity.Info, "i", link),
                new UserDefinedBswModuleScriptMessage(MessageSeverity.Warning, "w", link), new UserDefinedBswModuleScriptMessage(MessageSeverity.Error, "e", link),
            });

            var messages = RawMessage.MessageLog.Skip(before).ToList();
            Assert.Equal(new[] { 1104, 1105, 1106, 1101, 1102, 1103 }, Codes(messages));
            Assert.Equal(new[] { "e", "Impl" }, messages.Last().Parameters.Select(p => p.Value));
            Assert.Same(model.Implementation, messages.Last().Parameters[1].Target);
        }
    }
}
