// Stand-in for the host SystemDesk's AUTOSAR software-component template model (data types, data prototypes):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.AutosarParameterRefSubtypes;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype
{
    public interface IApplicationDataType : IARElement, IHasSwDataDefProps
    {
        IPrimitiveDescriptor<string> Category { get; }

        ISingleChildDescriptor<ISwDataDefProps> SwDataDefProps { get; }

        /// <summary>The record layout of the type's values.</summary>
        ISwRecordLayout RecordLayout { get; set; }

        EntityFoundation.Core.ElementCheckResult TrySetCategory(string category);
    }

    public interface IAutosarDataPrototype : IIdentifiable, ITargetRef
    {
        IReferenceDescriptor<IARElement> TypeTref { get; }

        ISingleChildDescriptor<ISwDataDefProps> SwDataDefProps { get; }

        /// <summary>The first variant of the SwDataDefProps, created if there is none.</summary>
        ISwDataDefPropsConditional CreateOrGetSwDataDefProps();
    }

    public interface IParameterDataPrototype : IAutosarDataPrototype, ILocalParameterRef
    {
    }

    public interface IVariableDataPrototype : IAutosarDataPrototype
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype
{
    public interface IDataTypeMappingSet : IARElement
    {
        IListDescriptor<IDataTypeMap> DataTypeMaps { get; }
    }

    public interface IDataTypeMap : IARObject
    {
        IReferenceDescriptor<IApplicationDataType> ApplicationDataTypeRef { get; }

        IReferenceDescriptor<IImplementationDataType> ImplementationDataTypeRef { get; }
    }

    public static class DataPrototypeExtensions
    {
        /// <summary>True when the prototype's calibration access is readOnly (measurable) or readWrite (calibratable);
        /// an unset access is readOnly (AUTOSAR's default).</summary>
        public static bool IsCalibratableOrMeasurable(this IAutosarDataPrototype dataPrototype)
            => dataPrototype.SwDataDefProps.Value?.SwDataDefPropsVariants.Any(v => v.SwCalibrationAccess.Value == SwCalibrationAccessEnum.NotAccessible) != true;
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.AutosarParameterRefSubtypes
{
    /// <summary>What the local parameter of an AutosarParameterRef may be.</summary>
    public interface ILocalParameterRef : IIdentifiable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior
{
    public interface ISwcInternalBehavior : IInternalBehavior
    {
        IListDescriptor<IInstantiationDataDefProps> InstantiationDataDefPropss { get; }
    }

    public interface IAutosarParameterRef : IARObject
    {
        IReferenceDescriptor<ILocalParameterRef> LocalParameterRef { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;

    public interface ISwComponentType : IARElement
    {
    }

    public interface IAtomicSwComponentType : ISwComponentType
    {
        IListDescriptor<ISwcInternalBehavior> InternalBehaviors { get; }
    }

    public interface IApplicationSwComponentType : IAtomicSwComponentType
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;

    public interface ICompositionSwComponentType : ISwComponentType
    {
        IListDescriptor<ISwComponentPrototype> Components { get; }
    }

    public interface ISwComponentPrototype : IIdentifiable
    {
        IReferenceDescriptor<ISwComponentType> TypeTref { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;

    public interface ISwcImplementation : IImplementation
    {
        IReferenceDescriptor<ISwcInternalBehavior> BehaviorRef { get; }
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

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;

    public interface IArgumentDataPrototype : IAutosarDataPrototype
    {
    }

    public interface IClientServerOperation : IIdentifiable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype
{
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    public interface IApplicationPrimitiveDataType : IApplicationDataType
    {
    }

    public interface IApplicationArrayDataType : IApplicationDataType
    {
        ISingleChildDescriptor<IApplicationArrayElement> Element { get; }

        ElementCheckResult TrySetArraySizeSemantics(ArraySizeSemanticsEnum arraySizeSemantics);

        ElementCheckResult TrySetMaxNumberOfElements(string maxNumberOfElements);

        ElementCheckResult TrySetElementTypeTRef(IApplicationDataType elementType);
    }

    /// <summary>The element of an array type: size and element type.</summary>
    public interface IApplicationArrayElement : IIdentifiable
    {
        IPrimitiveDescriptor<ArraySizeSemanticsEnum?> ArraySizeSemantics { get; }

        IPrimitiveDescriptor<string> MaxNumberOfElements { get; }

        IReferenceDescriptor<IApplicationDataType> TypeTref { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior
{
    /// <summary>Data definition properties of one instance of a parameter.</summary>
    public interface IInstantiationDataDefProps : IARObject, IHasSwDataDefProps
    {
        ISingleChildDescriptor<IAutosarParameterRef> ParameterInstance { get; }

        ISingleChildDescriptor<ISwDataDefProps> SwDataDefProps { get; }
    }
}
