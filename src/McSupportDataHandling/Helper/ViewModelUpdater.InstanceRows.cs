using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Common;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;

internal partial class ViewModelUpdater
{
    /// <summary>
    /// Filled by CollectInstanceData, which CreateTree calls before the rows are built;
    /// ProcessInstanceRef only reads these maps.
    /// </summary>
    private IDictionary<IFlatInstanceDescriptor, IMcDataInstance> dataInstances;
    private IDictionary<IFlatInstanceDescriptor, IAliasNameAssignment> aliases;

    /// <summary>
    /// Adds the row of one flat instance below the root: a node per context element of its upstream instance reference
    /// (kept across refreshes in <see cref="createdElements"/>, keyed by their path below the root) and a new leaf row
    /// (<see cref="FlatInstanceTargetViewModel"/>, collected in <see cref="leafItems"/>) for its target, with the
    /// McFunctions and McGroups that reference the instance, its McDataInstance and its display identifier.
    /// Instances whose target is no variable (<see cref="VariableTargetTypes"/>) get no row.
    /// </summary>
    private void ProcessInstanceRef(
        IFlatInstanceDescriptor instance,
        IVariableTreeListItem rootItem,
        ISet<IMcFunction> mcFunctions,
        ISet<IMcGroup> mcGroups)
    {
        // A missing instance reference or target, or a target outside VariableTargetTypes, returns
        // before any context node is made, so such an instance leaves no empty branch.
        IAnyInstanceRef instanceRef = instance.UpstreamReferenceIref.Value;
        IIdentifiable target = instanceRef?.TargetRef.Value;
        if (target == null || !VariableTargetTypes.Any(type => type.IsInstanceOfType(target)))
        {
            return;
        }

        IVariableTreeListItem parent = rootItem;
        // Each context appends Helper.ArInstanceSeparator plus its short name: contexts A then B
        // give the keys separator+A, then separator+A+separator+B. Equal short-name paths share
        // one node.
        string key = string.Empty;
        foreach (IIdentifiable context in instanceRef.ContextElementRef)
        {
            key += Helper.ArInstanceSeparator + context.ShortName.Value;
            if (!createdElements.TryGetValue(key, out IVariableTreeListItem item))
            {
                item = new IdentifiableViewModel(editorViewModel, context);
                createdElements.Add(key, item);
            }

            // A reused node leaves obsoleteElements here, so RemoveObsoleteElements keeps it.
            obsoleteElements.Remove(item);
            AddChild(parent, item);
            parent = item;
        }

        // Leaves are new on every refresh; CreateTree removes the previous ones through prevLeafs.
        // A missing data instance or alias is passed as null.
        var leaf = new FlatInstanceTargetViewModel(editorViewModel, target, instance, mcFunctions, mcGroups,
            dataInstances.GetValueOrDefault(instance), aliases.GetValueOrDefault(instance));
        leafItems.Add(leaf);
        AddChild(parent, leaf);
    }

    /// <summary>
    /// Collects, once per tree, the first McDataInstance (of the implementations of the ECU configuration) and the first
    /// alias name assignment that refer to each flat instance.
    /// </summary>
    private void CollectInstanceData(IEcuConfiguration config)
    {
        // A null EcuCfgInstance gives an empty map. Grouping before ToDictionary avoids
        // duplicate-key exceptions; the first entry wins, in implementation order, with variable
        // instances before parameter instances.
        dataInstances = (editorViewModel.EcuCfgInstance?.Implementations ?? Enumerable.Empty<SystemAnalysis.InstanceStructure.ImplementationInstance>())
            .Select(implementation => implementation.Type.McSupport.Value)
            .Where(mcSupport => mcSupport != null)
            .SelectMany(mcSupport => mcSupport.McVariableInstances.Concat(mcSupport.McParameterInstances))
            .Where(mcDataInstance => mcDataInstance.FlatMapEntryRef.Value != null)
            .GroupBy(mcDataInstance => mcDataInstance.FlatMapEntryRef.Value)
            .ToDictionary(group => group.Key, group => group.First());
        aliases = config.GetTypeFromSubtree<IAliasNameAssignment>(200)
            .Where(assignment => assignment.FlatInstanceRef.Value != null)
            .GroupBy(assignment => assignment.FlatInstanceRef.Value)
            .ToDictionary(group => group.Key, group => group.First());
    }

    /// <summary>
    /// ParentItem is set even when the child is already listed; the sort runs only on insertion and
    /// keeps ChildItems ordered by VariableItemComparer.
    /// </summary>
    private static void AddChild(IVariableTreeListItem parent, IVariableTreeListItem child)
    {
        child.ParentItem = parent;
        if (!parent.ChildItems.Contains(child))
        {
            parent.ChildItems.Add(child);
            parent.ChildItems.Sort(item => item, VariableItemComparer.Instance);
        }
    }
}
