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
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap
{
    public interface IFlatInstanceDescriptor : IIdentifiable
    {
        ISingleChildDescriptor<IAnyInstanceRef> UpstreamReferenceIref { get; }
    }

    public interface IAliasNameSet : IARElement
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;

    public interface IMcDataInstance : IIdentifiable
    {
        IReferenceDescriptor<IFlatInstanceDescriptor> FlatMapEntryRef { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;

    public interface IMcFunction : IARElement
    {
        IListDescriptor<IMcFunction> SubFunctionRefs { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> InMeasurementSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> LocMeasurementSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> OutMeasurementSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> DefCalprmSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> RefCalprmSet { get; }
    }

    public interface IMcFunctionDataRefSet : IARObject
    {
        ICreateableListDescriptor<IMcFunctionDataRefSetConditional> McFunctionDataRefSetVariants { get; }
    }

    public interface IMcFunctionDataRefSetContent : IARObject
    {
        IListDescriptor<IFlatInstanceDescriptor> FlatMapEntryRefs { get; }

        IListDescriptor<IMcDataInstance> McDataInstanceRefs { get; }
    }

    public interface IMcFunctionDataRefSetConditional : IMcFunctionDataRefSetContent
    {
    }

    public interface IMcGroup : IARElement
    {
        IListDescriptor<IMcGroup> SubGroupRefs { get; }

        IListDescriptor<IMcFunction> McFunctionRefs { get; }

        ISingleChildDescriptor<IMcGroupDataRefSet> RefMeasurementSet { get; }

        ISingleChildDescriptor<IMcGroupDataRefSet> RefCalprmSet { get; }
    }

    public interface IMcGroupDataRefSet : IARObject
    {
        ICreateableListDescriptor<IMcGroupDataRefSetConditional> McGroupDataRefSetVariants { get; }
    }

    public interface IMcGroupDataRefSetContent : IARObject
    {
        IListDescriptor<IFlatInstanceDescriptor> FlatMapEntryRefs { get; }

        IListDescriptor<IMcDataInstance> McDataInstanceRefs { get; }
    }

    public interface IMcGroupDataRefSetConditional : IMcGroupDataRefSetContent
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;

    public interface IModeDeclarationGroupPrototype : IIdentifiable, ITargetRef
    {
    }
}
