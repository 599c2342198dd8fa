/*
 * Builds the messages that the variable description services report, with one static factory per
 * message kind. Each private Create method calls RawMessage.CreateMessage with the source string
 * "VariableDescriptionServices", the constants 95 and 600, a message number and a severity, and
 * often a DialogFormat. The internal wrapper of the same name then adds that message's parameters
 * in a fixed order and returns the message. Plain text is added with LinkType.None, file paths
 * with LinkType.URL, and model elements with LinkType.Entity plus a display name from
 * ElementNameHelper. The class keeps no fields, so its factories can be called in any order.
 */
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using System;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// The class is not declared partial and has no fields, so every factory depends only on its
    /// arguments. Because it is internal, only code in the same assembly can build these messages.
    /// When adding a message, pick a number that no other Create method in this class already uses;
    /// the numbers run from 1 to 15 and from 1000 upward.
    /// </summary>
    internal class VariableDescriptionServicesMessages
    {
        #region A2L Export Messages

        /// <summary>
        /// This overload takes a ready-made ParameterLinkItem instead of a string, so a caller can
        /// attach a link of any LinkType. It gets message number 1102 and warning severity from the
        /// private Create method that the string overload further down also uses.
        /// </summary>
        internal static RawMessage A2LExportWarningMessageWithMessageParameterMessage(string messageText, ParameterLinkItem parameter)
        {
            // The message is created first so that the two parameters below attach to a message
            // that already carries its number and severity.
            RawMessage message = CreateA2LExportWarningMessageWithMessageParameterMessage();
            // The text goes first and the caller's item second, the same order the string overload
            // uses, so both overloads place their values at the same positions.
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            message.AddParameter(parameter);
            return message;
        }

        /// <summary>
        /// This error version mirrors the warning overload above but takes number 1103 and SevError
        /// from CreateA2LExportErrorMessageWithMessageParameterMessage. The second argument is
        /// added unchanged, whatever LinkType it was built with.
        /// </summary>
        internal static RawMessage A2LExportErrorMessageWithMessageParameterMessage(string messageText, ParameterLinkItem parameter)
        {
            RawMessage message = CreateA2LExportErrorMessageWithMessageParameterMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            // The caller's ParameterLinkItem is added as given, with no display-name lookup,
            // unlike the entity factories further down.
            message.AddParameter(parameter);
            return message;
        }

        /// <summary>
        /// This info version takes number 1101 and SevInfo from the Create method it shares with
        /// the string overload, so a message built either way carries the same number.
        /// </summary>
        internal static RawMessage A2LExportInfoWithMessageParameterMessage(string messageText, ParameterLinkItem parameter)
        {
            RawMessage message = CreateA2LExportInfoWithMessageParameterMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            message.AddParameter(parameter);
            return message;
        }

        #endregion
        #region VariableDescriptionServices.General

        /// <summary>
        /// Message 1 has error severity and omits the DialogFormat argument, so it uses the
        /// five-argument CreateMessage overload that the entity warnings below also use.
        /// </summary>
        private static RawMessage CreateGeneralExceptionMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1, Severity.SevError);
        }

        /// <summary>
        /// The caller's text becomes the single plain parameter, whatever it contains. The local is
        /// named msg because the parameter already takes the name message.
        /// </summary>
        internal static RawMessage GeneralExceptionMessage(string message)
        {
            var msg = CreateGeneralExceptionMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, message));
            return msg;
        }

        #endregion
        #region VariableDescriptionServices.SyncEcuConfigMessages

        /// <summary>
        /// Message 2 is a warning with no parameters. With nothing to add, the internal method
        /// builds it directly and needs no private Create companion.
        /// </summary>
        internal static RawMessage NoCIdentifierWarningMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 2, Severity.SevWarning);
        }

        private static RawMessage CreateAlreadyExistsIdentifierWarningMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 3, Severity.SevWarning);
        }

        /// <summary>
        /// Message 3 records the element name as plain text rather than as an entity link, so a
        /// caller needs only a string, not a model element.
        /// </summary>
        internal static RawMessage AlreadyExistsIdentifierWarningMessage(string elementName)
        {
            var msg = CreateAlreadyExistsIdentifierWarningMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, elementName));
            return msg;
        }

        private static RawMessage CreateInvocationErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 4, Severity.SevError);
        }

        /// <summary>
        /// Message 4 is an error whose only parameter is the caller's error text. It has no
        /// DialogFormat, the same as messages 1 to 3.
        /// </summary>
        internal static RawMessage InvocationErrorMessage(string errorMessage)
        {
            var msg = CreateInvocationErrorMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, errorMessage));
            return msg;
        }

        #endregion
        #region VariableDescriptionServices.DetectEndiannessMessages

        /// <summary>
        /// Message 5 pairs SevQuestion with DialogYesNo, one of two question messages in this
        /// class; 1041 is the other. Message 1116 also uses DialogYesNo but with warning severity.
        /// </summary>
        internal static RawMessage SyncEcuConfigQuestionMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 5, Severity.SevQuestion, DialogFormat.DialogYesNo);
        }
        #endregion
        #region Calprm messages

        private static RawMessage CreateA2lSymbolLinkCustomPatternForCompositeNotSupported()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 10, Severity.SevWarning);
        }

        /// <summary>
        /// Message 10 is a warning that names one element as an entity link.
        /// ElementNameHelper.GetMessageInfos supplies the display name through its first out value;
        /// the second out value is discarded.
        /// </summary>
        internal static RawMessage A2lSymbolLinkCustomPatternForCompositeNotSupported(IBaseElement dataElement)
        {
            var msg = CreateA2lSymbolLinkCustomPatternForCompositeNotSupported();
            // The lookup must run before AddParameter because its out value is the label passed
            // with the element on the next line.
            ElementNameHelper.GetMessageInfos(dataElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, dataElement, displayName);
            return msg;
        }

        private static RawMessage CreateCalprmAxisLocalParameterRefMissing()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 11, Severity.SevWarning);
        }

        /// <summary>
        /// Message 11 has the same shape as message 10: one element added as LinkType.Entity with a
        /// display name looked up from that same element.
        /// </summary>
        internal static RawMessage CalprmAxisLocalParameterRefMissing(IBaseElement param)
        {
            var msg = CreateCalprmAxisLocalParameterRefMissing();
            ElementNameHelper.GetMessageInfos(param, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, param, displayName);
            return msg;
        }

        private static RawMessage CreateA2lSymbolLinkCustomPatternAndOffsetNotSupported()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 12, Severity.SevWarning);
        }

        /// <summary>
        /// Message 12 is a warning for one element, built the same way as messages 10 and 11.
        /// </summary>
        internal static RawMessage A2lSymbolLinkCustomPatternAndOffsetNotSupported(IBaseElement element)
        {
            var msg = CreateA2lSymbolLinkCustomPatternAndOffsetNotSupported();
            ElementNameHelper.GetMessageInfos(element, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, element, displayName);
            return msg;
        }

        private static RawMessage CreateA2lSymbolLinkOffsetForCompositeNotSupported()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 13, Severity.SevWarning);
        }

        /// <summary>
        /// Message 13 follows the pattern of messages 10 to 12: one entity parameter, warning
        /// severity and no DialogFormat argument.
        /// </summary>
        internal static RawMessage A2lSymbolLinkOffsetForCompositeNotSupported(IBaseElement dataElement)
        {
            var msg = CreateA2lSymbolLinkOffsetForCompositeNotSupported();
            ElementNameHelper.GetMessageInfos(dataElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, dataElement, displayName);
            return msg;
        }

        private static RawMessage CreateMcDataGenerationMissingIdtAtSubElement()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 14, Severity.SevWarning);
        }

        /// <summary>
        /// Message 14 carries two entity parameters: the sub element first, then the data element
        /// that contains it. The order matters because parameters are positional.
        /// </summary>
        internal static RawMessage McDataGenerationMissingIdtAtSubElement(IBaseElement subElement, IBaseElement dataElement)
        {
            var msg = CreateMcDataGenerationMissingIdtAtSubElement();
            ElementNameHelper.GetMessageInfos(subElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, subElement, displayName);
            ElementNameHelper.GetMessageInfos(dataElement, out displayName, out _);
            msg.AddParameter(LinkType.Entity, dataElement, displayName);
            return msg;
        }

        private static RawMessage CreateMcDataGenerationMissingIdt()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 15, Severity.SevWarning);
        }

        /// <summary>
        /// Message 15 is the single-element version of message 14 and adds only the data element.
        /// </summary>
        internal static RawMessage McDataGenerationMissingIdt(IBaseElement dataElement)
        {
            var msg = CreateMcDataGenerationMissingIdt();
            ElementNameHelper.GetMessageInfos(dataElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, dataElement, displayName);
            return msg;
        }
        #endregion

        #region VariableDescriptionServices.MCSupport

        /// <summary>
        /// Message 1000 starts the numbering for this region. It is an error with
        /// DialogFormat.DialogNone and no parameters.
        /// </summary>
        internal static RawMessage ErrConnectToDataRawMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1000, Severity.SevError, DialogFormat.DialogNone);
        }

        private static RawMessage CreateErrConverterNoFilterDefinedMessage()
        {
            // Message 1001 uses DialogOKNeverShowAgain, unlike the plain DialogOK of most other
            // errors here.
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1001, Severity.SevError, DialogFormat.DialogOKNeverShowAgain);
        }

        /// <summary>
        /// The import or export type is added as plain text. The parameter name starts with a
        /// capital letter and is used here exactly as declared.
        /// </summary>
        internal static RawMessage ErrConverterNoFilterDefinedMessage(String ImportExportType)
        {
            RawMessage message = CreateErrConverterNoFilterDefinedMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, ImportExportType));
            return message;
        }

        private static RawMessage CreateErrConverterNotDefinedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1002, Severity.SevError, DialogFormat.DialogOKNeverShowAgain);
        }

        /// <summary>
        /// Message 1002 has the same shape as 1001: an error with DialogOKNeverShowAgain and one
        /// plain-text parameter for the import or export type.
        /// </summary>
        internal static RawMessage ErrConverterNotDefinedMessage(String ImportExportType)
        {
            RawMessage message = CreateErrConverterNotDefinedMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, ImportExportType));
            return message;
        }

        private static RawMessage CreateErrConverterNotUniqueMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1003, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1003 differs from 1001 and 1002 only in using DialogOK, so this dialog cannot be
        /// turned off the way those two can.
        /// </summary>
        internal static RawMessage ErrConverterNotUniqueMessage(String ImportExportType)
        {
            RawMessage message = CreateErrConverterNotUniqueMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, ImportExportType));
            return message;
        }

        private static RawMessage CreateUnknownErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1004, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1004 is an error with DialogOK that wraps any caller text as its single plain
        /// parameter.
        /// </summary>
        internal static RawMessage UnknownErrorMessage(String message)
        {
            RawMessage msg = CreateUnknownErrorMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, message));
            return msg;
        }

        private static RawMessage CreateInfoMapFileParserStartedMessage()
        {
            // Message 1006 is an info message with DialogOKCancelNeverShowAgain, so its dialog
            // format offers Cancel as well as OK.
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1006, Severity.SevInfo, DialogFormat.DialogOKCancelNeverShowAgain);
        }

        /// <summary>
        /// The path is added as LinkType.None, not LinkType.URL as most file names in this class
        /// are. The path comes first and the type second.
        /// </summary>
        internal static RawMessage InfoMapFileParserStartedMessage(String path, String type)
        {
            RawMessage message = CreateInfoMapFileParserStartedMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, path));
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, type));
            return message;
        }

        private static RawMessage CreateInfoMapFileParserFinishedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1007, Severity.SevInfo, DialogFormat.DialogNone);
        }

        /// <summary>
        /// Message 1007 takes the symbol count as a string, so the caller formats the number. For
        /// example, a count of 42 is passed as "42".
        /// </summary>
        internal static RawMessage InfoMapFileParserFinishedMessage(String numSymbols)
        {
            RawMessage message = CreateInfoMapFileParserFinishedMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, numSymbols));
            return message;
        }

        /// <summary>
        /// Message 1008 is an error with DialogNone and no parameters, so it names no file or
        /// symbol.
        /// </summary>
        internal static RawMessage ErrMapFileParserNotMatchMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1008, Severity.SevError, DialogFormat.DialogNone);
        }

        /// <summary>
        /// Message 1009 is an error with DialogOK and no parameters.
        /// </summary>
        internal static RawMessage ErrLicenseNotAvailableMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1009, Severity.SevError, DialogFormat.DialogOK);
        }

        private static RawMessage CreateWarCouldNotImportA2LTemplateWarningMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1010, Severity.SevWarning, DialogFormat.DialogOKCancelNeverShowAgain);
        }

        /// <summary>
        /// Message 1010 is a warning with DialogOKCancelNeverShowAgain. The template path is added
        /// as LinkType.URL.
        /// </summary>
        internal static RawMessage WarCouldNotImportA2LTemplateWarningMessage(String A2LTemplatePath)
        {
            RawMessage message = CreateWarCouldNotImportA2LTemplateWarningMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.URL, A2LTemplatePath));
            return message;
        }

        private static RawMessage CreateFileAccessErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1011, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1011 is an error that carries the file name as a URL link, the same as the other
        /// file-related messages here.
        /// </summary>
        internal static RawMessage FileAccessErrorMessage(String fileName)
        {
            RawMessage message = CreateFileAccessErrorMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.URL, fileName));
            return message;
        }

        private static RawMessage CreateErrVariableDescriptionActivateMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1012, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1012 is an error with one plain-text parameter, the variable description name
        /// the caller passes.
        /// </summary>
        internal static RawMessage ErrVariableDescriptionActivateMessage(String VariableDescription)
        {
            RawMessage message = CreateErrVariableDescriptionActivateMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, VariableDescription));
            return message;
        }

        private static RawMessage CreateWarAddressInformationUncompletedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1013, Severity.SevWarning, DialogFormat.DialogOKCancelNeverShowAgain);
        }

        /// <summary>
        /// Message 1013 is a warning with DialogOKCancelNeverShowAgain and two plain parameters:
        /// the variable name first, then the symbol name.
        /// </summary>
        internal static RawMessage WarAddressInformationUncompletedMessage(String variableName, String symbolName)
        {
            RawMessage message = CreateWarAddressInformationUncompletedMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, variableName));
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, symbolName));
            return message;
        }

        private static RawMessage CreateInfoImportingA2LFileMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1014, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1014 is an info message with DialogOK and the A2L file name added as
        /// LinkType.URL.
        /// </summary>
        internal static RawMessage InfoImportingA2LFileMessage(String fileName)
        {
            RawMessage message = CreateInfoImportingA2LFileMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.URL, fileName));
            return message;
        }

        /// <summary>
        /// Message 1015 is an error with no parameters, so the message itself holds no file name.
        /// </summary>
        internal static RawMessage ErrFileNotExistMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1015, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1016 is an info message with DialogOK and no parameters.
        /// </summary>
        internal static RawMessage InfoStatingASAP2ExportMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1016, Severity.SevInfo, DialogFormat.DialogOK);
        }

        private static RawMessage CreateErrA2lExportFailedTemplateFileDoesNotExistMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1017, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1017 is an error with DialogOK; the missing template's file name is its only
        /// parameter, added as a URL.
        /// </summary>
        internal static RawMessage ErrA2lExportFailedTemplateFileDoesNotExistMessage(String fileName)
        {
            RawMessage message = CreateErrA2lExportFailedTemplateFileDoesNotExistMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.URL, fileName));
            return message;
        }

        private static RawMessage CreateInfoImportingTemplateFileMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1018, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1018 is an info message with one URL parameter, the template file name.
        /// </summary>
        internal static RawMessage InfoImportingTemplateFileMessage(String fileName)
        {
            RawMessage message = CreateInfoImportingTemplateFileMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.URL, fileName));
            return message;
        }

        /// <summary>
        /// Message 1019 is an error with no parameters, so it names no template file.
        /// </summary>
        internal static RawMessage ErrImportingTemplateFileFailedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1019, Severity.SevError, DialogFormat.DialogOK);
        }

        private static RawMessage CreateInfoAddingInternalVariablesMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1020, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1020 is an info message that links to the component as an entity, with the
        /// display name looked up first.
        /// </summary>
        internal static RawMessage InfoAddingInternalVariablesMessage(IBaseElement component)
        {
            RawMessage msg = CreateInfoAddingInternalVariablesMessage();
            ElementNameHelper.GetMessageInfos(component, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, component, displayName);
            return msg;
        }

        private static RawMessage CreateInfoExportingASAP2FileMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1021, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1021 is an info message whose single parameter is the output file name, added as
        /// LinkType.URL.
        /// </summary>
        internal static RawMessage InfoExportingASAP2FileMessage(String fileName)
        {
            RawMessage message = CreateInfoExportingASAP2FileMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.URL, fileName));
            return message;
        }

        /// <summary>
        /// Message 1022 is an info message with DialogOK and no parameters.
        /// </summary>
        internal static RawMessage InfoUpdatingAddressInfoMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1022, Severity.SevInfo, DialogFormat.DialogOK);
        }

        private static RawMessage CreateInfoAddressUpdateMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1023, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1023 takes two counts as strings, the updated count first and the total second.
        /// For example, 5 of 12 symbols updated gives "5" then "12".
        /// </summary>
        internal static RawMessage InfoAddressUpdateMessage(String numAddressUpdate, String numSymbols)
        {
            RawMessage message = CreateInfoAddressUpdateMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, numAddressUpdate));
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, numSymbols));
            return message;
        }

        private static RawMessage CreateInfoVariablelAddressUpdatedMessage()
        {
            // Message 1024 uses DialogOKNeverShowAgain, so this info dialog can be turned off.
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1024, Severity.SevInfo, DialogFormat.DialogOKNeverShowAgain);
        }

        /// <summary>
        /// The variable name comes first, then the address. The address is a string, so its format
        /// (hex or decimal) is set by the caller.
        /// </summary>
        internal static RawMessage InfoVariablelAddressUpdatedMessage(String name, String address)
        {
            RawMessage message = CreateInfoVariablelAddressUpdatedMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, name));
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, address));
            return message;
        }

        /// <summary>
        /// Message 1025 is an info message with DialogOK and no parameters.
        /// </summary>
        internal static RawMessage InfoCreatingNewVariableDescriptionMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1025, Severity.SevInfo, DialogFormat.DialogOK);
        }

        private static RawMessage CreateInfoSymbolAddressNotFoundMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1026, Severity.SevInfo, DialogFormat.DialogOKNeverShowAgain);
        }

        /// <summary>
        /// Message 1026 has SevInfo severity with DialogOKNeverShowAgain and carries the symbol
        /// name as plain text.
        /// </summary>
        internal static RawMessage InfoSymbolAddressNotFoundMessage(String name)
        {
            RawMessage message = CreateInfoSymbolAddressNotFoundMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, name));
            return message;
        }

        private static RawMessage CreateErrMapFileParsingFailedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1027, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1027 is an error with DialogOK; the map file name is added as a URL link.
        /// </summary>
        internal static RawMessage ErrMapFileParsingFailedMessage(String mapFileName)
        {
            RawMessage message = CreateErrMapFileParsingFailedMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.URL, mapFileName));
            return message;
        }

        private static RawMessage CreateErrInvalidRegKeyMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1028, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1028 is an error with DialogOK and the registry key added as plain text.
        /// </summary>
        internal static RawMessage ErrInvalidRegKeyMessage(String regKey)
        {
            RawMessage message = CreateErrInvalidRegKeyMessage();
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, regKey));
            return message;
        }

        /// <summary>
        /// Message 1029 is an info message with DialogOK and no parameters.
        /// </summary>
        internal static RawMessage MergingInternalVariablesInfoMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1029, Severity.SevInfo, DialogFormat.DialogOK);
        }

        private static RawMessage CreateA2lExportFailedPathDoesNotExistErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1030, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1030 is an error whose only parameter is the file path, added as LinkType.URL.
        /// </summary>
        internal static RawMessage A2lExportFailedPathDoesNotExistErrorMessage(String filePath)
        {
            var msg = CreateA2lExportFailedPathDoesNotExistErrorMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.URL, filePath));
            return msg;
        }

        /// <summary>
        /// Message 1031 is an error with DialogOK and no parameters, so the message itself does not
        /// say which option failed.
        /// </summary>
        internal static RawMessage InvalidExportOptionsErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1031, Severity.SevError, DialogFormat.DialogOK);
        }

        private static RawMessage CreateOptionsValidationMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1032, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1032 has SevInfo severity even though its parameter is named errorText. The text
        /// is added as plain text.
        /// </summary>
        internal static RawMessage OptionsValidationMessage(String errorText)
        {
            var msg = CreateOptionsValidationMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, errorText));
            return msg;
        }

        private static RawMessage CreateExceptionTraceMessage()
        {
            // Message 1033 is a trace with DialogOKNeverShowAgain. Message 1035 below also uses
            // SevTrace.
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1033, Severity.SevTrace, DialogFormat.DialogOKNeverShowAgain);
        }

        /// <summary>
        /// The HRESULT arrives already converted to a string and is added before the stack trace.
        /// Both are plain text.
        /// </summary>
        internal static RawMessage ExceptionTraceMessage(String hresult, String stacktrace)
        {
            var msg = CreateExceptionTraceMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, hresult));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, stacktrace));
            return msg;
        }

        private static RawMessage CreateTraceMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1035, Severity.SevTrace, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1035 is a trace with DialogOK and one plain-text parameter.
        /// </summary>
        internal static RawMessage TraceMessage(String text)
        {
            var msg = CreateTraceMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, text));
            return msg;
        }

        /// <summary>
        /// Message 1036 is an error with DialogOK and no parameters. The per-item details go in
        /// 1037 messages.
        /// </summary>
        internal static RawMessage VarDescValidationErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1036, Severity.SevError, DialogFormat.DialogOK);
        }

        private static RawMessage CreateValidationDetailErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1037, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1037 is an error with two plain parameters: the property name first, then the
        /// reason.
        /// </summary>
        internal static RawMessage ValidationDetailErrorMessage(String property, String reason)
        {
            var msg = CreateValidationDetailErrorMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, property));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, reason));
            return msg;
        }

        private static RawMessage CreateA2lExportFailedExceptionErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1038, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1038 is an error whose single parameter is the exception text, already turned
        /// into a string by the caller.
        /// </summary>
        internal static RawMessage A2lExportFailedExceptionErrorMessage(String exception)
        {
            var msg = CreateA2lExportFailedExceptionErrorMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, exception));
            return msg;
        }

        /// <summary>
        /// Message 1039 is a warning built without a DialogFormat argument and with no parameters.
        /// </summary>
        internal static RawMessage DescriptionOfItemsWereModifiedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1039, Severity.SevWarning);
        }

        private static RawMessage CreateDescriptionModifiedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1040, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1040 is an info message with DialogOK. The item name is added before the item
        /// type.
        /// </summary>
        internal static RawMessage DescriptionModifiedMessage(String itemName, String itemType)
        {
            var msg = CreateDescriptionModifiedMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, itemName));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, itemType));
            return msg;
        }

        private static RawMessage CreateAskFileOverwriteMessage()
        {
            // Message 1041 is the second SevQuestion message, with DialogYesNo the same as message
            // 5.
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1041, Severity.SevQuestion, DialogFormat.DialogYesNo);
        }

        /// <summary>
        /// The path to be overwritten is added as a URL link. The parameter keeps its capitalised
        /// name as declared.
        /// </summary>
        internal static RawMessage AskFileOverwriteMessage(String FilePath)
        {
            var msg = CreateAskFileOverwriteMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.URL, FilePath));
            return msg;
        }

        private static RawMessage CreateMissingInternalBehaviorForMcSupportDataGenerationMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1043, Severity.SevError, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1043 is an error that links to the implementation element, with its display name
        /// looked up first.
        /// </summary>
        internal static RawMessage MissingInternalBehaviorForMcSupportDataGenerationMessage(IBaseElement implementation)
        {
            var msg = CreateMissingInternalBehaviorForMcSupportDataGenerationMessage();
            ElementNameHelper.GetMessageInfos(implementation, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, implementation, displayName);
            return msg;
        }

        private static RawMessage CreateInfoGeneratingMcSupportDataMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1044, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1044 is an info message with the same single-entity shape as 1043.
        /// </summary>
        internal static RawMessage InfoGeneratingMcSupportDataMessage(IBaseElement implementation)
        {
            var msg = CreateInfoGeneratingMcSupportDataMessage();
            ElementNameHelper.GetMessageInfos(implementation, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, implementation, displayName);
            return msg;
        }

        private static RawMessage CreateMultipleFlatInstanceDescriptorsForDataElement()
        {
            // Message 1045 is a warning that also sets DialogOK, unlike most warnings further
            // down, which omit the DialogFormat argument.
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1045, Severity.SevWarning, DialogFormat.DialogOK);
        }

        /// <summary>
        /// The data element is added first and the flat instance descriptor second. displayName is
        /// reused and refilled by the second lookup before it is read.
        /// </summary>
        internal static RawMessage MultipleFlatInstanceDescriptorsForDataElement(IBaseElement dataElement, IBaseElement flatInstanceDescriptor)
        {
            var msg = CreateMultipleFlatInstanceDescriptorsForDataElement();
            ElementNameHelper.GetMessageInfos(dataElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, dataElement, displayName);
            ElementNameHelper.GetMessageInfos(flatInstanceDescriptor, out displayName, out _);
            msg.AddParameter(LinkType.Entity, flatInstanceDescriptor, displayName);
            return msg;
        }

        private static RawMessage CreateInvalidA2lSymbolLinkCustomStringAttribute()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1046, Severity.SevError);
        }

        /// <summary>
        /// Message 1046 is an error without a DialogFormat argument, with the data element as its
        /// only entity parameter.
        /// </summary>
        internal static RawMessage InvalidA2lSymbolLinkCustomStringAttribute(IBaseElement dataElement)
        {
            var msg = CreateInvalidA2lSymbolLinkCustomStringAttribute();
            ElementNameHelper.GetMessageInfos(dataElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, dataElement, displayName);
            return msg;
        }

        private static RawMessage CreateA2lSymbolLinkCustomStringAttributeOffsetNotSupported()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1047, Severity.SevError);
        }

        /// <summary>
        /// Message 1047 is an error with the same shape as 1046.
        /// </summary>
        internal static RawMessage A2lSymbolLinkCustomStringAttributeOffsetNotSupported(IBaseElement dataElement)
        {
            var msg = CreateA2lSymbolLinkCustomStringAttributeOffsetNotSupported();
            ElementNameHelper.GetMessageInfos(dataElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, dataElement, displayName);
            return msg;
        }

        /// <summary>
        /// Message 1048 is an error with DialogOK and no parameters.
        /// </summary>
        internal static RawMessage ErrorA2LFileParser()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1048, Severity.SevError, DialogFormat.DialogOK);
        }

        private static RawMessage CreateInfoImportingA2LFileIntoInternalBehaviorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1049, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1049 mixes link types: the file name goes in as LinkType.URL, then the internal
        /// behavior as LinkType.Entity with its looked-up display name.
        /// </summary>
        internal static RawMessage InfoImportingA2LFileIntoInternalBehaviorMessage(String fileName, IInternalBehavior internalBehavior)
        {
            var msg = CreateInfoImportingA2LFileIntoInternalBehaviorMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.URL, fileName));
            ElementNameHelper.GetMessageInfos(internalBehavior, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, internalBehavior, displayName);
            return msg;
        }

        /// <summary>
        /// Message 1050 is an info message with DialogOK and no parameters.
        /// </summary>
        internal static RawMessage InfoDeletingStaticMemoriesMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1050, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1051 is an info message with DialogOK and no parameters, numbered right after
        /// 1050.
        /// </summary>
        internal static RawMessage InfoDeletingConstMemoriesMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1051, Severity.SevInfo, DialogFormat.DialogOK);
        }

        private static RawMessage CreateInfoDeletingA2LPackageMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1052, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1052 takes the package path as plain text, not as an entity link.
        /// </summary>
        internal static RawMessage InfoDeletingA2LPackageMessage(String packagePathName)
        {
            var msg = CreateInfoDeletingA2LPackageMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, packagePathName));
            return msg;
        }

        private static RawMessage CreateInfoCreatingA2LPackageMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1053, Severity.SevInfo, DialogFormat.DialogOK);
        }

        /// <summary>
        /// Message 1053 names the same kind of package as 1052 but as a typed IARPackage. It is
        /// added as an entity link with its display name.
        /// </summary>
        internal static RawMessage InfoCreatingA2LPackageMessage(IARPackage a2LVariablesPackage)
        {
            var msg = CreateInfoCreatingA2LPackageMessage();
            ElementNameHelper.GetMessageInfos(a2LVariablesPackage, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, a2LVariablesPackage, displayName);
            return msg;
        }

        private static RawMessage CreateWarningCreatingElementMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1054, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1054 is a warning with no DialogFormat argument; the A2L element name is added
        /// as plain text.
        /// </summary>
        internal static RawMessage WarningCreatingElementMessage(String a2LElementName)
        {
            var msg = CreateWarningCreatingElementMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LElementName));
            return msg;
        }

        private static RawMessage CreateWarningCreatingElementAlreadyExistMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1055, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1055 has the same shape as 1054, one plain-text A2L element name.
        /// </summary>
        internal static RawMessage WarningCreatingElementAlreadyExistMessage(String a2LElementName)
        {
            var msg = CreateWarningCreatingElementAlreadyExistMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LElementName));
            return msg;
        }

        private static RawMessage CreateWarningSettingPropertyMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1056, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1056 carries four parameters in this order: A2L element name, value, AUTOSAR
        /// element as an entity, then property name. The property name comes after the entity, not
        /// next to the value.
        /// </summary>
        internal static RawMessage WarningSettingPropertyMessage(String a2LElementName, String value, IBaseElement autosarElement, String propertyName)
        {
            var msg = CreateWarningSettingPropertyMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LElementName));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, value));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, propertyName));
            return msg;
        }

        private static RawMessage CreateWarningCharacteristicTypeNotSupportedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1057, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1057 has three parameters: the characteristic name, then its type as text, then
        /// the parameter data prototype as an entity.
        /// </summary>
        internal static RawMessage WarningCharacteristicTypeNotSupportedMessage(String characteristicName, String characteristicType, IParameterDataPrototype autosarElement)
        {
            var msg = CreateWarningCharacteristicTypeNotSupportedMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, characteristicName));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, characteristicType));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        private static RawMessage CreateWarningAxisDescrTypeNotSupportedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1058, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1058 has the same three-parameter layout and types as 1057 but its own number.
        /// </summary>
        internal static RawMessage WarningAxisDescrTypeNotSupportedMessage(String characteristicName, String characteristicType, IParameterDataPrototype autosarElement)
        {
            var msg = CreateWarningAxisDescrTypeNotSupportedMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, characteristicName));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, characteristicType));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        private static RawMessage CreateWarningSetMatrixDimMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1059, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1059 has two parameters: the A2L characteristic name as text, then the parameter
        /// data prototype as an entity.
        /// </summary>
        internal static RawMessage WarningSetMatrixDimMessage(String a2lCharacteristicName, IParameterDataPrototype autosarElement)
        {
            var msg = CreateWarningSetMatrixDimMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lCharacteristicName));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        /// <summary>
        /// Message 1061 is a warning with no parameters.
        /// </summary>
        internal static RawMessage WarningDataTypeFloat16NotSupportedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1061, Severity.SevWarning);
        }

        private static RawMessage CreateWarningNoCoeffsLinearMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1062, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1062 adds the A2L computation method name as text, then the ICompuMethod as an
        /// entity link.
        /// </summary>
        internal static RawMessage WarningNoCoeffsLinearMessage(String a2lCompuMethodName, ICompuMethod autosarElement)
        {
            var msg = CreateWarningNoCoeffsLinearMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lCompuMethodName));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        private static RawMessage CreateWarningNoCoeffsMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1063, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1063 has the same two-parameter layout as 1062.
        /// </summary>
        internal static RawMessage WarningNoCoeffsMessage(String a2lCompuMethodName, ICompuMethod autosarElement)
        {
            var msg = CreateWarningNoCoeffsMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lCompuMethodName));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        private static RawMessage CreateWarningUnsupportedRecordLayoutAddressTypeMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1064, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1064 has three parameters: the record layout name, the address type as text,
        /// then the ISwRecordLayout as an entity.
        /// </summary>
        internal static RawMessage WarningUnsupportedRecordLayoutAddressTypeMessage(String a2lRecordLayoutName, String a2LRecordLayoutAddressType, ISwRecordLayout autosarElement)
        {
            var msg = CreateWarningUnsupportedRecordLayoutAddressTypeMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lRecordLayoutName));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LRecordLayoutAddressType));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        private static RawMessage CreateWarningRecordLayoutWithoutFunctionValuesMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1065, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1065 adds the record layout name, then the characteristic name, then the record
        /// layout element as an entity.
        /// </summary>
        internal static RawMessage WarningRecordLayoutWithoutFunctionValuesMessage(String a2lRecordLayoutName, String a2LCharacteristicName, ISwRecordLayout autosarElement)
        {
            var msg = CreateWarningRecordLayoutWithoutFunctionValuesMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lRecordLayoutName));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LCharacteristicName));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        private static RawMessage CreateWarningUnsupportedRecordLayoutTypeMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1066, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1066 follows the 1064 layout, with the record layout type string in second
        /// place.
        /// </summary>
        internal static RawMessage WarningUnsupportedRecordLayoutTypeMessage(String a2lRecordLayoutName, String a2LRecordLayoutType, ISwRecordLayout autosarElement)
        {
            var msg = CreateWarningUnsupportedRecordLayoutTypeMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lRecordLayoutName));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LRecordLayoutType));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }
        private static RawMessage CreateWarningUnsupportedRecordLayoutIndexModeMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1067, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1067 follows the same layout, with the index mode string in second place.
        /// </summary>
        internal static RawMessage WarningUnsupportedRecordLayoutIndexModeMessage(String a2lRecordLayoutName, String a2LRecordLayoutIndexMode, ISwRecordLayout autosarElement)
        {
            var msg = CreateWarningUnsupportedRecordLayoutIndexModeMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lRecordLayoutName));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LRecordLayoutIndexMode));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        private static RawMessage CreateWarningIncompatibleCalibrationAccessMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1068, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1068 adds the A2L axis points name as text, then the parameter data prototype as
        /// an entity.
        /// </summary>
        internal static RawMessage WarningIncompatibleCalibrationAccessMessage(String a2lAxisPtsName, IParameterDataPrototype autosarElement)
        {
            var msg = CreateWarningIncompatibleCalibrationAccessMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lAxisPtsName));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        private static RawMessage CreateWarningA2LKeywordIsNotSupportedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1069, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1069 has two plain parameters: the keyword first, then the name of the A2L
        /// element that uses it.
        /// </summary>
        internal static RawMessage WarningA2LKeywordIsNotSupportedMessage(String a2LKeyword, String a2LElementName)
        {
            var msg = CreateWarningA2LKeywordIsNotSupportedMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LKeyword));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LElementName));
            return msg;
        }

        private static RawMessage CreateWarningNoCompuTabRefMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1070, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1070 has three parameters: the computation table reference, the computation
        /// method name, then the ICompuMethod as an entity.
        /// </summary>
        internal static RawMessage WarningNoCompuTabRefMessage(String a2LCompuTabRef, String a2lCompuMethodName, ICompuMethod compuMethod)
        {
            var msg = CreateWarningNoCompuTabRefMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LCompuTabRef));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lCompuMethodName));
            ElementNameHelper.GetMessageInfos(compuMethod, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, compuMethod, displayName);
            return msg;
        }

        private static RawMessage CreateWarningDefaultValueNumericAndDefaultValueMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1071, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1071 adds the computation table name as text, then the ICompuMethod as an
        /// entity.
        /// </summary>
        internal static RawMessage WarningDefaultValueNumericAndDefaultValueMessage(String a2LCompuTab, ICompuMethod compuMethod)
        {
            var msg = CreateWarningDefaultValueNumericAndDefaultValueMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LCompuTab));
            ElementNameHelper.GetMessageInfos(compuMethod, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, compuMethod, displayName);
            return msg;
        }

        private static RawMessage CreateErrorImportA2LElementMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1083, Severity.SevError);
        }

        /// <summary>
        /// Message 1083 is an error without a DialogFormat argument; the A2L element is identified
        /// only by the string given.
        /// </summary>
        internal static RawMessage ErrorImportA2LElementMessage(String a2LElement)
        {
            var msg = CreateErrorImportA2LElementMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LElement));
            return msg;
        }

        private static RawMessage CreateWarningSettingSwGenericAxisParameterMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1084, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1084 adds two entities: the axis parameter type first, then the axis parameter.
        /// displayName is refilled between the two lookups.
        /// </summary>
        internal static RawMessage WarningSettingSwGenericAxisParameterMessage(ISwGenericAxisParamType swGenericAxisParamType, ISwGenericAxisParam swGenericAxisParam)
        {
            var msg = CreateWarningSettingSwGenericAxisParameterMessage();
            ElementNameHelper.GetMessageInfos(swGenericAxisParamType, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, swGenericAxisParamType, displayName);
            ElementNameHelper.GetMessageInfos(swGenericAxisParam, out displayName, out _);
            msg.AddParameter(LinkType.Entity, swGenericAxisParam, displayName);
            return msg;
        }

        private static RawMessage CreateWarningCategoryNotSupportedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1089, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1089 adds the category string first, then the implementation data type as an
        /// entity.
        /// </summary>
        internal static RawMessage WarningCategoryNotSupportedMessage(String category, IImplementationDataType implementationDataType)
        {
            var msg = CreateWarningCategoryNotSupportedMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, category));
            ElementNameHelper.GetMessageInfos(implementationDataType, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, implementationDataType, displayName);
            return msg;
        }

        private static RawMessage CreateWarningA2LRecordLayoutHasNoFunctionValuesMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1091, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1091 is a warning with only the record layout name as plain text, so no model
        /// element is linked.
        /// </summary>
        internal static RawMessage WarningA2LRecordLayoutHasNoFunctionValuesMessage(String a2LRecordLayout)
        {
            var msg = CreateWarningA2LRecordLayoutHasNoFunctionValuesMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LRecordLayout));
            return msg;
        }

        private static RawMessage CreateWarningCuboidIsNotSupportedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1092, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1092 takes the characteristic name and an int count of axis descriptions.
        /// </summary>
        internal static RawMessage WarningCuboidIsNotSupportedMessage(String a2LCharacteristic, int axisDescriptionsCount)
        {
            var msg = CreateWarningCuboidIsNotSupportedMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LCharacteristic));
            // The int is passed straight to ParameterLinkItem.Create with LinkType.None. It is the
            // only non-string value in this class added that way, so the caller need not format
            // it.
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, axisDescriptionsCount));
            return msg;
        }

        /// <summary>
        /// Message 1093 is an info message with no DialogFormat argument and no parameters.
        /// </summary>
        internal static RawMessage ExportFinishedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1093, Severity.SevInfo);
        }

        private static RawMessage CreateA2LMergerErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1094, Severity.SevError, DialogFormat.DialogNone);
        }

        /// <summary>
        /// Message 1094 is an error with DialogNone. The file goes in as a URL first, then the
        /// text.
        /// </summary>
        internal static RawMessage A2LMergerErrorMessage(string file, string message)
        {
            RawMessage msg = CreateA2LMergerErrorMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.URL, file));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, message));
            return msg;
        }

        private static RawMessage CreateA2LMergerWarningMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1095, Severity.SevWarning, DialogFormat.DialogNone);
        }

        /// <summary>
        /// Message 1095 is the warning counterpart of 1094, with the same order: file URL, then
        /// text.
        /// </summary>
        internal static RawMessage A2LMergerWarningMessage(string file, string message)
        {
            RawMessage msg = CreateA2LMergerWarningMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.URL, file));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, message));
            return msg;
        }

        private static RawMessage CreateA2LMergerInfoMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1096, Severity.SevInfo, DialogFormat.DialogNone);
        }

        /// <summary>
        /// Message 1096 is an info message with DialogNone and text only. Unlike 1094 and 1095 it
        /// has no file parameter.
        /// </summary>
        internal static RawMessage A2LMergerInfoMessage(string message)
        {
            RawMessage msg = CreateA2LMergerInfoMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, message));
            return msg;
        }

        private static RawMessage CreateA2LMergerGenericErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1097, Severity.SevError, DialogFormat.DialogNone);
        }

        /// <summary>
        /// Message 1097 is an error with DialogNone and one plain-text parameter, with no file
        /// link.
        /// </summary>
        internal static RawMessage A2LMergerGenericErrorMessage(string message)
        {
            RawMessage msg = CreateA2LMergerGenericErrorMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, message));
            return msg;
        }

        private static RawMessage CreateA2LMergeToolExecutionFailed()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1098, Severity.SevError, DialogFormat.DialogNone);
        }

        /// <summary>
        /// Message 1098 is an error with DialogNone whose only parameter is the exception text.
        /// </summary>
        internal static RawMessage A2LMergeToolExecutionFailed(string exceptionMessage)
        {
            RawMessage msg = CreateA2LMergeToolExecutionFailed();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, exceptionMessage));
            return msg;
        }

        /// <summary>
        /// Message 1099 is an error with DialogNone and no parameters.
        /// </summary>
        internal static RawMessage A2LMergeToolError()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1099, Severity.SevError, DialogFormat.DialogNone);
        }

        private static RawMessage CreateA2LMergerGenericWarningMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1100, Severity.SevWarning, DialogFormat.DialogNone);
        }

        /// <summary>
        /// Message 1100 is a warning with DialogNone and one plain-text parameter, the warning
        /// counterpart of 1097.
        /// </summary>
        internal static RawMessage A2LMergerGenericWarningMessage(string message)
        {
            RawMessage msg = CreateA2LMergerGenericWarningMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, message));
            return msg;
        }

        /// <summary>
        /// Number 1101 is reached through two public overloads, this string one and the
        /// ParameterLinkItem one near the top of the class.
        /// </summary>
        private static RawMessage CreateA2LExportInfoWithMessageParameterMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1101, Severity.SevInfo);
        }

        /// <summary>
        /// Both strings are wrapped as LinkType.None, text first. The ParameterLinkItem overload
        /// keeps the same positions but lets the second value carry its own link type.
        /// </summary>
        internal static RawMessage A2LExportInfoWithMessageParameterMessage(String messageText, String parameter)
        {
            RawMessage msg = CreateA2LExportInfoWithMessageParameterMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, parameter));
            return msg;
        }

        private static RawMessage CreateA2LExportWarningMessageWithMessageParameterMessage()
        {
            // Message 1102 is shared by the string overload below and the ParameterLinkItem
            // overload at the top of the class, so changing the severity here affects both.
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1102, Severity.SevWarning);
        }

        /// <summary>
        /// The string version wraps the parameter as plain text, so a caller that needs a link must
        /// use the other overload.
        /// </summary>
        internal static RawMessage A2LExportWarningMessageWithMessageParameterMessage(String messageText, String parameter)
        {
            RawMessage msg = CreateA2LExportWarningMessageWithMessageParameterMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, parameter));
            return msg;
        }

        private static RawMessage CreateA2LExportErrorMessageWithMessageParameterMessage()
        {
            // Message 1103 is the error number used by both error overloads. This method, which
            // omits the DialogFormat argument, is the only place it is set.
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1103, Severity.SevError);
        }

        /// <summary>
        /// The string error version adds the text first, then the parameter as plain text.
        /// </summary>
        internal static RawMessage A2LExportErrorMessageWithMessageParameterMessage(String messageText, String parameter)
        {
            RawMessage msg = CreateA2LExportErrorMessageWithMessageParameterMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, parameter));
            return msg;
        }

        private static RawMessage CreateA2LExportInfoMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1104, Severity.SevInfo);
        }

        /// <summary>
        /// Message 1104 takes a single text, unlike 1101, which also carries a parameter.
        /// </summary>
        internal static RawMessage A2LExportInfoMessage(String messageText)
        {
            RawMessage msg = CreateA2LExportInfoMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            return msg;
        }

        private static RawMessage CreateA2LExportWarningMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1105, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1105 is the single-text warning version, numbered between info 1104 and error
        /// 1106.
        /// </summary>
        internal static RawMessage A2LExportWarningMessage(String messageText)
        {
            RawMessage msg = CreateA2LExportWarningMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            return msg;
        }

        private static RawMessage CreateA2LExportErrorMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1106, Severity.SevError);
        }

        /// <summary>
        /// Message 1106 is the single-text error version, and the last of the export text messages
        /// 1101 to 1106.
        /// </summary>
        internal static RawMessage A2LExportErrorMessage(String messageText)
        {
            RawMessage msg = CreateA2LExportErrorMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            return msg;
        }

        private static RawMessage CreateExecutionFailedMessageWithStackTrace()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1107, Severity.SevError);
        }

        /// <summary>
        /// Message 1107 takes the message text first, then the stack trace, both as plain strings.
        /// </summary>
        internal static RawMessage ExecutionFailedMessageWithStackTrace(String messageText, String stackTrace)
        {
            RawMessage msg = CreateExecutionFailedMessageWithStackTrace();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, stackTrace));
            return msg;
        }

        private static RawMessage CreateCompileAndLoadFailedMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1108, Severity.SevError);
        }

        /// <summary>
        /// Message 1108 is an error whose single parameter is the caller's text.
        /// </summary>
        internal static RawMessage CompileAndLoadFailedMessage(String messageText)
        {
            RawMessage msg = CreateCompileAndLoadFailedMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, messageText));
            return msg;
        }

        /// <summary>
        /// Message 1109 is created with SevError severity and no parameters.
        /// </summary>
        internal static RawMessage ExportUnsuccessfulA2LInfoMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1109, Severity.SevError);
        }

        private static RawMessage CreateExportSuccessfulA2LInfoMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1110, Severity.SevInfo);
        }
        /// <summary>
        /// Message 1110 is an info message; the A2L file name is added as a URL link.
        /// </summary>
        internal static RawMessage ExportSuccessfulA2LInfoMessage(String a2lFileName)
        {
            RawMessage msg = CreateExportSuccessfulA2LInfoMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.URL, a2lFileName));
            return msg;
        }

        #endregion
        #region VariableDescriptionServices.M86CExportPlugin Messages

        private static RawMessage CreateWarningNumberNotExistInASCIICharacteristicMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1111, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1111 adds the A2L characteristic name as text, then the application data type as
        /// an entity.
        /// </summary>
        internal static RawMessage WarningNumberNotExistInASCIICharacteristicMessage(String a2lCharacteristicName, IApplicationDataType autosarElement)
        {
            var msg = CreateWarningNumberNotExistInASCIICharacteristicMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2lCharacteristicName));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        /// <summary>
        /// Message 1112 is an info message with no parameters.
        /// </summary>
        internal static RawMessage A2lParserWrapperMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1112, Severity.SevInfo);
        }

        private static RawMessage CreateWarningA2LUnitReferenceUnitNotSetMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1113, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1113 adds the A2L unit name as text, then the IUnit as an entity link with its
        /// display name.
        /// </summary>
        internal static RawMessage WarningA2LUnitReferenceUnitNotSetMessage(String a2LUnit, IUnit autosarUnit)
        {
            var msg = CreateWarningA2LUnitReferenceUnitNotSetMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LUnit));
            ElementNameHelper.GetMessageInfos(autosarUnit, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarUnit, displayName);
            return msg;
        }

        private static RawMessage CreateWarningA2LUnitHasNoConversionMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1114, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1114 has the same two-parameter layout as 1113.
        /// </summary>
        internal static RawMessage WarningA2LUnitHasNoConversionMessage(String a2LUnit, IUnit autosarUnit)
        {
            var msg = CreateWarningA2LUnitHasNoConversionMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LUnit));
            ElementNameHelper.GetMessageInfos(autosarUnit, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarUnit, displayName);
            return msg;
        }

        private static RawMessage CreateWarningA2LUnitHasNoSiExponentsMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1115, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1115 adds the A2L unit name, then the IPhysicalDimension as an entity, rather
        /// than the unit itself.
        /// </summary>
        internal static RawMessage WarningA2LUnitHasNoSiExponentsMessage(String a2LUnit, IPhysicalDimension autosarPhysicalDimension)
        {
            var msg = CreateWarningA2LUnitHasNoSiExponentsMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LUnit));
            ElementNameHelper.GetMessageInfos(autosarPhysicalDimension, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarPhysicalDimension, displayName);
            return msg;
        }
        /// <summary>
        /// Message 1116 combines SevWarning with DialogYesNo, the only warning in this class with a
        /// yes/no dialog format.
        /// </summary>
        internal static RawMessage ResetMcSupportPreferencesToDefaultSettingsMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1116, Severity.SevWarning, DialogFormat.DialogYesNo);
        }

        /// <summary>
        /// Message 1117 is an info message with no DialogFormat argument and no parameters.
        /// </summary>
        internal static RawMessage GeneratingMcSupportData()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1117, Severity.SevInfo);
        }

        /// <summary>
        /// Message 1118 is an info message with no parameters.
        /// </summary>
        internal static RawMessage ValidatingInternalBehaviorsMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1118, Severity.SevInfo);
        }

        /// <summary>
        /// Message 1119 is an info message with no parameters, numbered right after 1118.
        /// </summary>
        internal static RawMessage ValidatingMcSupportMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1119, Severity.SevInfo);
        }

        private static RawMessage CreateWarningA2LDisplayFormatHasNotCorrectForm()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1120, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1120 has three parameters: the display format string, the A2L element name, then
        /// the AUTOSAR element as an entity.
        /// </summary>
        internal static RawMessage WarningA2LDisplayFormatHasNotCorrectForm(String a2LDisplayFormat, String a2LElementName, IBaseElement autosarElement)
        {
            var msg = CreateWarningA2LDisplayFormatHasNotCorrectForm();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LDisplayFormat));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LElementName));
            ElementNameHelper.GetMessageInfos(autosarElement, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, autosarElement, displayName);
            return msg;
        }

        private static RawMessage CreateWarningA2LCompuTabNotValidMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1121, Severity.SevWarning);
        }

        /// <summary>
        /// Message 1121 adds the computation table name, then the computation method name, then the
        /// element as an entity. It takes IBaseElement, not ICompuMethod as 1070 does.
        /// </summary>
        internal static RawMessage WarningA2LCompuTabNotValidMessage(String a2LCompuTabName, string a2LCompuMethodName, IBaseElement compuMethod)
        {
            RawMessage msg = CreateWarningA2LCompuTabNotValidMessage();
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LCompuTabName));
            msg.AddParameter(ParameterLinkItem.Create(LinkType.None, a2LCompuMethodName));
            ElementNameHelper.GetMessageInfos(compuMethod, out var displayName, out _);
            msg.AddParameter(LinkType.Entity, compuMethod, displayName);
            return msg;
        }

        /// <summary>
        /// Message 1122 is an info message with no parameters.
        /// </summary>
        internal static RawMessage InfoDeletingInstantiationDataDefPropsMessage()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1122, Severity.SevInfo);
        }

        /// <summary>
        /// Message 1123 is an error with no parameters and the highest number in this class, so a
        /// new message would take the next free number after it.
        /// </summary>
        internal static RawMessage ErrorA2lFileHasNoProject()
        {
            return RawMessage.CreateMessage("VariableDescriptionServices", 95, 600, 1123, Severity.SevError);
        }
        #endregion
    }
}
