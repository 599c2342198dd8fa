// Stand-in for the host SystemDesk's automation facade and BSW automation base (torneTec.SystemDesk.Components
// .AutomationFacade*, .BswAutomationBase*, torneTec.SystemDesk.BswModuleAbstraction): the entities scripts see
// instead of model elements, the A2L export script's input/result contract, and the conversion of script
// messages into SystemDesk messages.
using System.Runtime.CompilerServices;
using torneTec.SystemDesk.Components.AutomationFacade;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using DomainImplementation = torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation.IImplementation;
using DomainEcuConfiguration = torneTec.SystemDesk.DomainModel.EntityFoundation.Core.IEcuConfiguration;

namespace torneTec.SystemDesk.Components.AutomationFacade
{
    public interface IAutomationBase
    {
        /// <summary>Stand-in only: the model element the entity stands for (the host's entities wrap it too).</summary>
        IBaseElement ModelElement { get; }
    }

    public interface IEcuConfiguration : IAutomationBase
    {
        string Name { get; }
    }
}

namespace torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation
{
    public interface IImplementation : IAutomationBase
    {
    }
}

namespace torneTec.SystemDesk.Components
{
    using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation;

    /// <summary>Marks the BSW automation assembly (scripts get it as required assembly).</summary>
    public interface IBswAutomationBase
    {
    }

    public interface IAutomationFacade
    {
        /// <summary>The automation entity of a model element (the same entity for the same element).</summary>
        IAutomationBase GetAutomationEntity(object element);

        IDisposable AllowAutomationUseWithModalExtraDialogUntilDispose();

        IDisposable DisableCreationOfUserTransactionsUntilDispose();
    }

    public static class AutomationFacadeComponentAccess
    {
        public static IAutomationFacade AutomationFacade { get; } = new StandInAutomationFacade();

        private sealed class StandInAutomationFacade : IAutomationFacade
        {
            private readonly ConditionalWeakTable<object, IAutomationBase> entities = new ConditionalWeakTable<object, IAutomationBase>();

            public IAutomationBase GetAutomationEntity(object element)
                => element == null ? null : entities.GetValue(element, e => e is DomainImplementation implementation ? new ImplementationEntity(implementation)
                    : e is DomainEcuConfiguration ecuConfiguration ? new EcuConfigurationEntity(ecuConfiguration) : (IAutomationBase)new Entity((IBaseElement)e));

            public IDisposable AllowAutomationUseWithModalExtraDialogUntilDispose() => new NoOpScope();

            public IDisposable DisableCreationOfUserTransactionsUntilDispose() => new NoOpScope();
        }

        private class Entity : IAutomationBase
        {
            public Entity(IBaseElement element)
            {
                ModelElement = element;
            }

            public IBaseElement ModelElement { get; }
        }

        private sealed class ImplementationEntity : Entity, IImplementation
        {
            public ImplementationEntity(DomainImplementation implementation) : base(implementation)
            {
            }
        }

        private sealed class EcuConfigurationEntity : Entity, AutomationFacade.IEcuConfiguration
        {
            public EcuConfigurationEntity(DomainEcuConfiguration ecuConfiguration) : base(ecuConfiguration)
            {
            }

            public string Name => ((DomainEcuConfiguration)ModelElement).Name.Value;
        }
    }
}

namespace torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript
{
    using torneTec.SystemDesk.Components.AutomationFacade.AUTOSAR.CommonStructure.Implementation;

    public enum MessageSeverity { Info, Warning, Error }

    public interface IBswModuleScriptMessage
    {
        MessageSeverity Severity { get; }
    }

    /// <summary>A message a script reports, optionally linked to an automation entity.</summary>
    public class UserDefinedBswModuleScriptMessage : IBswModuleScriptMessage
    {
        public UserDefinedBswModuleScriptMessage(MessageSeverity severity, string message, IAutomationBase parameterLink = null)
        {
            Severity = severity;
            Message = message;
            ParameterLink = parameterLink;
        }

        public MessageSeverity Severity { get; }

        public string Message { get; }

        public IAutomationBase ParameterLink { get; }

        public override string ToString() => $"{Severity}: {Message}";
    }

    /// <summary>What the A2L export hands to the A2L generator script.</summary>
    public interface IA2LExportInput
    {
        string A2LTemplateFile { get; }

        string GeneratorDirectory { get; }

        bool ExportSymbolLink { get; }

        string ModuleName { get; }

        string ProjectName { get; }

        string A2LFileName { get; }

        AutomationFacade.IEcuConfiguration EcuConfiguration { get; }

        bool UseTemplate { get; }

        List<IImplementation> SelectedImplementations { get; }
    }

    public interface IA2LExportResult
    {
        IList<IBswModuleScriptMessage> Messages { get; }
    }
}

namespace torneTec.SystemDesk.BswModuleAbstraction
{
    using torneTec.SystemDesk.Components.BswAutomationBase.BswModuleScript;

    /// <summary>Turns script messages into SystemDesk messages and submits them.</summary>
    public class ScriptMessage2SdMessageConverter
    {
        private readonly string moduleName;

        public ScriptMessage2SdMessageConverter(string moduleName)
        {
            this.moduleName = moduleName;
        }

        public void CreateSystemDeskMessages(IEnumerable<IBswModuleScriptMessage> scriptMessages)
        {
            foreach (var scriptMessage in scriptMessages ?? Enumerable.Empty<IBswModuleScriptMessage>())
            {
                CreateSingleSystemDeskMessage(scriptMessage)?.Submit();
            }
        }

        protected virtual RawMessage CreateSingleSystemDeskMessage(IBswModuleScriptMessage scriptMessage)
        {
            var severity = scriptMessage.Severity == MessageSeverity.Error ? Severity.SevError
                : scriptMessage.Severity == MessageSeverity.Warning ? Severity.SevWarning : Severity.SevInfo;
            var message = RawMessage.CreateMessage(moduleName, 0, 0, 0, severity);
            message.AddParameter(ParameterLinkItem.Create(LinkType.None, scriptMessage.ToString()));
            return message;
        }

        protected ParameterLinkItem GetParameterItem(UserDefinedBswModuleScriptMessage scriptMessage)
        {
            var element = scriptMessage.ParameterLink?.ModelElement;
            ElementNameHelper.GetMessageInfos(element, out var displayName, out _);
            return ParameterLinkItem.Create(LinkType.Entity, element, displayName);
        }
    }
}
