// Stand-in for the host SystemDesk's AUTOSAR measurement and calibration support model (McFunctions, McGroups and their data reference sets; McSupportData in CommonStructure.cs) with type-level descriptors:
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport
{
    public interface IMcFunction : IPackageableElement, IEntityId
    {
        IListDescriptor<IMcFunction> SubFunctionRefs { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> InMeasurementSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> LocMeasurementSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> OutMeasurementSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> DefCalprmSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> RefCalprmSet { get; }
    }

    public interface IMcFunctionDataRefSet : IBaseElement
    {
        ICreateableListDescriptor<IMcFunctionDataRefSetConditional> McFunctionDataRefSetVariants { get; }
    }

    public interface IMcFunctionDataRefSetContent : IBaseElement
    {
        IListDescriptor<IFlatInstanceDescriptor> FlatMapEntryRefs { get; }

        IListDescriptor<IMcDataInstance> McDataInstanceRefs { get; }
    }

    public interface IMcFunctionDataRefSetConditional : IMcFunctionDataRefSetContent
    {
    }

    public static class McSupportDataStatic
    {
        public static StaticDescriptor McVariableInstances { get; } = StaticDescriptors.For<IMcSupportData>(nameof(IMcSupportData.McVariableInstances));

        public static StaticDescriptor McParameterInstances { get; } = StaticDescriptors.For<IMcSupportData>(nameof(IMcSupportData.McParameterInstances));
    }

    public static class McDataInstanceStatic
    {
        public static StaticDescriptor FlatMapEntryRef { get; } = StaticDescriptors.For<IMcDataInstance>(nameof(IMcDataInstance.FlatMapEntryRef));
    }

    public static class McFunctionStatic
    {
        public static StaticDescriptor SubFunctionRefs { get; } = StaticDescriptors.For<IMcFunction>(nameof(IMcFunction.SubFunctionRefs));
    }

    public static class McFunctionDataRefSetStatic
    {
        public static StaticDescriptor McFunctionDataRefSetVariants { get; } = StaticDescriptors.For<IMcFunctionDataRefSet>(nameof(IMcFunctionDataRefSet.McFunctionDataRefSetVariants));
    }

    public static class McFunctionDataRefSetContentStatic
    {
        public static StaticDescriptor FlatMapEntryRefs { get; } = StaticDescriptors.For<IMcFunctionDataRefSetContent>(nameof(IMcFunctionDataRefSetContent.FlatMapEntryRefs));
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;

    public interface IMcGroup : IPackageableElement, IEntityId
    {
        IListDescriptor<IMcGroup> SubGroupRefs { get; }

        IListDescriptor<IMcFunction> McFunctionRefs { get; }

        ISingleChildDescriptor<IMcGroupDataRefSet> RefMeasurementSet { get; }

        ISingleChildDescriptor<IMcGroupDataRefSet> RefCalprmSet { get; }
    }

    public interface IMcGroupDataRefSet : IBaseElement
    {
        ICreateableListDescriptor<IMcGroupDataRefSetConditional> McGroupDataRefSetVariants { get; }
    }

    public interface IMcGroupDataRefSetContent : IBaseElement
    {
        IListDescriptor<IFlatInstanceDescriptor> FlatMapEntryRefs { get; }

        IListDescriptor<IMcDataInstance> McDataInstanceRefs { get; }
    }

    public interface IMcGroupDataRefSetConditional : IMcGroupDataRefSetContent
    {
    }
}
