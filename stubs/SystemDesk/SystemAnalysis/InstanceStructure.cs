// Stand-in for the host SystemDesk's system analysis (torneTec.SystemDesk.SystemAnalysis.InstanceStructure):
// the instance view of an ECU configuration. Its implementations are those of the project whose internal
// behaviour belongs to an atomic SWC type instantiated (also nested) in the root compositions of the ECU
// configuration's ECU extract system.
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Components;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Composition;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.SystemAnalysis.InstanceStructure
{
    public class EcuConfigurationInstance
    {
        public EcuConfigurationInstance(IEcuConfiguration ecuConfiguration)
        {
            var types = new List<IAtomicSwComponentType>();
            foreach (var composition in ecuConfiguration.EcuExtractSystemRef.Value?.RootSoftwareCompositions.Select(r => r.SoftwareCompositionTref.Value) ?? Enumerable.Empty<ICompositionSwComponentType>())
            {
                Collect(composition, types, new HashSet<ICompositionSwComponentType>());
            }
            var behaviours = types.SelectMany(t => t.InternalBehaviors).ToList();
            Implementations = (ecuConfiguration.GetProject()?.QueryElements<ISwcImplementation>() ?? Enumerable.Empty<ISwcImplementation>())
                .Where(i => behaviours.Contains(i.BehaviorRef.Value)).Select(i => new ImplementationInstance(i)).ToList();
        }

        public IEnumerable<ImplementationInstance> Implementations { get; }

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
