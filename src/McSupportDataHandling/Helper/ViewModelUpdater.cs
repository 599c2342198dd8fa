/*
 * Keeps a tree of variable view-model items in step with an ECU configuration, plus an observable
 * collection that can be reordered in place. Each CreateTree call reuses the items cached in
 * createdElements from earlier calls and builds a new root only if none is cached. It indexes
 * which McFunctions and McGroups reference each flat instance and passes every instance, with
 * those sets, to ProcessInstanceRef under the root. Afterwards, cached items not reclaimed and all
 * previous leaves are detached and dropped from the cache. The caller's collection is then reset
 * to hold only the root.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Helper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ModeDeclaration;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.PortInterface;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SystemTemplate;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;

public class SortableObservableCollection<T> : ObservableCollection<T>
{
    public void Sort<TKey>(Func<T, TKey> keySelector)
    {
        ApplyOrder(Items.OrderBy(keySelector));
    }

    public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
    {
        ApplyOrder(Items.OrderBy(keySelector, comparer));
    }

    /// <summary>
    /// Moves items one by one in target order, so earlier positions are already final when later
    /// items move. For current [B, A] and order [A, B], A moves from index 1 to 0, giving [A, B],
    /// and B then moves from 1 to 1.
    /// </summary>
    public void ApplyOrder(IEnumerable<T> orderedItems)
    {
        var sourceList = orderedItems.ToList();
        foreach (var item in sourceList)
        {
            Move(IndexOf(item), sourceList.IndexOf(item));
        }
    }
}

internal partial class ViewModelUpdater
{
    private readonly Editor.ViewModel.VariableEditorViewModel editorViewModel;
    /// <summary>
    /// Keyed by the separator followed by the entity's short name; it lasts across CreateTree calls
    /// so items can be reused.
    /// </summary>
    private Dictionary<string, IVariableTreeListItem> createdElements;
    private IList<IVariableTreeListItem> leafItems;
    private IList<IVariableTreeListItem> obsoleteElements;

    public ViewModelUpdater(Editor.ViewModel.VariableEditorViewModel editorViewModel)
    {
        this.editorViewModel = editorViewModel;
    }

    internal void CreateTree(
        SortableObservableCollection<IVariableTreeListItem> viewModelCollection)
    {
        // Both stores are created lazily on first use and kept afterwards, never replaced.
        if (createdElements == null)
        {
            createdElements = new Dictionary<string, IVariableTreeListItem>();
        }

        if (leafItems == null)
        {
            leafItems = new List<IVariableTreeListItem>();
        }

        // Snapshot of every cached item; each item reused in this pass must be taken out of it, or
        // it is dropped at the end.
        obsoleteElements = createdElements.Values.ToList();

        IEcuConfiguration config = editorViewModel.EcuCfg;
        IRootSwCompositionPrototype ecuFlatViewPrototype = config.GetEcuFlatViewPrototype();

        IVariableTreeListItem swItem;
        if (!createdElements.TryGetValue(
                Helper.ArInstanceSeparator + ecuFlatViewPrototype.ShortName.Value, out swItem))
        {
            swItem = new IdentifiableViewModel(editorViewModel, ecuFlatViewPrototype) { IsExpanded = true };
            createdElements.Add(Helper.ArInstanceSeparator + ecuFlatViewPrototype.ShortName.Value, swItem);
        }

        obsoleteElements.Remove(swItem);

        // Copied before clearing, because RemoveObsoleteElements later detaches these previous
        // leaves.
        List<IVariableTreeListItem> prevLeafs = leafItems.ToList();
        leafItems.Clear();

        IDictionary<IFlatInstanceDescriptor,
                ISet<
                    IMcFunction
                >> referencingFunctions
            =
            GetInstancesDict<IMcFunction>(config,
                                          Helper.GetReferencedInstances);
        IDictionary<IFlatInstanceDescriptor,
                ISet<
                    IMcGroup
                >> referencingMcGroups
            = GetInstancesDict<IMcGroup>(config,
                                         Helper.GetReferencedInstances);
        CollectInstanceData(config);
        foreach (IFlatInstanceDescriptor instance in
                 config.GetTypeFromSubtree<IFlatInstanceDescriptor>(200))
        {
            ProcessInstanceRef(instance, swItem, referencingFunctions[instance],
                               referencingMcGroups[instance]);
        }

        RemoveObsoleteElements(prevLeafs);

        // Cleared and refilled only after the tree is complete, so the collection ends with the
        // single root item.
        viewModelCollection.Clear();
        viewModelCollection.Add(swItem);
    }

    private IDictionary<IFlatInstanceDescriptor, ISet<T>> GetInstancesDict<T>(
        IEcuConfiguration ecuConfig,
        Func<T, IEnumerable<IFlatInstanceDescriptor>> getInstancesFunc) where T : IEntityId
    {
        // Created with an EmptySet as its default value; each (instance, item) pair is passed to
        // Add, once per referencing item.
        IDictionary<IFlatInstanceDescriptor, ISet<T>> instanceToObjectRefs =
            new DefaultValueDictionary<IFlatInstanceDescriptor, ISet<T>>(
                new Dictionary<IFlatInstanceDescriptor, ISet<T>>(),
                new EmptySet<T>());
        foreach (var item in ecuConfig.GetTypeFromSubtree<T>(200))
        {
            foreach (var instance in getInstancesFunc(item))
            {
                instanceToObjectRefs.Add(instance, item);
            }
        }

        return instanceToObjectRefs;
    }

    private void RemoveObsoleteElements(IList<IVariableTreeListItem> prevLeafs)
    {
        foreach (IVariableTreeListItem obsolete in obsoleteElements
                                                   .Union(
                                                       prevLeafs))
        {
            // Removes the item from the cache under the same key form used when adding it.
            createdElements.Remove(Helper.ArInstanceSeparator + obsolete.VariableEntity.ShortName.Value);
            if (obsolete.ParentItem != null)
            {
                IVariableTreeListItem item = obsolete.ParentItem;
                item.ChildItems.Remove(obsolete);
                // Walks upward removing ancestors left without children; it stops at an item with
                // no parent, so the root stays. For root > A > B > leaf, removing the leaf empties
                // B, B is removed from A, A is removed from the root, and the loop ends at the
                // root.
                while (item != null && item.ParentItem != null &&
                       !item.ChildItems.Any())
                {
                    IVariableTreeListItem parentItem = item.ParentItem;
                    parentItem.ChildItems.Remove(item);
                    item = parentItem;
                }
            }
        }
    }

    /// <summary>
    /// Four prototype interface types: variable, argument and parameter data prototypes, and mode
    /// declaration group prototypes.
    /// </summary>
    private static readonly IList<Type> VariableTargetTypes =
        new List<Type>
        {
            typeof(IVariableDataPrototype),
            typeof(IArgumentDataPrototype),
            typeof(IParameterDataPrototype),
            typeof(IModeDeclarationGroupPrototype)
        };
}
