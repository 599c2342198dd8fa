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
