/*
 * Drives an A2L export: loading a Python export script, running validation and MC support data
 * generation on the selected implementations, then calling the script's Execute function.
 * LoadA2LExport must be called first to obtain the PythonScript that ExecuteA2LExport runs. Each
 * stage of ExecuteA2LExport submits a status message and wraps its work in MessageContextBracket,
 * which sets that message as context for the block and removes it on dispose. Failures are
 * reported as messages and signalled by a null return rather than by exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Reflection;
using torneTec.SystemDesk.Core.Scripting;
using torneTec.SystemDesk.Core.Services;
using torneTec.SystemDesk.Core.Special;
using torneTec.SystemDesk.Components.VariableDescriptionServices;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Generation.Services;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.A2LExportScriptEngine
{
    internal class A2LExportScriptEngine
    {
        const string methodName = @"Execute";
        /// <summary>
        /// Returns false without validating when no validation manager is available. The rules come
        /// from the rule configuration file A2L_Validation.vrc in the A2L tools directory plus any
        /// ids in addRules. Validation runs with the given ECU configuration as context, and the
        /// result is whatever the validation procedure reports.
        /// </summary>
        public bool Validate(List<DomainModel.EntityFoundation.Core.IBaseElement> elements, DomainModel.EntityFoundation.Core.IEcuConfiguration context, List<string> addRules = null)
        {
            IValidationManager validationManager = torneTec.SystemDesk.Components.ValidationManagerComponentAccess.ValidationManager;

            if (validationManager == null)
            {
                return false;
            }

            string taskFilePath = Path.Combine(A2LExporter.GetA2lToolsDirectory(), @"A2L_Validation.vrc");
            var validateProcedure = validationManager.Validate(elements, RuleSelectionBy.ManualSelection, RuleMustMatch.AllConditions, false);
            validateProcedure.AddRuleIdsToForceEnableFromRuleConfiguration(taskFilePath);
            if (addRules != null)
            {
                // UnionWith keeps the enabled set free of duplicates when an added id is already
                // in the configuration.
                validateProcedure.RuleIdsToForceEnable.UnionWith(addRules);
            }
            validateProcedure.TryUseTask(@"A2L Generation", taskFilePath, true);
            validateProcedure.ContextEcuConfiguration = context;

            return validateProcedure.Validate();
        }

        /// <summary>
        /// Loads the export script and runs it once, returning it for a later ExecuteA2LExport
        /// call. If any step throws, it submits a load-failure message and returns null.
        /// </summary>
        public PythonScript LoadA2LExport(string pythonFile, IEnumerable<string> pythonSearchPaths)
        {
            try
            {
                var pythonExecutionService = ServiceProvider.TryGetService<IPythonExecutionService>();
                var option = pythonExecutionService.CreateExecutionOptions();

                // Search paths that do not exist as directories are skipped silently.
                foreach (string path in pythonSearchPaths)
                {
                    if (Directory.Exists(path))
                        option.SearchPaths.Add(path);
                }

                // Registers the Automation folder under the application's program data as an
                // assembly location before the script is loaded.
                string dllPath = Path.Combine(ServiceProvider.TryGetService<IEnvironmentManager>().ApplicationProgramData, "Automation");
                AssemblyResolver.AddAssemblyLocation(dllPath);

                option.RequiredAssemblies.Add(typeof(torneTec.SystemDesk.Components.AutomationFacade.IAutomationBase).Assembly);
                option.RequiredAssemblies.Add(typeof(torneTec.SystemDesk.Components.IBswAutomationBase).Assembly);

                var script = pythonExecutionService.LoadPythonScript(pythonFile, option);
                script.Execute();

                return script;
            }
            catch (Exception e)
            {
                VariableDescriptionServicesMessages
                    .CompileAndLoadFailedMessage(e.Message)
                    .Submit();
            }

            return null;
        }

        /// <summary>
        /// Returns null when a validation or generation stage fails or any step throws; otherwise
        /// it returns the script's result. The script function is called only after all three
        /// stages have passed.
        /// </summary>
        public torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.IA2LExportResult ExecuteA2LExport(PythonScript source, torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.IA2LExportInput exportInput, IA2LExportOptions options)
        {
            try
            {
                IMcSupportDataGenerationService generationService = ServiceProvider.TryGetService<IMcSupportDataGenerationService>();

                using (new MessageContextBracket(VariableDescriptionServicesMessages.ValidatingInternalBehaviorsMessage().Submit()))
                {
                    // check the internal behaviors
                    var elementsToValidate = options.SelectedElements.Select(x => x.GetInternalBehavior()).Cast<DomainModel.EntityFoundation.Core.IBaseElement>().ToList();
                    if (!Validate(elementsToValidate, options.EcuConfiguration))
                    {
                        return null;
                    }
                }

                // generate the MC support data
                using (new MessageContextBracket(VariableDescriptionServicesMessages.GeneratingMcSupportData().Submit()))
                {
                    // Generation runs for every selected element even after one fails, so each
                    // element reports its errors. The OR accumulates any failure, and the export
                    // stops after the loop.
                    var generationFailed = false;

                    foreach (var element in options.SelectedElements)
                    {
                        var report = generationService.GenerateMcSupportData(element);
                        generationFailed |= report.AnyError;
                    }

                    if (generationFailed)
                    {
                        return null;
                    }
                }

                // check mc support data
                using (new MessageContextBracket(VariableDescriptionServicesMessages.ValidatingMcSupportMessage().Submit()))
                {
                    // The second validation covers the selected implementations plus every
                    // McFunction and McGroup found under the ECU configuration. It force-enables
                    // one extra rule on top of the configured ones.
                    var elements = new List<DomainModel.EntityFoundation.Core.IBaseElement>(options.SelectedElements.Cast<DomainModel.EntityFoundation.Core.IBaseElement>());
                    elements.AddRange(options.EcuConfiguration.GetTypeFromSubtree<DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport.IMcFunction>(200));
                    elements.AddRange(options.EcuConfiguration.GetTypeFromSubtree<DomainModel.AUTOSAR.CommonStructure.McGroups.IMcGroup>(200));

                    List<string> rulesToAdd = new List<string>
                    {
                        "R878"
                    };

                    if (!Validate(elements, options.EcuConfiguration, rulesToAdd))
                    {
                        return null;
                    }
                }

                // Looks up the script's Execute function as a delegate from export input to export
                // result; the script has to define it with that shape.
                Func<torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.IA2LExportInput, torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.IA2LExportResult> action = source.GetMethod<Func<torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.IA2LExportInput, torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.IA2LExportResult>>(methodName);
                var result = action(exportInput);

                //Message logging
                var msgConverter = new A2LExportMessageConverter();
                // The messages the script collected in its result are converted into application
                // messages before the result is returned.
                msgConverter.CreateSystemDeskMessages(result.Messages);

                return result;
            }
            catch (Exception e)
            {
                // Exceptions from validation, generation or the script are reported with the stack
                // trace as formatted by the script.
                VariableDescriptionServicesMessages
                    .ExecutionFailedMessageWithStackTrace(e.Message, source.FormatException(e))
                    .Submit();
            }

            return null;
        }
    }

    /// <summary>
    /// Sets a submitted message as context on construction and removes that context on dispose, so
    /// a using block bounds how long it applies.
    /// </summary>
    internal class MessageContextBracket : IDisposable
    {
        private Core.MessageHelper.SubmittedMessageAdapter messageAdapter;

        public MessageContextBracket(Core.MessageHelper.SubmittedMessageAdapter messageAdapter)
        {
            this.messageAdapter = messageAdapter;
            messageAdapter.SetAsContext();
        }

        public void Dispose()
        {
            this.messageAdapter.RemoveContext();
            this.messageAdapter = null;
        }
    }
}
