// Stand-in for the host SystemDesk's AUTOSAR common structure model (implementation data types,
// internal behaviours): interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes
{
    public interface IImplementationDataType : IARElement, IImplementationDataTypeContent
    {
        /// <summary>The base type of a VALUE type (BaseTypeRef of its first SwDataDefProps variant); null if it has none.</summary>
        AsamHdo.BaseTypes.ISwBaseType GetBaseType();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior
{
    public interface IInternalBehavior : IIdentifiable, GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes.IContextElementRef
    {
        IListDescriptor<IVariableDataPrototype> StaticMemorys { get; }

        IListDescriptor<IParameterDataPrototype> ConstantMemorys { get; }

        IListDescriptor<IDataTypeMappingSet> DataTypeMappingRefs { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation
{
    public interface IImplementation : IARElement
    {
        ISingleChildDescriptor<IMcSupportData> McSupport { get; }

        /// <summary>The internal behaviour the implementation implements (a member: the A2L export script engine
        /// calls it without importing this namespace).</summary>
        IInternalBehavior GetInternalBehavior();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes
{
    /// <summary>What implementation data types and their elements have in common.</summary>
    public interface IImplementationDataTypeContent : IIdentifiable
    {
        IPrimitiveDescriptor<string> Category { get; }

        IListDescriptor<IImplementationDataTypeElement> SubElements { get; }

        ISingleChildDescriptor<ISwDataDefProps> SwDataDefProps { get; }

        /// <summary>The first variant of the SwDataDefProps, created if there is none.</summary>
        ISwDataDefPropsConditional CreateOrGetSwDataDefProps();
    }

    public interface IImplementationDataTypeElement : IImplementationDataTypeContent
    {
        IPrimitiveDescriptor<uint> ArraySize { get; }

        IPrimitiveDescriptor<ArraySizeSemanticsEnum?> ArraySizeSemantics { get; }

        EntityFoundation.Core.ElementCheckResult TrySetArraySize(string arraySize);
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap
{
    public interface IFlatMap : IARElement
    {
        IListDescriptor<IFlatInstanceDescriptor> Instances { get; }
    }

    public interface IFlatInstanceDescriptor : IIdentifiable
    {
        ISingleChildDescriptor<IAnyInstanceRef> UpstreamReferenceIref { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;

    public interface IMcSupportData : IARObject
    {
        McDataInstances McVariableInstances { get; }

        McDataInstances McParameterInstances { get; }
    }

    public interface IMcDataInstance : IIdentifiable
    {
        IPrimitiveDescriptor<string> Category { get; }

        IPrimitiveDescriptor<string> Symbol { get; }

        IPrimitiveDescriptor<string> SymbolNamePattern { get; }

        IPrimitiveDescriptor<uint> ArraySize { get; }

        IReferenceDescriptor<IFlatInstanceDescriptor> FlatMapEntryRef { get; }

        ISingleChildDescriptor<ISwDataDefProps> ResultingProperties { get; }

        McDataInstances SubElements { get; }
    }

    /// <summary>A list of McDataInstances.</summary>
    public class McDataInstances : ListDescriptor<IMcDataInstance>
    {
        public IMcDataInstance AddNew(bool foldOutShortNameSchema) => AddNew<IMcDataInstance>();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation
{
    public static class ImplementationStatic
    {
        public static StaticDescriptor McSupport { get; } = StaticDescriptors.For<IImplementation>(nameof(IImplementation.McSupport));
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;

    public interface IModeDeclarationGroupPrototype : IIdentifiable, ITargetRef
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes
{
    public enum ArraySizeSemanticsEnum
    {
        FIXED_SIZE
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap.AliasNameAssignmentSubtypes
{
    /// <summary>What an alias name assignment may name.</summary>
    public interface IIdentifiableRef : IReferrable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;

    public static partial class ModelBehaviour
    {
        private static readonly bool ImplementationRegistered = RegisterImplementation();

        private static bool RegisterImplementation()
        {
            ModelFactory.Methods["GetInternalBehavior"] = (state, args) => (state.Self as ISwcImplementation)?.BehaviorRef.Value;
            return true;
        }
    }
}
