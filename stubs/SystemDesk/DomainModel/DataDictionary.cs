// Stand-in for the host SystemDesk's AUTOSAR data dictionary model (record layouts, axes):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary
{
    public interface ISwRecordLayout : IARElement
    {
        ISingleChildDescriptor<ISwRecordLayoutGroup> SwRecordLayoutGroup { get; }
    }

    public interface ISwGenericAxisParamType : IIdentifiable
    {
        IPrimitiveDescriptor<string> Category { get; }
    }

    public interface ISwGenericAxisParam : IBaseElement
    {
        IReferenceDescriptor<ISwGenericAxisParamType> SwGenericAxisParamTypeRef { get; }

        IListDescriptor<GenericStructure.VariantHandling.INumericalValueVariationPoint> Vf { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
    using MonotonyEnum = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.MonotonyEnum;

    public enum CalprmAxisCategoryEnum
    {
        COM_AXIS,
        CURVE_AXIS,
        FIX_AXIS,
        RES_AXIS,
        STD_AXIS
    }

    public enum SwCalibrationAccessEnum
    {
        NotAccessible,
        ReadOnly,
        ReadWrite
    }

    /// <summary>An element with data definition properties.</summary>
    public interface IHasSwDataDefProps : IARObject
    {
        ISingleChildDescriptor<ISwDataDefPropsConditional> SwDataDefProps { get; }

        /// <summary>The element's data definition properties, created if it has none.</summary>
        ISwDataDefPropsConditional CreateOrGetSwDataDefProps();
    }

    public interface ISwDataDefPropsConditional : IARObject
    {
        IReferenceDescriptor<ISwBaseType> BaseTypeRef { get; }

        IReferenceDescriptor<IImplementationDataType> ImplementationDataTypeRef { get; }

        IReferenceDescriptor<ICompuMethod> CompuMethodRef { get; }

        IReferenceDescriptor<IDataConstr> DataConstrRef { get; }

        IPrimitiveDescriptor<SwCalibrationAccessEnum?> SwCalibrationAccess { get; }

        IPrimitiveDescriptor<string> DisplayFormat { get; }

        IPrimitiveDescriptor<double?> StepSize { get; }

        ISingleChildDescriptor<ISwCalprmAxisSet> SwCalprmAxisSet { get; }

        ISingleChildDescriptor<ISwTextProps> SwTextProps { get; }

        ISingleChildDescriptor<INumericalValueVariationPoint> SwValueBlockSize { get; }

        IListDescriptor<INumericalValueVariationPoint> SwValueBlockSizeMults { get; }

        ElementCheckResult TrySetImplementationDataTypeRef(IImplementationDataType implementationDataType);
    }

    public interface ISwTextProps : IARObject
    {
        IPrimitiveDescriptor<ArraySizeSemanticsEnum?> ArraySizeSemantics { get; }

        ISingleChildDescriptor<IIntegerValueVariationPoint> SwMaxTextSize { get; }
    }

    public interface ISwCalprmAxisSet : IARObject
    {
        IListDescriptor<ISwCalprmAxis> SwCalprmAxis { get; }
    }

    public interface ISwCalprmAxis : IARObject
    {
        IPrimitiveDescriptor<uint?> SwAxisIndex { get; }

        IPrimitiveDescriptor<CalprmAxisCategoryEnum?> Category { get; }

        IPrimitiveDescriptor<string> DisplayFormat { get; }

        /// <summary>The axis' type properties: individual or grouped (shared) axis.</summary>
        SwCalprmAxisTypePropsDescriptor SwAxisGrouped { get; }
    }

    /// <summary>Axis type properties: an individual axis or a grouped one.</summary>
    public interface ISwCalprmAxisTypeProps : IARObject
    {
    }

    public class SwCalprmAxisTypePropsDescriptor : Descriptor<ISwCalprmAxisTypeProps>
    {
        public ISwAxisIndividual SetNewSwAxisIndividual() => SetNew<ISwAxisIndividual>();

        public ISwAxisGrouped SetNewSwAxisGrouped() => SetNew<ISwAxisGrouped>();

        private T SetNew<T>() where T : ISwCalprmAxisTypeProps
        {
            var value = ModelFactory.Create<T>(Owner);
            Set(value);
            return value;
        }
    }

    public interface ISwAxisIndividual : ISwCalprmAxisTypeProps
    {
        IReferenceDescriptor<ICompuMethod> CompuMethodRef { get; }

        IReferenceDescriptor<IDataConstr> DataConstrRef { get; }

        ISingleChildDescriptor<IIntegerValueVariationPoint> SwMaxAxisPoints { get; }

        ISingleChildDescriptor<IIntegerValueVariationPoint> SwMinAxisPoints { get; }

        IListDescriptor<ISwVariableRefProxy> SwVariableRefs { get; }

        IPrimitiveDescriptor<MonotonyEnum?> Monotony { get; }

        ISingleChildDescriptor<ISwAxisGeneric> SwAxisGeneric { get; }
    }

    public interface ISwAxisGrouped : ISwCalprmAxisTypeProps
    {
        IReferenceDescriptor<IApplicationPrimitiveDataType> SharedAxisTypeRef { get; }

        ISingleChildDescriptor<IAutosarParameterRef> ArParameter { get; }
    }

    /// <summary>A reference to the variable that is the input of an axis.</summary>
    public interface ISwVariableRefProxy : IARObject
    {
        ISingleChildDescriptor<IAutosarVariableRef> AutosarVariable { get; }
    }

    public interface IAutosarVariableRef : IARObject
    {
        IReferenceDescriptor<IVariableDataPrototype> LocalVariableRef { get; }
    }

    public interface ISwAxisGeneric : IARObject
    {
        IReferenceDescriptor<ISwAxisType> SwAxisTypeRef { get; }

        IListDescriptor<ISwGenericAxisParam> SwGenericAxisParams { get; }
    }

    public interface ISwAxisType : IARElement
    {
        IPrimitiveDescriptor<string> Category { get; }

        IListDescriptor<ISwGenericAxisParamType> SwGenericAxisParamTypes { get; }
    }

    public interface ISwRecordLayoutGroup : IARObject
    {
        IPrimitiveDescriptor<string> ShortLabel { get; }

        IPrimitiveDescriptor<string> Category { get; }

        IPrimitiveDescriptor<uint?> SwRecordLayoutGroupAxis { get; }

        IPrimitiveDescriptor<string> SwRecordLayoutGroupIndex { get; }

        IPrimitiveDescriptor<int?> SwRecordLayoutGroupFrom { get; }

        IPrimitiveDescriptor<int?> SwRecordLayoutGroupTo { get; }

        ISingleChildDescriptor<ISwRecordLayoutGroupContent> SwRecordLayoutGroupContent { get; }
    }

    public interface ISwRecordLayoutGroupContent : IARObject
    {
        IListDescriptor<ISwRecordLayoutV> SwRecordLayoutV { get; }

        IListDescriptor<ISwRecordLayoutGroup> SwRecordLayoutGroup { get; }
    }

    public interface ISwRecordLayoutV : IARObject
    {
        IPrimitiveDescriptor<string> SwRecordLayoutVProp { get; }

        IReferenceDescriptor<ISwBaseType> BaseTypeRef { get; }

        IPrimitiveDescriptor<uint?> SwRecordLayoutVAxis { get; }

        IPrimitiveDescriptor<string> SwRecordLayoutVIndex { get; }
    }
}
