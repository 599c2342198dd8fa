// Stand-in for the host SystemDesk's VEcu model (VEcu implementations and their VEcus):
// interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.DomainModel.VEcu.General;

namespace torneTec.SystemDesk.DomainModel.VEcu.General
{
    public interface IVEcu : IBaseElement
    {
        IPrimitiveDescriptor<string> Name { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.VEcu
{
    /// <summary>A VEcu built from an ECU configuration.</summary>
    public interface IClassicVEcu : IVEcu
    {
        IReferenceDescriptor<IEcuConfiguration> EcuConfigurationRef { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.VEcu.VEcuImpl
{
    public interface IVEcuImplementation : IBaseElement
    {
        IPrimitiveDescriptor<string> Name { get; }

        /// <summary>The VEcu the implementation realises.</summary>
        IVEcu VEcu { get; set; }

        /// <summary>The classic VEcus the implementation is built from.</summary>
        IListDescriptor<IClassicVEcu> ClassicVEcus { get; }
    }

    public static class VEcuImplementationStatic
    {
        public const string A2LFileExtension = ".a2l";
    }
}
