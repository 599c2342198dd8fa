// Stand-in for the host SystemDesk's AUTOSAR system template and ECU configuration model: interfaces
// implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate
{
    public interface ISystem : IARElement
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    public interface IEcuConfiguration : IARElement
    {
        IReferenceDescriptor<ISystem> EcuExtractSystemRef { get; }
    }
}
