// Stand-in for the host SystemDesk's AUTOSAR data dictionary model (record layouts, axes):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;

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
    public enum SwCalibrationAccessEnum { NotAccessible, ReadOnly, ReadWrite }

    public enum CalprmAxisCategoryEnum { STD_AXIS, FIX_AXIS, COM_AXIS, RES_AXIS, CURVE_AXIS }

    public interface ISwDataDefProps : IARObject
    {
        IListDescriptor<ISwDataDefPropsConditional> SwDataDefPropsVariants { get; }
    }

    public interface ISwDataDefPropsConditional : IARObject
    {
        IReferenceDescriptor<ISwBaseType> BaseTypeRef { get; }

        IReferenceDescriptor<IImplementationDataType> ImplementationDataTypeRef { get; }

        IPrimitiveDescriptor<SwCalibrationAccessEnum?> SwCalibrationAccess { get; }

        ISingleChildDescriptor<ISwCalprmAxisSet> SwCalprmAxisSet { get; }

        IReferenceDescriptor<AsamHdo.ComputationMethod.ICompuMethod> CompuMethodRef { get; }

        IReferenceDescriptor<AsamHdo.Constraints.IDataConstr> DataConstrRef { get; }

        IPrimitiveDescriptor<string> DisplayFormat { get; }

        IPrimitiveDescriptor<double?> StepSize { get; }

        ISingleChildDescriptor<ISwTextProps> SwTextProps { get; }

        ISingleChildDescriptor<GenericStructure.VariantHandling.INumericalValueVariationPoint> SwValueBlockSize { get; }

        IListDescriptor<GenericStructure.VariantHandling.INumericalValueVariationPoint> SwValueBlockSizeMults { get; }

        ElementCheckResult TrySetImplementationDataTypeRef(IImplementationDataType implementationDataType);
    }

    public interface ISwCalprmAxisSet : IARObject
    {
        IListDescriptor<ISwCalprmAxis> SwCalprmAxis { get; }
    }

    public interface ISwCalprmAxis : IARObject
    {
        IPrimitiveDescriptor<CalprmAxisCategoryEnum?> Category { get; }

        SwCalprmAxisTypePropsDescriptor SwAxisGrouped { get; }

        IPrimitiveDescriptor<uint?> SwAxisIndex { get; }

        IPrimitiveDescriptor<string> DisplayFormat { get; }
    }

    public interface ISwCalprmAxisTypeProps : IARObject
    {
    }

    public interface ISwAxisGrouped : ISwCalprmAxisTypeProps
    {
        ISingleChildDescriptor<IAutosarParameterRef> ArParameter { get; }

        IReferenceDescriptor<IMcDataInstance> McDataInstanceRef { get; }

        IReferenceDescriptor<SWComponentTemplate.Datatype.IApplicationPrimitiveDataType> SharedAxisTypeRef { get; }
    }

    /// <summary>The axis properties of a calprm axis (grouped or individual).</summary>
    public class SwCalprmAxisTypePropsDescriptor : Descriptor<ISwCalprmAxisTypeProps>
    {
        public ISwAxisGrouped SetNewSwAxisGrouped()
        {
            Set(ModelFactory.Create<ISwAxisGrouped>(Owner));
            return (ISwAxisGrouped)Value;
        }

        public ISwAxisIndividual SetNewSwAxisIndividual()
        {
            Set(ModelFactory.Create<ISwAxisIndividual>(Owner));
            return (ISwAxisIndividual)Value;
        }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
    using MonotonyEnum = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.MonotonyEnum;

    /// <summary>An element with SwDataDefProps.</summary>
    public interface IHasSwDataDefProps : IARObject
    {
        /// <summary>The first variant of the element's SwDataDefProps, created if there is none.</summary>
        ISwDataDefPropsConditional CreateOrGetSwDataDefProps();
    }

    public interface ISwTextProps : IARObject
    {
        IPrimitiveDescriptor<ArraySizeSemanticsEnum?> ArraySizeSemantics { get; }

        ISingleChildDescriptor<IIntegerValueVariationPoint> SwMaxTextSize { get; }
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
