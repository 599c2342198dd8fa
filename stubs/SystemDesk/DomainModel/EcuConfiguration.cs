// Stand-in for the host SystemDesk's ECU configuration behaviour (torneTec.SystemDesk.DomainModel; the interface is in
// GenericStructure.cs): its flat view prototype is the root composition prototype of its ECU extract system. Also the
// element-wide members (SdId, ElementType, images), the subtree query and the ECU instance.
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    /// <summary>An element with a stable identity (SdId).</summary>
    public interface IEntityId : IBaseElement
    {
    }

    public enum AsyncReasonEnum
    {
        None
    }

    public static class SubtreeExtensions
    {
        /// <summary>The elements of type T in the element's subtree (the element included), up to the given depth.</summary>
        public static IEnumerable<T> GetTypeFromSubtree<T>(this IBaseElement element, int depth = int.MaxValue)
            => ModelFactory.Descendants(element, depth).OfType<T>();
    }

    public static partial class ModelBehaviour
    {
        private static readonly bool EcuConfigurationRegistered = RegisterEcuConfiguration();

        private static bool RegisterEcuConfiguration()
        {
            ModelFactory.ComputedProperties["SdId"] = state => state.Id;
            ModelFactory.ComputedProperties["ElementType"] = state => state.Type.Name.Substring(1);
            ModelFactory.ComputedProperties["ActualWpfImage"] = state => new ElementImage();
            ModelFactory.Methods["StopCheckingForAsync"] = (state, args) => null;
            ModelFactory.Methods["StartCheckingForAsync"] = (state, args) => null;
            ModelFactory.Methods["CheckIsAlive"] = (state, args) => !state.IsDeleted;
            ModelFactory.Methods["GetEcuFlatViewPrototype"] = (state, args)
                => ((IEcuConfiguration)state.Self).EcuExtractSystemRef.Value?.RootSoftwareCompositions.FirstOrDefault();
            return true;
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate
{
    public interface IEcuInstance : IPackageableElement
    {
    }
}
