// Stand-in for the host SystemDesk's AUTOSAR software-component template model (data types, data prototypes):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype
{
    public interface IApplicationDataType : IARElement
    {
    }

    public interface IAutosarDataPrototype : IIdentifiable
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
    public interface IPortPrototype : IIdentifiable
    {
    }

    public interface IPPortPrototype : IPortPrototype
    {
    }

    public interface IRPortPrototype : IPortPrototype
    {
    }

    public interface IPRPortPrototype : IPortPrototype
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;

    public interface ISwcInternalBehavior : IInternalBehavior
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;

    public interface IArgumentDataPrototype : IAutosarDataPrototype
    {
    }
}
