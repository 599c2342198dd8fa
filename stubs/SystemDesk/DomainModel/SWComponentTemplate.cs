// Stand-in for the host SystemDesk's AUTOSAR software-component template model (data types, data prototypes):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype
{
    public interface IApplicationDataType : IARElement
    {
    }

    public interface IAutosarDataPrototype : IIdentifiable, GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes.ITargetRef
    {
    }

    public interface IParameterDataPrototype : IAutosarDataPrototype
    {
    }

    public interface IVariableDataPrototype : IAutosarDataPrototype
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;

    public interface ISwComponentType : IARElement
    {
    }

    public interface IPortPrototype : IIdentifiable, IContextElementRef
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;

    public interface ISwComponentPrototype : IIdentifiable, IContextElementRef
    {
        IReferenceDescriptor<ISwComponentType> TypeTref { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;

    public interface IClientServerOperation : IIdentifiable, IContextElementRef
    {
    }

    public interface IArgumentDataPrototype : IAutosarDataPrototype
    {
    }
}
