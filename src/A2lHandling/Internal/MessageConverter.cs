using System.Collections.Generic;
using torneTec.Common.MessageHandler;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using RawMessage = torneTec.SystemDesk.Core.RawMessage;
using Severity = torneTec.Common.MessageHandler.Severity;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal
{
	/// <summary>
	/// Class that handles the conversion of IMessage to RawMessage objects and vice versa.
	/// </summary>
	internal static class MessageConverter
	{
		/// <summary>
		/// Converts a A2lMessageList object to a RawMessage lists.
		/// </summary>
		/// <param name="baseMessages">The IMessage list from the A2LParser.</param>
		/// <returns>The resulting RawMessage list.</returns>
		internal static List<RawMessage> ConvertBaseMessagesToRawMessages(IReadOnlyList<BaseMessage> baseMessages)
		{
			// Each top-level message becomes one raw message, and its child tree is mirrored
			// beneath it.
			List<RawMessage> result = new List<RawMessage>();

			foreach (BaseMessage baseMessage in baseMessages)
			{
				RawMessage wrapperMessage = CreateWrapperMessage(baseMessage);
				result.Add(wrapperMessage);

				ConvertChildMessages(baseMessage, wrapperMessage);
			}

			return result;
		}

		/// <summary>
		/// Recursion depth follows the nesting depth of the parser's messages.
		/// </summary>
		private static void ConvertChildMessages(BaseMessage source, RawMessage destination)
		{
			foreach (BaseMessage baseMessage in source.Children)
			{
				RawMessage wrapperMessage = CreateWrapperMessage(baseMessage);
				destination.AddChild(wrapperMessage);
				ConvertChildMessages(baseMessage, wrapperMessage);
			}
		}

		/// <summary>
		/// Creates an Wrapper Message from an IMessage/BarKeeper object.
		/// </summary>
		/// <param name="resultMessage">The message that has the info</param>
		/// <returns>The created RawMessage.</returns>
		private static RawMessage CreateWrapperMessage(BaseMessage resultMessage)
		{
			RawMessage wrapperMessage = VariableDescriptionServicesMessages.A2lParserWrapperMessage();
			wrapperMessage.MainModuleNumber = resultMessage.MainModuleNumber;
			wrapperMessage.SubModuleNumber = resultMessage.SubModuleNumber;
			wrapperMessage.MessageCode = resultMessage.MessageCode;
			// Severities map one to one. An unlisted value leaves the severity that the wrapper
			// factory set.
			switch (resultMessage.Severity)
			{
				case Severity.None:
					wrapperMessage.Severity = Core.Severity.No_Severity;
					break;
				case Severity.Error:
					wrapperMessage.Severity = Core.Severity.Error;
					break;
				case Severity.FatalError:
					wrapperMessage.Severity = Core.Severity.Error_Fatal;
					break;
				case Severity.Info:
					wrapperMessage.Severity = Core.Severity.Info;
					break;
				case Severity.Warning:
					wrapperMessage.Severity = Core.Severity.Warning;
					break;
				case Severity.Step:
					wrapperMessage.Severity = Core.Severity.Step;
					break;
				case Severity.Verbose:
					wrapperMessage.Severity = Core.Severity.Verbose;
					break;
				case Severity.Debug:
					wrapperMessage.Severity = Core.Severity.Debug;
					break;
				default:
					break;
			}

			// Parameters are copied in order as plain values without links.
			foreach (IParameterListItem parameter in resultMessage.Parameters)
			{
				wrapperMessage.AddParameter(Core.Enumerations.LinkType.None, parameter.Value);
			}

			return wrapperMessage;
		}

	}
}
