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

        private const string AutosarPlatformTemplatePath = @"<InstallationDir>\Templates\AUTOSAR_Platform.arxml";

        private const string AutosarGenDefTemplatePath = @"<InstallationDir>\Templates\AUTOSAR_GenDef.arxml";

        private static readonly string A2LPackageName = "InternalA2LVariables";

        /// <inheritdoc />
        public SubmittedMessageAdapter ImportA2L(IInternalBehavior internalBehavior, string a2LFileName)
        {
            SubmittedMessageAdapter message = VariableDescriptionServicesMessages.InfoImportingA2LFileIntoInternalBehaviorMessage(a2LFileName, internalBehavior).Submit();
            message.SetAsContext();
            try
            {
                if (!Path.IsPathRooted(a2LFileName))
                {
                    a2LFileName = Path.GetFullPath(a2LFileName);
                }
                if (!File.Exists(a2LFileName))
                {
                    VariableDescriptionServicesMessages.ErrFileNotExistMessage().Submit();
                    return message;
                }
                using var transaction = UserTransactionManager.CreateTransaction("ImportA2LFile(VariableDescriptionServices)", Properties.Resources.ImportTransaction, Core.Enumerations.UserTransactionType.SystemDeskTransaction, $"InternalBehavior={internalBehavior} FileName={a2LFileName}", canBeUndone: false);
                A2LParser a2LParser = new A2LParser();
                A2LParseResult parseResult = a2LParser.Parse(a2LFileName);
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

                List<RawMessage> list = MessageConverter.ConvertBaseMessagesToRawMessages(parseResult.Messages);
                foreach (RawMessage m in list)
                {
                    m.Submit();
                }

                if (parseResult.Document.Project == null)
                {
                    VariableDescriptionServicesMessages.ErrorA2lFileHasNoProject().Submit();
                    return message;
                }

                ImportAutosarPlatforms();
                using (ProjectManagerComponentAccess.ProjectManager.ActiveProject.DelayTargetResolve())
                {
                    using (ElementNameHelper.DelayUniqueNameCreation())
                    {
                        using (ProjectManagerComponentAccess.ProjectManager.PropertiesView.ClearPropertiesViewTemporarily())
                        {
                            AutosarSerializerComponentAccess.AutosarSerializer.BeginBulkImport();
                            try
                            {
                                DeleteOldElements(internalBehavior);
                                IARPackage package = CreateA2LArPackage(internalBehavior);
                                VariableDescriptionServicesMessages.InfoCreatingA2LPackageMessage(package).Submit();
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

        private string GetA2LSwcPackageName(IInternalBehavior internalBehavior)
        {
            string softwareComponentPackageName = "Swc";
            if (((IBaseElement)internalBehavior).Owner is IARElement swc)
            {
                softwareComponentPackageName = ((IReferrable)swc).ShortName.Value;
            }

            return softwareComponentPackageName ?? "";
        }

        private void DeleteOldElements(IInternalBehavior internalBehavior)
        {
            DeleteMemoryElements(internalBehavior);
            DeleteA2LArPackage(internalBehavior);
        }

        private void DeleteMemoryElements(IInternalBehavior internalBehavior)
        {
            if (internalBehavior is ISwcInternalBehavior swcBehavior && swcBehavior.InstantiationDataDefPropss.Any())
            {
                VariableDescriptionServicesMessages.InfoDeletingInstantiationDataDefPropsMessage().Submit();
                foreach (IInstantiationDataDefProps dataDefProp in swcBehavior.InstantiationDataDefPropss.ToList())
                {
                    foreach (IParameterDataPrototype constMemory in (IEnumerable<IParameterDataPrototype>)internalBehavior.ConstantMemorys)
                    {
                        ILocalParameterRef data = dataDefProp.ParameterInstance.Value?.LocalParameterRef?.Value;
                        if ((object)data == constMemory)
                        {
                            ((IBaseElement)dataDefProp).Delete();
                        }
                    }
                }
            }

            if (internalBehavior.StaticMemorys.Any())
            {
                VariableDescriptionServicesMessages.InfoDeletingStaticMemoriesMessage().Submit();
                ((IListDescriptor<IVariableDataPrototype>)internalBehavior.StaticMemorys).Clear();
            }

            if (internalBehavior.ConstantMemorys.Any())
            {
                VariableDescriptionServicesMessages.InfoDeletingConstMemoriesMessage().Submit();
                ((IListDescriptor<IParameterDataPrototype>)internalBehavior.ConstantMemorys).Clear();
            }
        }

        private void DeleteA2LArPackage(IInternalBehavior internalBehavior)
        {
            string softwareComponentPackageName = GetA2LSwcPackageName(internalBehavior);
            IARPackage package = ((IARObject)internalBehavior).OwningPackage.ArPackages.FirstOrDefault((IARPackage arPackage) => ((IReferrable)arPackage).ShortName.Value == A2LPackageName)?.ArPackages.FirstOrDefault((IARPackage arPackage) => ((IReferrable)arPackage).ShortName.Value == softwareComponentPackageName)?.ArPackages.FirstOrDefault((IARPackage arPackage) => ((IReferrable)arPackage).ShortName.Value == ((IReferrable)internalBehavior).ShortName.Value);
            if (package != null)
            {
                VariableDescriptionServicesMessages.InfoDeletingA2LPackageMessage(((IReferrable)package).AUTOSARPathName).Submit();
                ((IBaseElement)package).Delete();
            }
        }

        private IARPackage CreateA2LArPackage(IInternalBehavior internalBehavior)
        {
            IARPackage OwningArPackage = ((IARObject)internalBehavior).OwningPackage;
            IARPackage a2lArRoot = OwningArPackage.ArPackages.FirstOrDefault((IARPackage arPackage) => ((IReferrable)arPackage).ShortName.Value == A2LPackageName);
            if (a2lArRoot == null)
            {
                a2lArRoot = OwningArPackage.ArPackages.AddNew();
                string a2lName = ElementNameHelper.CreateNewDefaultName(a2lArRoot, A2LPackageName, A2LPackageName);
                ((IReferrable)a2lArRoot).ShortName.Set(a2lName);
            }

            string softwareComponentPackageName = GetA2LSwcPackageName(internalBehavior);
            IARPackage softwareComponentPackage = a2lArRoot.ArPackages.FirstOrDefault((IARPackage arPackage) => ((IReferrable)arPackage).ShortName.Value == softwareComponentPackageName);
            if (softwareComponentPackage == null)
            {
                softwareComponentPackage = a2lArRoot.ArPackages.AddNew();
                string name2 = ElementNameHelper.CreateNewDefaultName(softwareComponentPackage, softwareComponentPackageName, softwareComponentPackageName);
                ((IReferrable)softwareComponentPackage).ShortName.Set(name2);
            }

            string internalBehaviorName = ((IReferrable)internalBehavior).ShortName.Value;
            IARPackage internalBehaviorPackage = softwareComponentPackage.ArPackages.AddNew();
            string name = ElementNameHelper.CreateNewDefaultName(internalBehaviorPackage, internalBehaviorName, internalBehaviorName);
            ((IReferrable)internalBehaviorPackage).ShortName.Set(name);
            return internalBehaviorPackage;
        }

        private void ImportAutosarPlatforms()
        {
            IImportSettings importSettings = AutosarSerializerComponentAccess.AutosarSerializer.GetNewImportSettings();
            importSettings.FilePaths = new string[2] { AutosarPlatformTemplatePath, AutosarGenDefTemplatePath };
            AutosarSerializerComponentAccess.AutosarSerializer.ImportElements(importSettings);
        }
    }
}
