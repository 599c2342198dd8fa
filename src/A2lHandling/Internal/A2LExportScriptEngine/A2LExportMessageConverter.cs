/*
 * Turns messages reported by the A2L export script into application messages. User-defined script
 * messages go to the export-specific message factories, chosen by severity and by whether the
 * message carries a parameter link. Every other message kind is left to the base converter, which
 * is given the module name used for these messages.
 */
using torneTec.SystemDesk.BswModuleAbstraction;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using MessageSeverity = torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.MessageSeverity;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.A2LExportScriptEngine
{
	internal class A2LExportMessageConverter : ScriptMessage2SdMessageConverter
	{
		private const string VariableDescriptionServicesModuleName = "VariableDescriptionServices";

		public A2LExportMessageConverter() : base(VariableDescriptionServicesModuleName)
		{
		}
		
		/// <summary>
		/// The three checks for a null ParameterLink come first, so messages without a link get the
		/// plain variants. Once those are ruled out, Info and Warning get the variants that include
		/// the parameter item, and everything else, including Error, falls through to the error
		/// variant with the parameter item.
		/// </summary>
		protected override torneTec.SystemDesk.Core.RawMessage CreateSingleSystemDeskMessage(torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.IBswModuleScriptMessage scriptMessage)
		{
			torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.UserDefinedBswModuleScriptMessage? bswMessage = scriptMessage as torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript.UserDefinedBswModuleScriptMessage;
			if (bswMessage is not null)
			{
				if (scriptMessage.Severity == MessageSeverity.Info && bswMessage.ParameterLink == null)
				{
					return VariableDescriptionServicesMessages.A2LExportInfoMessage(bswMessage.Message);
				}

				if (scriptMessage.Severity == MessageSeverity.Warning && bswMessage.ParameterLink == null)
				{
					return VariableDescriptionServicesMessages.A2LExportWarningMessage(bswMessage.Message);
				}

				if (scriptMessage.Severity == MessageSeverity.Error && bswMessage.ParameterLink == null)
				{
					return VariableDescriptionServicesMessages.A2LExportErrorMessage(bswMessage.Message);
				}

				if (scriptMessage.Severity == MessageSeverity.Info)
				{
					return VariableDescriptionServicesMessages.A2LExportInfoWithMessageParameterMessage(bswMessage.Message, GetParameterItem(bswMessage));
				}

				if (scriptMessage.Severity == MessageSeverity.Warning)
				{
					return VariableDescriptionServicesMessages.A2LExportWarningMessageWithMessageParameterMessage(bswMessage.Message, GetParameterItem(bswMessage));
				}

				return VariableDescriptionServicesMessages.A2LExportErrorMessageWithMessageParameterMessage(bswMessage.Message, GetParameterItem(bswMessage));
			}

			return base.CreateSingleSystemDeskMessage(scriptMessage);
		}
	}
}
