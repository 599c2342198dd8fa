// Stand-in for the host SystemDesk's AUTOSAR common structure model (implementation data types,
// internal behaviours): interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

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
        IListDescriptor<IParameterDataPrototype> ConstantMemorys { get; }

        IListDescriptor<IVariableDataPrototype> StaticMemorys { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation
{
    public interface IImplementation : IARElement
    {
        IReferenceDescriptor<IInternalBehavior> BehaviorRef { get; }

        ISingleChildDescriptor<IMcSupportData> McSupport { get; }

        /// <summary>The internal behaviour the implementation implements (BehaviorRef).</summary>
        IInternalBehavior GetInternalBehavior();
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport
{
    /// <summary>The measurement and calibration support data of an implementation.</summary>
    public interface IMcSupportData : IARObject
    {
        IListDescriptor<IMcDataInstance> McVariableInstances { get; }

        IListDescriptor<IMcDataInstance> McParameterInstances { get; }
    }

    public interface IMcDataInstance : IIdentifiable
    {
        IPrimitiveDescriptor<string> Category { get; }

        IPrimitiveDescriptor<string> Symbol { get; }

        IPrimitiveDescriptor<string> SymbolNamePattern { get; }

        IPrimitiveDescriptor<uint> ArraySize { get; }

        IListDescriptor<IMcDataInstance> SubElements { get; }
    }

    public interface IMcFunction : IIdentifiable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups
{
    public interface IMcGroup : IIdentifiable
    {
    }
}

namespace torneTec.SystemDesk.DomainModel.EntityFoundation.Core
{
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;

    public static partial class ModelBehaviour
    {
        private static readonly bool ImplementationRegistered = RegisterImplementation();

        private static bool RegisterImplementation()
        {
            ModelFactory.Methods["GetInternalBehavior"] = (state, args) => ((IImplementation)state.Self).BehaviorRef.Value;
            return true;
        }
    }
}
