// Stand-in for the host SystemDesk's ECU configuration and system model (torneTec.SystemDesk.DomainModel):
// an ECU configuration is an AUTOSAR root of its own (its ECU extract); its flat view prototype is the root
// composition prototype of its ECU extract system. Also the element-wide members (SdId, ElementType, images)
// and the subtree query. Interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using System.Runtime.CompilerServices;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    /// <summary>An element with a stable identity (SdId).</summary>
    public interface IEntityId : IBaseElement
    {
    }

    public enum AsyncReasonEnum
    {
        None,
        ModelChanged
    }

    public interface IEcuConfiguration : IAUTOSAR, IEntityId
    {
        IPrimitiveDescriptor<bool> IsAsync { get; }

        IPrimitiveDescriptor<AsyncReasonEnum> AsyncReason { get; }

        IReferenceDescriptor<IEcuInstance> EcuInstanceRef { get; }

        IReferenceDescriptor<ISystem> SourceSystemRef { get; }

        IReferenceDescriptor<ISystem> EcuExtractSystemRef { get; }

        void StopCheckingForAsync();

        void StartCheckingForAsync();

        bool CheckIsAlive();

        IProject GetProject();

        IRootSwCompositionPrototype GetEcuFlatViewPrototype();
    }

    public static class BaseElementExtensions
    {
        /// <summary>The elements of type T in the element's subtree (the element included), up to the given depth.</summary>
        public static IEnumerable<T> GetTypeFromSubtree<T>(this IBaseElement element, int depth = int.MaxValue)
            => Subtree(element, depth).OfType<T>();

        private static IEnumerable<IBaseElement> Subtree(IBaseElement element, int depth)
        {
            yield return element;
            if (depth <= 0)
            {
                yield break;
            }
            foreach (var child in ModelFactory.StateOf(element)?.Values.OfType<IStandInDescriptor>().SelectMany(d => d.Children).ToList() ?? new List<IBaseElement>())
            {
                foreach (var descendant in Subtree(child, depth - 1))
                {
                    yield return descendant;
                }
            }
        }
    }

    public static partial class ModelBehaviour
    {
        private static readonly ConditionalWeakTable<ElementState, object> Ids = new ConditionalWeakTable<ElementState, object>();

        private static readonly bool EcuConfigurationRegistered = RegisterEcuConfiguration();

        private static bool RegisterEcuConfiguration()
        {
            ModelFactory.ComputedProperties["SdId"] = state => Ids.GetValue(state, s => Guid.NewGuid());
            ModelFactory.ComputedProperties["ElementType"] = state => state.Type.Name.Substring(1);
            ModelFactory.ComputedProperties["ActualWpfImage"] = state => new ElementImage();
            ModelFactory.Methods["StopCheckingForAsync"] = (state, args) => null;
            ModelFactory.Methods["StartCheckingForAsync"] = (state, args) => null;
            ModelFactory.Methods["CheckIsAlive"] = (state, args) => !state.IsDeleted;
            ModelFactory.Methods["GetProject"] = (state, args) => ProjectManagerComponentAccess.ProjectManager.ActiveProject;
            ModelFactory.Methods["GetEcuFlatViewPrototype"] = (state, args)
                => ((IEcuConfiguration)state.Self).EcuExtractSystemRef.Value?.RootSoftwareComposition.Value;
            return true;
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate
{
    public interface ISystem : IPackageableElement
    {
        ISingleChildDescriptor<IRootSwCompositionPrototype> RootSoftwareComposition { get; }
    }

    public interface IRootSwCompositionPrototype : IIdentifiable
    {
    }

    public interface IEcuInstance : IPackageableElement
    {
    }
}
