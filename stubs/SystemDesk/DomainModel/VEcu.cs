// Stand-in for the host SystemDesk's virtual ECU model (torneTec.SystemDesk.DomainModel.VEcu*): a VEcu
// implementation of a V-ECU holds classic VEcus, each built from an ECU configuration.
// Interfaces implemented at run time by the stand-in model (EntityFoundation.cs).
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.DomainModel.VEcu;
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
    public interface IClassicVEcu : IBaseElement
    {
        IPrimitiveDescriptor<string> Name { get; }

        IReferenceDescriptor<IEcuConfiguration> EcuConfiguration { get; }
    }
}

namespace torneTec.SystemDesk.DomainModel.VEcu.VEcuImpl
{
    public interface IVEcuImplementation : IBaseElement
    {
        /// <summary>The V-ECU this is an implementation of.</summary>
        IVEcu VEcu { get; set; }

        IListDescriptor<IClassicVEcu> ClassicVEcus { get; }
    }

    public static class VEcuImplementationStatic
    {
        public const string A2LFileExtension = ".a2l";
    }
}
