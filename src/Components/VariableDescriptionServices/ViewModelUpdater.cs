using System.Collections.Generic;
using System.Linq;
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
        IAnyInstanceRef instanceRef = instance.UpstreamReferenceIref.Value;
        IIdentifiable target = instanceRef?.TargetRef.Value;
        if (target == null || !VariableTargetTypes.Any(type => type.IsInstanceOfType(target)))
        {
            return;
        }

        IVariableTreeListItem parent = rootItem;
        string key = string.Empty;
        foreach (IIdentifiable context in instanceRef.ContextElementRef)
        {
            key += Helper.ArInstanceSeparator + context.ShortName.Value;
            if (!createdElements.TryGetValue(key, out IVariableTreeListItem item))
            {
                item = new IdentifiableViewModel(editorViewModel, context);
                createdElements.Add(key, item);
            }

            obsoleteElements.Remove(item);
            AddChild(parent, item);
            parent = item;
        }

        IMcDataInstance dataInstance = (editorViewModel.EcuCfgInstance?.Implementations ?? Enumerable.Empty<SystemAnalysis.InstanceStructure.ImplementationInstance>())
            .Select(implementation => implementation.Type.McSupport.Value)
            .Where(mcSupport => mcSupport != null)
            .SelectMany(mcSupport => mcSupport.McVariableInstances.Concat(mcSupport.McParameterInstances))
            .FirstOrDefault(mcDataInstance => mcDataInstance.FlatMapEntryRef.Value == instance);
        IAliasNameAssignment alias = editorViewModel.EcuCfg.GetTypeFromSubtree<IAliasNameAssignment>(200)
            .FirstOrDefault(assignment => assignment.FlatInstanceRef.Value == instance);

        var leaf = new FlatInstanceTargetViewModel(editorViewModel, target, instance, mcFunctions, mcGroups, dataInstance, alias);
        leafItems.Add(leaf);
        AddChild(parent, leaf);
    }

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
