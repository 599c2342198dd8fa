// Stand-in for the host SystemDesk's AUTOSAR common structure model (implementation data types,
// internal behaviours): interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes
{
    public interface IImplementationDataType : IARElement
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior
{
    public interface IInternalBehavior : IIdentifiable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation
{
    public interface IImplementation : IARElement
    {
        ISingleChildDescriptor<torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport.IMcSupportData> McSupport { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation
{
    using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

    public static class ImplementationStatic
    {
        public static StaticDescriptor McSupport { get; } = StaticDescriptors.For<IImplementation>(nameof(IImplementation.McSupport));
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration
{
    public interface IModeDeclarationGroupPrototype : IIdentifiable
    {
    }
}
