// Stand-in for the host SystemDesk's AUTOSAR ASAM HDO model (computation methods, units, constraints):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod
{
    public interface ICompuMethod : IARElement
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units
{
    public interface IUnit : IARElement
    {
    }

    public interface IPhysicalDimension : IARElement
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes
{
    /// <summary>A base type: size in bits and encoding ("2C", "NONE", "IEEE754", "BOOLEAN").</summary>
    public interface ISwBaseType : IARElement
    {
        IPrimitiveDescriptor<uint> BaseTypeSize { get; }

        IPrimitiveDescriptor<string> BaseTypeEncoding { get; }
    }
}
