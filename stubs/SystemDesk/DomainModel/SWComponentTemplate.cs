// Stand-in for the host SystemDesk's AUTOSAR software-component template model (data types, data prototypes):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype
{
    public interface IApplicationDataType : IAutosarDataType, DataDictionary.IHasSwDataDefProps
    {
        IPrimitiveDescriptor<string> Category { get; }

        /// <summary>The record layout of the type's values.</summary>
        DataDictionary.ISwRecordLayout RecordLayout { get; set; }

        EntityFoundation.Core.ElementCheckResult TrySetCategory(string category);
    }

    public interface IAutosarDataPrototype : IIdentifiable, DataDictionary.IHasSwDataDefProps
    {
        IReferenceDescriptor<IAutosarDataType> TypeTref { get; }
    }

    public interface IParameterDataPrototype : IAutosarDataPrototype, SwcInternalBehavior.AutosarParameterRefSubtypes.ILocalParameterRef
    {
    }

    public interface IVariableDataPrototype : IAutosarDataPrototype
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    public interface IAutosarDataType : IARElement
    {
    }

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

    public interface IDataTypeMappingSet : IARElement
    {
        IListDescriptor<IDataTypeMap> DataTypeMaps { get; }
    }

    public interface IDataTypeMap : IARObject
    {
        IReferenceDescriptor<IApplicationDataType> ApplicationDataTypeRef { get; }

        IReferenceDescriptor<IImplementationDataType> ImplementationDataTypeRef { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.AutosarParameterRefSubtypes
{
    /// <summary>What a local parameter reference may point to.</summary>
    public interface ILocalParameterRef : IReferrable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior.AutosarParameterRefSubtypes;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

    public interface ISwcInternalBehavior : IInternalBehavior
    {
        IListDescriptor<IInstantiationDataDefProps> InstantiationDataDefPropss { get; }
    }

    /// <summary>Data definition properties of one instance of a parameter.</summary>
    public interface IInstantiationDataDefProps : IARObject, IHasSwDataDefProps
    {
        ISingleChildDescriptor<IAutosarParameterRef> ParameterInstance { get; }
    }

    public interface IAutosarParameterRef : IARObject
    {
        IReferenceDescriptor<ILocalParameterRef> LocalParameterRef { get; }
    }
}
