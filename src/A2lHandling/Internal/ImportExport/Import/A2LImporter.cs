/*
 * Imports an A2L file into an internal behavior, replacing whatever an earlier import left there.
 * ImportA2L submits an info message and makes it the message context, so later messages appear
 * under it. It then checks the path, opens a non-undoable transaction and parses the file. On
 * success it imports two platform templates, deletes the old memories and A2L package, creates a
 * fresh package and runs A2LConverter. The conversion runs inside delayed target resolution,
 * delayed unique-name creation, a cleared properties view and a serializer bulk import.
 * SimpleA2LConverterConfig tells the converter where each converted element goes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Common.VariableFramework.A2LParser;
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.AutosarSerializer;
using static torneTec.SystemDesk.Components.ProjectManagerComponentAccess;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.AutosarParameterRefSubtypes;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import
{
    internal class A2LImporter : IA2LImporter
    {

        /// <summary>
        /// ImportAutosarPlatforms imports this template and the next one together, in this order,
        /// before any old element is deleted.
        /// </summary>
        private const string AutosarPlatformTemplatePath = @"<InstallationDir>\Templates\AUTOSAR_Platform.arxml";

        private const string AutosarGenDefTemplatePath = @"<InstallationDir>\Templates\AUTOSAR_GenDef.arxml";

        /// <summary>
        /// Exact short name of the root package under the behavior's owning package.
        /// DeleteA2LArPackage and CreateA2LArPackage both look it up by this name.
        /// </summary>
        private static readonly string A2LPackageName = "InternalA2LVariables";

        /// <inheritdoc />
        public SubmittedMessageAdapter ImportA2L(IInternalBehavior internalBehavior, string a2LFileName)
        {
            // This info message is returned on every path, including the error exits, so callers
            // always get the import's top-level message.
            SubmittedMessageAdapter message = VariableDescriptionServicesMessages.InfoImportingA2LFileIntoInternalBehaviorMessage(a2LFileName, internalBehavior).Submit();
            // Paired with RemoveContext in the outer finally, so the context is removed even when
            // a step throws.
            message.SetAsContext();
            try
            {
                // A relative name is resolved against the process's current directory before the
                // existence check.
                if (!Path.IsPathRooted(a2LFileName))
                {
                    a2LFileName = Path.GetFullPath(a2LFileName);
                }
                // A missing file only submits an error. No transaction is created and the model is
                // not touched.
                if (!File.Exists(a2LFileName))
                {
                    VariableDescriptionServicesMessages.ErrFileNotExistMessage().Submit();
                    return message;
                }
                // The using declaration disposes the transaction at the end of the try block,
                // including the early returns after a parse failure or a missing project.
                using var transaction = UserTransactionManager.CreateTransaction("ImportA2LFile(VariableDescriptionServices)", Properties.Resources.ImportTransaction, Core.Enumerations.UserTransactionType.SystemDeskTransaction, $"InternalBehavior={internalBehavior} FileName={a2LFileName}", canBeUndone: false);
                A2LParser a2LParser = new A2LParser();
                A2LParseResult parseResult = a2LParser.Parse(a2LFileName);
                // On a failed parse, every parser message becomes a child of one error message and
                // the import stops before any model change.
                if (!parseResult.ParseSucceeded)
                {
                    RawMessage parseResultMessage = VariableDescriptionServicesMessages.ErrorA2LFileParser();
                    List<RawMessage> messages = MessageConverter.ConvertBaseMessagesToRawMessages(parseResult.Messages);
                    foreach (RawMessage msg in messages)
                    {
                        parseResultMessage.AddChild(msg);
                    }

                    parseResultMessage.Submit();
                    return message;
                }

                // After a successful parse, the parser's messages are still submitted, each one on
                // its own.
                List<RawMessage> parserMessages = MessageConverter.ConvertBaseMessagesToRawMessages(parseResult.Messages);
                foreach (RawMessage parserMessage in parserMessages)
                {
                    parserMessage.Submit();
                }

                // A file without a project stops here, before the templates are imported or
                // anything is deleted.
                if (parseResult.Document.Project == null)
                {
                    VariableDescriptionServicesMessages.ErrorA2lFileHasNoProject().Submit();
                    return message;
                }

                // Runs before the scoped block and outside the serializer's bulk import started
                // below.
                ImportAutosarPlatforms();
                using (ProjectManagerComponentAccess.ProjectManager.ActiveProject.DelayTargetResolve())
                {
                    using (ElementNameHelper.DelayUniqueNameCreation())
                    {
                        using (ProjectManagerComponentAccess.ProjectManager.PropertiesView.ClearPropertiesViewTemporarily())
                        {
                            // EndBulkImport sits in finally, so bulk mode ends even if deletion or
                            // conversion throws. The surrounding scopes are disposed only after
                            // that.
                            AutosarSerializerComponentAccess.AutosarSerializer.BeginBulkImport();
                            try
                            {
                                // Deletion must come first, because CreateA2LArPackage always adds
                                // a new behavior package. Without the deletion the previous one
                                // would stay beside it.
                                DeleteOldElements(internalBehavior);
                                IARPackage package = CreateA2LArPackage(internalBehavior);
                                VariableDescriptionServicesMessages.InfoCreatingA2LPackageMessage(package).Submit();
                                // The converter gets the new package and this behavior through the
                                // config and asks it for every destination.
                                IA2LConverterConfig a2LConverterConfig = new SimpleA2LConverterConfig(package, internalBehavior);
                                IA2LDocument document = parseResult.Document;
                                A2LConverter a2LConverter = new A2LConverter(document, a2LConverterConfig);
                                a2LConverter.Convert();
                            }
                            finally
                            {
                                AutosarSerializerComponentAccess.AutosarSerializer.EndBulkImport();
                            }
                        }
                    }
                }
            }
            finally
            {
                message.RemoveContext();
            }

            return message;
        }

        /// <summary>
        /// Uses the owner's short name when the owner is an IARElement and falls back to "Swc"
        /// otherwise. A null short name becomes "". For an owner named "Ctrl" the result is "Ctrl".
        /// </summary>
        private string GetA2LSwcPackageName(IInternalBehavior internalBehavior)
        {
            string softwareComponentPackageName = "Swc";
            if (internalBehavior.Owner is IARElement swc)
            {
                softwareComponentPackageName = swc.ShortName.Value;
            }

            return softwareComponentPackageName ?? "";
        }

        private void DeleteOldElements(IInternalBehavior internalBehavior)
        {
            DeleteMemoryElements(internalBehavior);
            DeleteA2LArPackage(internalBehavior);
        }

        /// <summary>
        /// Instantiation data def props are removed first, while ConstantMemorys still holds the
        /// entries they are matched against. Clearing the memories first would leave nothing to
        /// match.
        /// </summary>
        private void DeleteMemoryElements(IInternalBehavior internalBehavior)
        {
            if (internalBehavior is ISwcInternalBehavior swcBehavior && swcBehavior.InstantiationDataDefPropss.Any())
            {
                VariableDescriptionServicesMessages.InfoDeletingInstantiationDataDefPropsMessage().Submit();
                // ToList takes a snapshot, because Delete changes the collection being iterated.
                foreach (IInstantiationDataDefProps dataDefProp in swcBehavior.InstantiationDataDefPropss.ToList())
                {
                    foreach (IParameterDataPrototype constMemory in internalBehavior.ConstantMemorys)
                    {
                        // A missing parameter instance or local ref gives null here. That prop
                        // then matches no constant memory and is kept.
                        ILocalParameterRef data = dataDefProp.ParameterInstance.Value?.LocalParameterRef?.Value;
                        if (data == constMemory)
                        {
                            dataDefProp.Delete();
                        }
                    }
                }
            }

            // Static and constant memories are removed completely, not only those from an earlier
            // A2L import.
            if (internalBehavior.StaticMemorys.Any())
            {
                VariableDescriptionServicesMessages.InfoDeletingStaticMemoriesMessage().Submit();
                internalBehavior.StaticMemorys.Clear();
            }

            if (internalBehavior.ConstantMemorys.Any())
            {
                VariableDescriptionServicesMessages.InfoDeletingConstMemoriesMessage().Submit();
                internalBehavior.ConstantMemorys.Clear();
            }
        }

        /// <summary>
        /// Walks InternalA2LVariables, then the SWC-named package, then the package named after the
        /// behavior. If any level is missing the result is null and nothing is deleted. Only the
        /// innermost package is removed; its parents stay.
        /// </summary>
        private void DeleteA2LArPackage(IInternalBehavior internalBehavior)
        {
            string softwareComponentPackageName = GetA2LSwcPackageName(internalBehavior);
            IARPackage package = internalBehavior.OwningPackage.ArPackages.FirstOrDefault(arPackage => arPackage.ShortName.Value == A2LPackageName)?.ArPackages.FirstOrDefault(arPackage => arPackage.ShortName.Value == softwareComponentPackageName)?.ArPackages.FirstOrDefault(arPackage => arPackage.ShortName.Value == internalBehavior.ShortName.Value);
            if (package != null)
            {
                VariableDescriptionServicesMessages.InfoDeletingA2LPackageMessage(package.AUTOSARPathName).Submit();
                package.Delete();
            }
        }

        /// <summary>
        /// Reuses the root and SWC packages when a package with the exact name exists and creates
        /// them otherwise. The name set on a new package is whatever
        /// ElementNameHelper.CreateNewDefaultName returns, and later lookups compare against the
        /// requested name.
        /// </summary>
        private IARPackage CreateA2LArPackage(IInternalBehavior internalBehavior)
        {
            IARPackage owningArPackage = internalBehavior.OwningPackage;
            IARPackage a2lArRoot = owningArPackage.ArPackages.FirstOrDefault(arPackage => arPackage.ShortName.Value == A2LPackageName);
            if (a2lArRoot == null)
            {
                a2lArRoot = owningArPackage.ArPackages.AddNew();
                string a2lName = ElementNameHelper.CreateNewDefaultName(a2lArRoot, A2LPackageName, A2LPackageName);
                a2lArRoot.ShortName.Set(a2lName);
            }

            string softwareComponentPackageName = GetA2LSwcPackageName(internalBehavior);
            IARPackage softwareComponentPackage = a2lArRoot.ArPackages.FirstOrDefault(arPackage => arPackage.ShortName.Value == softwareComponentPackageName);
            if (softwareComponentPackage == null)
            {
                softwareComponentPackage = a2lArRoot.ArPackages.AddNew();
                string swcPackageName = ElementNameHelper.CreateNewDefaultName(softwareComponentPackage, softwareComponentPackageName, softwareComponentPackageName);
                softwareComponentPackage.ShortName.Set(swcPackageName);
            }

            string internalBehaviorName = internalBehavior.ShortName.Value;
            // The behavior-level package is always added new and never looked up. Repeated imports
            // depend on DeleteA2LArPackage having removed the earlier one.
            IARPackage internalBehaviorPackage = softwareComponentPackage.ArPackages.AddNew();
            string internalBehaviorPackageName = ElementNameHelper.CreateNewDefaultName(internalBehaviorPackage, internalBehaviorName, internalBehaviorName);
            internalBehaviorPackage.ShortName.Set(internalBehaviorPackageName);
            return internalBehaviorPackage;
        }

        private void ImportAutosarPlatforms()
        {
            // Both templates go through a single ImportElements call with one settings object.
            IImportSettings importSettings = AutosarSerializerComponentAccess.AutosarSerializer.GetNewImportSettings();
            importSettings.FilePaths = new[] { AutosarPlatformTemplatePath, AutosarGenDefTemplatePath };
            AutosarSerializerComponentAccess.AutosarSerializer.ImportElements(importSettings);
        }
    }
}
