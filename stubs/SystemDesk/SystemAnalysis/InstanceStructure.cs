// Stand-in for the host SystemDesk's system analysis (torneTec.SystemDesk.SystemAnalysis.InstanceStructure):
// the instance view of an ECU configuration and the implementations its software components use.
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.SystemAnalysis.InstanceStructure
{
    public class EcuConfigurationInstance
    {
        public EcuConfigurationInstance(IEcuConfiguration ecuConfiguration)
        {
            Implementations = ecuConfiguration.Implementations.Select(i => new ImplementationInstance(i)).ToList();
        }

        public IEnumerable<ImplementationInstance> Implementations { get; }
    }

    public class ImplementationInstance
    {
        public ImplementationInstance(IImplementation swcImplementation)
        {
            SwcImplementation = swcImplementation;
        }

        public IImplementation SwcImplementation { get; }

        /// <summary>The stand-in model has no BSW modules.</summary>
        public IImplementation BswImplementation => null;
    }
}
