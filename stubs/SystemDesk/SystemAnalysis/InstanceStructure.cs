// Stand-in for the host SystemDesk's system analysis (torneTec.SystemDesk.SystemAnalysis): the instance structure
// of an ECU configuration, the ECU system generator and the McSupport flat-map update. The stand-in project has
// one ECU, so the ECU's implementations are the implementations of the project.
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.SystemAnalysis.InstanceStructure
{
    public class ImplementationInstance
    {
        public ImplementationInstance(IImplementation type)
        {
            Type = type;
        }

        public IImplementation Type { get; }
    }

    public class EcuConfigurationInstance
    {
        public EcuConfigurationInstance(IEcuConfiguration ecuConfiguration)
        {
            Type = ecuConfiguration;
            Implementations = (ecuConfiguration.GetProject()?.QueryElements<IImplementation>() ?? Enumerable.Empty<IImplementation>())
                .Select(implementation => new ImplementationInstance(implementation)).ToList();
        }

        public IEcuConfiguration Type { get; }

        public IList<ImplementationInstance> Implementations { get; }
    }
}

namespace torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis
{
    public static class EcuSystemGenerator
    {
        /// <summary>The stand-in keeps no RTE simulation logging settings, so they never differ.</summary>
        public static bool RteSimulationLoggingDiffersToTheLastTimeTheFlatMapWasUpdated(IEcuConfiguration ecuConfiguration) => false;

        /// <summary>Brings the ECU configuration in sync with its system: the stand-in model is always in sync.</summary>
        public static bool UpdateOrCreateEcuSystem(IEcuConfiguration ecuConfiguration, object progress = null)
        {
            ecuConfiguration.IsAsync.Set(false);
            ecuConfiguration.AsyncReason.Set(AsyncReasonEnum.None);
            return true;
        }
    }
}

namespace torneTec.SystemDesk.SystemAnalysis.ConnectionAnalysis.McSupport
{
    public static class McSupportForBsw
    {
        /// <summary>Updates the flat-map entries of the BSW modules: the stand-in project has no BSW modules.</summary>
        public static void UpdateFlatMapEntries(IEcuConfiguration ecuConfiguration)
        {
        }
    }
}
