// Stand-in for the host SystemDesk's AUTOSAR common structure model (implementation data types,
// internal behaviours): interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes
{
    public interface IImplementationDataType : IARElement
    {
        IPrimitiveDescriptor<string> Category { get; }

        IListDescriptor<IImplementationDataTypeElement> SubElements { get; }

        ISingleChildDescriptor<DataDictionary.ISwDataDefPropsConditional> SwDataDefProps { get; }

        /// <summary>The base type of a VALUE type (its SwDataDefProps' BaseTypeRef); null if it has none.</summary>
        AsamHdo.BaseTypes.ISwBaseType GetBaseType();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior
{
    public interface IInternalBehavior : IIdentifiable
    {
        IListDescriptor<SWComponentTemplate.Datatype.IParameterDataPrototype> ConstantMemorys { get; }

        IListDescriptor<SWComponentTemplate.Datatype.IVariableDataPrototype> StaticMemorys { get; }

        IListDescriptor<SWComponentTemplate.Datatype.IDataTypeMappingSet> DataTypeMappingRefs { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation
{
    public interface IImplementation : IARElement
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    public enum ArraySizeSemanticsEnum
    {
        FIXED_SIZE,
        VARIABLE_SIZE
    }

    public interface IImplementationDataTypeElement : IIdentifiable, IHasSwDataDefProps
    {
        IPrimitiveDescriptor<string> Category { get; }

        IPrimitiveDescriptor<ArraySizeSemanticsEnum?> ArraySizeSemantics { get; }

        IPrimitiveDescriptor<string> ArraySize { get; }

        IListDescriptor<IImplementationDataTypeElement> SubElements { get; }

        ElementCheckResult TrySetArraySize(string arraySize);
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap.AliasNameAssignmentSubtypes
{
    /// <summary>What an alias name assignment may name.</summary>
    public interface IIdentifiableRef : IReferrable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap.AliasNameAssignmentSubtypes;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    public interface IFlatMap : IARElement
    {
        IListDescriptor<IFlatInstanceDescriptor> Instances { get; }
    }

    public interface IFlatInstanceDescriptor : IIdentifiable
    {
        ISingleChildDescriptor<IAnyInstanceRef> UpstreamReferenceIref { get; }
    }

    public interface IAliasNameSet : IARElement
    {
        IListDescriptor<IAliasNameAssignment> AliasNames { get; }
    }

    public interface IAliasNameAssignment : IARObject
    {
        IReferenceDescriptor<IFlatInstanceDescriptor> FlatInstanceRef { get; }

        IReferenceDescriptor<IIdentifiableRef> IdentifiableRef { get; }

        IPrimitiveDescriptor<string> ShortLabel { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    public interface IMcFunction : IARElement
    {
        ISingleChildDescriptor<IMcFunctionDataRefSet> DefCalprmSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> RefCalprmSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> InMeasurementSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> OutMeasurementSet { get; }

        ISingleChildDescriptor<IMcFunctionDataRefSet> LocMeasurementSet { get; }

        IListDescriptor<IMcFunction> SubFunctionRefs { get; }
    }

    public interface IMcFunctionDataRefSet : IARObject
    {
        IListDescriptor<IMcFunctionDataRefSetConditional> McFunctionDataRefSetVariants { get; }
    }

    public interface IMcFunctionDataRefSetConditional : IARObject
    {
        IListDescriptor<IFlatInstanceDescriptor> FlatMapEntryRefs { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    public interface IMcGroup : IARElement
    {
        ISingleChildDescriptor<IMcGroupDataRefSet> RefCalprmSet { get; }

        ISingleChildDescriptor<IMcGroupDataRefSet> RefMeasurementSet { get; }

        IListDescriptor<IMcFunction> McFunctionRefs { get; }

        IListDescriptor<IMcGroup> SubGroupRefs { get; }
    }

    public interface IMcGroupDataRefSet : IARObject
    {
        IListDescriptor<IMcGroupDataRefSetConditional> McGroupDataRefSetVariants { get; }
    }

    public interface IMcGroupDataRefSetConditional : IARObject
    {
        IListDescriptor<IFlatInstanceDescriptor> FlatMapEntryRefs { get; }
    }
}
