/*
 * Runs an A2L export inside a single user transaction and picks one of two routes from the
 * options. ExportA2LFile first validates the options unless the export is interactive. Outside
 * silent mode it then submits an info message and makes it the message context, and the finally
 * block removes that context on every exit. A virtual ECU implementation is handled first and goes
 * to a merger; otherwise an ECU configuration is exported by loading and running a Python script
 * from the tools directory. The result is true only when the chosen route reports success, and
 * false when neither root is set.
 */
using torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.A2LExportScriptEngine;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.VEcu;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Scripting;
using torneTec.SystemDesk.Core.Special;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export
{
    /// <summary>
    /// Provides functionality for executing A2L export scripts depending on the selected type of root
    /// </summary>
    internal class A2LExporter
    {

        /// <summary>
        /// Executes the A2L Export
        /// </summary>
        /// <param name="options">The export options.</param>
        /// <returns>True if the export was successful, otherwise false.</returns>
        public bool ExportA2LFile(IA2LExportOptions options)
        {
            // Declared outside the try so the finally block can remove the context even after an
            // early return or an exception; it stays null in silent mode, so nothing is removed
            // then.
            Core.MessageHelper.SubmittedMessageAdapter baseMessage = null;
            try
            {
                using (UserTransactionManager.CreateTransaction(
                    @"ExportA2LFile(VariableDescriptionServices)",
                    VariableDescriptionServices.Properties.Resources.ExportTransaction,
                    Core.Enumerations.UserTransactionType.OpenStack,
                    false,
                    false))
                {
                    // Interactive exports skip the option check entirely; only non-interactive
                    // ones can be rejected here, and only they can submit the invalid-options
                    // error message.
                    bool valid = options.Interactive || CheckA2LExportOptions(options);
                    if (!valid)
                    {
                        return false;
                    }

                    if (!options.SilentMode)
                    {
                        baseMessage = VariableDescriptionServicesMessages.InfoStatingASAP2ExportMessage().Submit();
                        // The context is set here and cleared in the finally block, so it spans
                        // only this one export call.
                        baseMessage.SetAsContext();
                    }


                    // This route is checked first, so when both a VEcuImplementation and an
                    // EcuConfiguration are set, only the merger runs.
                    if (options.VEcuImplementation != null)
                    {
                        return ExportA2LForVEcu(options);
                    }


                    if (options.EcuConfiguration != null)
                    {
                        return ExportA2LForEcuConfiguration(options);
                    }
                }

            }
            finally
            {
                baseMessage?.RemoveContext();
            }

            // Reached when neither a virtual ECU implementation nor an ECU configuration is set;
            // the transaction has already been disposed by then.
            return false;
        }

        /// <summary>
        /// The merger receives the whole options object, and its Merge result is returned unchanged
        /// as the export result.
        /// </summary>
        private static bool ExportA2LForVEcu(IA2LExportOptions options)
        {
            var vEcuA2LMerger = new VEcuA2LMerger(options);

            return vEcuA2LMerger.Merge();
        }

        /// <summary>
        /// Loads torneTec_A2L.py from the tools directory with the Bsw/Shared folder under the
        /// application root as the only extra path, then runs it and turns its messages into
        /// success or failure. If the script cannot be loaded, it returns false without submitting
        /// any message.
        /// </summary>
        private static bool ExportA2LForEcuConfiguration(IA2LExportOptions options)
        {
            var environment = ServiceProvider.TryGetService<IEnvironmentManager>();
            var scriptDir = GetA2lToolsDirectory();
            var engine = new A2LExportScriptEngine.A2LExportScriptEngine();
            var script = engine.LoadA2LExport(Path.Combine(scriptDir, "torneTec_A2L.py"), new List<string>() { Path.Combine(environment.ApplicationRoot, "Bsw", "Shared") });

            if (script == null)
            {
                return false;
            }

            // The file name is made absolute before execution, so the script input and the success
            // message both see the resolved path.
            options.A2LFileName = Helpers.GetAbsoluteFileName(options.A2LFileName);

            IA2LExportResult executionResult;

            // Both scopes are disposed right after the script call, so the modal-dialog allowance
            // and the disabled transaction creation cover only the script execution.
            using (AutomationFacadeComponentAccess.AutomationFacade.AllowAutomationUseWithModalExtraDialogUntilDispose())
            using (AutomationFacadeComponentAccess.AutomationFacade.DisableCreationOfUserTransactionsUntilDispose())
            {
                executionResult = engine.ExecuteA2LExport(script, new A2LExportScriptEngine.A2LExportInput(options, scriptDir), options);
            }

            // A null result and any error-severity message both count as failure, while warnings
            // alone still count as success. The unsuccessful message is submitted even in silent
            // mode.
            if (executionResult == null || executionResult.Messages.Any(x => x.Severity == MessageSeverity.Error))
            {
                VariableDescriptionServicesMessages.ExportUnsuccessfulA2LInfoMessage().Submit();
                return false;
            }

            if (!options.SilentMode)
            {
                VariableDescriptionServicesMessages.ExportSuccessfulA2LInfoMessage(options.A2LFileName).Submit();
            }

            return true;
        }

        /// <summary>
        /// Gets the A2l tools directory.
        /// </summary>
        /// <value>
        /// The A2l tools directory.
        /// </value>
        public static string GetA2lToolsDirectory()
        {
            // For example, an application root of C:\App yields C:\App\Tools\A2LGenerator; the
            // export route above also reads its script from this folder.
            var environment = ServiceProvider.TryGetService<IEnvironmentManager>();

            return Path.Combine(environment.ApplicationRoot, "Tools", "A2LGenerator");
        }

        /// <summary>
        /// Checks if an export into an A2L file is possible with the
        /// given options.
        /// </summary>
        /// <param name="options">The given options for the export.</param>
        /// <returns><c>True</c> if the export is possible, otherwise <c>false</c>.</returns>
        private bool CheckA2LExportOptions(IA2LExportOptions options)
        {
            // Options pass when Validate succeeds. They also pass when NoDataToWorkWith is the
            // only error code returned, because that code is tolerated here.
            var validationResult = options.ValidateReturnErrorCode();
            if (!options.Validate())
            {
                // For example, the codes {NoDataToWorkWith} give true and submit no message, while
                // {NoDataToWorkWith, NoA2LFileName} give false and one error message with a single
                // child for the file name.
                if (validationResult.Any(ve => ve != ValidationError.NoDataToWorkWith))
                {
                    var message = VariableDescriptionServicesMessages.InvalidExportOptionsErrorMessage();
                    foreach (var error in validationResult.Where(ve => ve != ValidationError.NoDataToWorkWith))
                    {
                        message.AddChild(VariableDescriptionServicesMessages.OptionsValidationMessage(GetErrorText(error)));
                    }

                    message.Submit();

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Converts the specific error code into a descriptive sentence
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <returns>The text that describes error</returns>
        private string GetErrorText(ValidationError errorCode)
        {
            // File-related texts get the option name as a prefix with no space, and name-related
            // ones with a space. NoError maps to an empty string, and any code not listed throws.
            switch (errorCode)
            {
                case ValidationError.NoError:
                    return string.Empty;
                case ValidationError.NoA2LFileName:
                    return "A2LFileName:" + Properties.Resources.Validate_FileNotSpecified;
                case ValidationError.NoTemplateFile:
                    return "A2LTemplateFile:" + Properties.Resources.Validate_FileNotSpecified;
                case ValidationError.NoExistingTemplateFile:
                    return "A2LTemplateFile:" + Properties.Resources.Validate_FileDoesNotExist;
                case ValidationError.A2lModuleNameConflict:
                    return "ModuleName: " + Properties.Resources.Validate_ASAP2KeywordConflict;
                case ValidationError.A2lProjectNameConflict:
                    return "ProjectName: " + Properties.Resources.Validate_ASAP2KeywordConflict;
                case ValidationError.NoDataToWorkWith:
                    return Properties.Resources.Validate_NoInternalVariablesSelected;
                case ValidationError.A2lModuleNameInvalid:
                    return "ModuleName: " + Properties.Resources.Validate_ASAP2InvalidIdentifier;
                case ValidationError.A2lProjectNameInvalid:
                    return "ProjectName: " + Properties.Resources.Validate_ASAP2InvalidIdentifier;
                case ValidationError.A2LFileAccessFailed:
                    return "A2LFileName:" + Properties.Resources.Validate_AccessToFileDenied;
                case ValidationError.IncorrectPath:
                    return "A2LFileName:" + Properties.Resources.Validate_InvalidPath;
                default:
                    throw new ArgumentOutOfRangeException("errorCode");
            }
        }
    }
}
