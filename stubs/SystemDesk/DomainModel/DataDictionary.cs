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
    }

    public interface ISwGenericAxisParamType : IIdentifiable
    {
    }

    public interface ISwGenericAxisParam : IBaseElement
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary
{
    public enum SwCalibrationAccessEnum { NotAccessible, ReadOnly, ReadWrite }

    public enum CalprmAxisCategoryEnum { STD_AXIS, FIX_AXIS, COM_AXIS, RES_AXIS }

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
    }

    public interface ISwCalprmAxisSet : IARObject
    {
        IListDescriptor<ISwCalprmAxis> SwCalprmAxis { get; }
    }

    public interface ISwCalprmAxis : IARObject
    {
        IPrimitiveDescriptor<CalprmAxisCategoryEnum?> Category { get; }

        SwCalprmAxisTypePropsDescriptor SwAxisGrouped { get; }
    }

    public interface ISwCalprmAxisTypeProps : IARObject
    {
    }

    public interface ISwAxisGrouped : ISwCalprmAxisTypeProps
    {
        ISingleChildDescriptor<IAutosarParameterRef> ArParameter { get; }

        IReferenceDescriptor<IMcDataInstance> McDataInstanceRef { get; }
    }

    /// <summary>The axis properties of a calprm axis (grouped or individual).</summary>
    public class SwCalprmAxisTypePropsDescriptor : Descriptor<ISwCalprmAxisTypeProps>
    {
        public ISwAxisGrouped SetNewSwAxisGrouped()
        {
            Set(ModelFactory.Create<ISwAxisGrouped>(Owner));
            return (ISwAxisGrouped)Value;
        }
    }
}
