// Stand-in for the host SystemDesk's AUTOSAR system template model (system, root software composition):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate
{
    public interface ISystem : IARElement
    {
        IListDescriptor<IRootSwCompositionPrototype> RootSoftwareCompositions { get; }
    }

    public interface IRootSwCompositionPrototype : IIdentifiable
    {
        IReferenceDescriptor<ICompositionSwComponentType> SoftwareCompositionTref { get; }
    }
}
