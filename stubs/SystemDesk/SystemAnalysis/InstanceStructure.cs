// Stand-in for the host SystemDesk's system analysis (torneTec.SystemDesk.SystemAnalysis): the instance structure
// of an ECU configuration, the ECU system generator and the McSupport flat-map update. The ECU's implementations are
// those whose internal behaviour belongs to an atomic SWC type instantiated (also nested) in the root compositions
// of the ECU configuration's ECU extract system; without an ECU extract system, all implementations of the project.
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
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

        /// <summary>The implementation if it is one of a software component.</summary>
        public IImplementation SwcImplementation => Type as ISwcImplementation;

        /// <summary>The implementation if it is one of a BSW module (the stand-in model has none).</summary>
        public IImplementation BswImplementation => Type is ISwcImplementation ? null : Type;
    }

    public class EcuConfigurationInstance
    {
        public EcuConfigurationInstance(IEcuConfiguration ecuConfiguration)
        {
            Type = ecuConfiguration;
            var system = ecuConfiguration.EcuExtractSystemRef.Value;
            var types = new List<IAtomicSwComponentType>();
            foreach (var composition in system?.RootSoftwareCompositions.Select(r => r.SoftwareCompositionTref.Value) ?? Enumerable.Empty<ICompositionSwComponentType>())
            {
                Collect(composition, types, new HashSet<ICompositionSwComponentType>());
            }
            var behaviours = types.SelectMany(t => t.InternalBehaviors).ToList();
            Implementations = (ecuConfiguration.GetProject()?.QueryElements<IImplementation>() ?? Enumerable.Empty<IImplementation>())
                .Where(implementation => system == null || behaviours.Contains((implementation as ISwcImplementation)?.BehaviorRef.Value))
                .Select(implementation => new ImplementationInstance(implementation)).ToList();
        }

        private static void Collect(ICompositionSwComponentType composition, List<IAtomicSwComponentType> types, HashSet<ICompositionSwComponentType> visited)
        {
            if (composition == null || !visited.Add(composition))
            {
                return;
            }
            foreach (var type in composition.Components.Select(c => c.TypeTref.Value))
            {
                if (type is IAtomicSwComponentType atomic && !types.Contains(atomic))
                {
                    types.Add(atomic);
                }
                Collect(type as ICompositionSwComponentType, types, visited);
            }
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
