/*
 * Shows an ECU configuration as the root of an MC hierarchy tree. Its children are the root MC
 * groups and root MC functions found anywhere in that configuration's subtree, and it cannot be
 * renamed or deleted. Children are built lazily in GetChildren with groups first, then functions,
 * each list sorted by short name. SortChildren reorders the live collection into the same
 * groups-then-functions layout. While events are connected, changes to the static package element
 * collection that come from this configuration and involve an MC function or group are forwarded
 * to EntityCollectionChanged. Drops and the "new" menu entries are handed to the owning
 * McHierarchyTree with null in place of a node.
 */
using System.Windows;
using System.Windows.Media;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl;
using torneTec.SystemDesk.GuiFoundation.Helper;
using TreeViewModel = torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl.ViewModel;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Dialog.ViewModel;

internal class EcuConfigurationRootTreeNode : BaseElementTreeNode
{
    /// <summary>
    /// Passed on to every child node built here, so the whole subtree works against the same
    /// hierarchy tree.
    /// </summary>
    private readonly McHierarchyTree mcHierarchyTree;

    internal IEcuConfiguration EcuConfiguration { get; private set; }

    public override Guid Id => EcuConfiguration.SdId;

    public override object Tag => EcuConfiguration;

    public override string DisplayName => EcuConfiguration.Name.Value;

    public override ImageSource ImageSource => EcuConfiguration.ActualWpfImage.Source;

    public override bool CanRename => false;

    public override bool CanDelete => false;

    public EcuConfigurationRootTreeNode(TreeViewModel viewModel, McHierarchyTree mcHierarchyTree, IEcuConfiguration ecuConfiguration)
        : base(viewModel)
    {
        this.mcHierarchyTree = mcHierarchyTree;
        EcuConfiguration = ecuConfiguration;
    }

    /// <summary>
    /// The owner-based constructor always throws, so this node can only be created from a view
    /// model, never as a child of another node.
    /// </summary>
    public EcuConfigurationRootTreeNode(TreeNode owner)
        : base(owner)
    {
        throw new InvalidOperationException("EcuConfigurationRootTreeNode is a root tree node");
    }

    public override void ConnectEvents()
    {
        base.ConnectEvents();
        // The handler is attached to a static collection, so DisconnectEvents must run to detach
        // it; until then the static event keeps this node reachable and keeps routing changes to
        // it.
        ARPackageStatic.Elements.CollectionChanged += ElementsOnCollectionChanged;
    }

    public override void DisconnectEvents()
    {
        base.DisconnectEvents();
        ARPackageStatic.Elements.CollectionChanged -= ElementsOnCollectionChanged;
    }

    public override ITreeNode LocateElement(object element, bool exactMatch)
    {
        DoAssert.IfArgumentNull(element, "element");

        // the tree root template or the data model?
        if (element == Tag)
        {
            // The check uses reference equality against the ECU configuration returned by Tag.
            return this;
        }

        // check children
        foreach (ITreeNode child in Children)
        {
            // The search is depth-first in the current child order, so the first matching node
            // found is returned and later matches are never reached; exactMatch is only passed
            // down.
            var result = child.LocateElement(element, exactMatch);
            if (result != null)
            {
                return result;
            }
        }

        // Null means the element is not in this tree at all.
        return null;
    }

    protected override IEnumerable<ITreeNode> GetChildren()
    {
        // Both queries cover the whole subtree, not just direct children; the full group list is
        // also handed to FilterRootMcFunctions below.
        var groupsInEcuConfig = ((IBaseElement)EcuConfiguration).GetTypeFromSubtree<IMcGroup>();
        var functionsInEcuConfig = ((IBaseElement)EcuConfiguration).GetTypeFromSubtree<IMcFunction>();
        var rootMcGroups = Helper.Helper.FilterRootMcGroups(groupsInEcuConfig).OrderBy(g => g.ShortName.Value).ToList();
        foreach (var mcGroup in rootMcGroups)
        {
            yield return new McGroupTreeNode(this, mcHierarchyTree, mcGroup);
        }

        // Groups are always yielded before functions, so groups "B", "A" and function "C" give the
        // order A, B, C.
        var rootMcFunctions = Helper.Helper.FilterRootMcFunctions(functionsInEcuConfig, groupsInEcuConfig).OrderBy(f => f.ShortName.Value).ToList();
        foreach (var mcFunction in rootMcFunctions)
        {
            yield return new McFunctionTreeNode(this, mcHierarchyTree, mcFunction);
        }
    }

    protected override void AddChildElement(object entity)
    {
        ITreeNode child = null;

        // An entity that is neither a function nor a group adds no child, but the node is still
        // expanded below; a new child is appended at the end, not inserted in sorted position.
        if (entity is IMcFunction mcFunction)
        {
            child = new McFunctionTreeNode(this, mcHierarchyTree, mcFunction);
        }
        else if (entity is IMcGroup mcGroup)
        {
            child = new McGroupTreeNode(this, mcHierarchyTree, mcGroup);
        }

        if (child != null)
        {
            Children.Add(child);
        }

        IsExpanded = true;
    }

    public override void SortChildren()
    {
        // Nothing is done before the children are loaded or when there are fewer than two of them.
        if (IsLoaded && Children is { Count: > 1 })
        {
            var mcGroups = Children
                .Where(child => child is McGroupTreeNode)
                .OrderBy(child => child.DisplayName);
            var mcFunctions = Children
                .Where(child => child is McFunctionTreeNode)
                .OrderBy(child => child.DisplayName);
            var sortedChildren = mcGroups.Concat(mcFunctions).ToList();
            foreach (var child in sortedChildren)
            {
                // Nodes are moved in place rather than the collection being rebuilt; for example
                // [F1, G2, G1] becomes [G1, F1, G2] after G1 moves from 2 to 0, then [G1, G2, F1]
                // after G2 moves from 2 to 1.
                Children.Move(Children.IndexOf(child), sortedChildren.IndexOf(child));
            }

            OnPropertyChanged(() => Children);
        }
    }

    private void ElementsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        if (sender is IARObject pe && pe.RootAutosar.Equals(EcuConfiguration))
        {
            // NewItems is tried first and OldItems is used for removals; a reset carries neither
            // list, so the comparison with true fails and the event is ignored.
            if ((args.NewItems ?? args.OldItems)?.Cast<object>().Any(item => item is IMcFunction or IMcGroup) == true)
            {
                EntityCollectionChanged(sender, args);
            }
        }
    }

    public override void DragOver(DragEventArgs e)
    {
        base.DragOver(e);
        // The effect is reset to None first, so the drop is refused unless every check passes, and
        // Handled stops the event from going further.
        e.Effects = DragDropEffects.None;

        IList<ITreeNode> dragged = e.Data?.GetTreeNodes().ToList();

        if (IsDropAllowed(dragged, this))
        {
            e.Effects = DragDropEffects.Copy;
        }

        e.Handled = true;
    }

    /// <summary>
    /// Rejects three cases: dropping a node onto itself, onto its current owner, or onto one of its
    /// own descendants.
    /// </summary>
    protected virtual bool IsDropAllowed(IList<ITreeNode> dragged, ITreeNode target)
    {
        // check if target is one of the dragged ones
        if (dragged.Contains(target))
        {
            return false;
        }

        // check if target is a parent of one of the dragged ones
        if (dragged.Select(d => d.Owner).Distinct().Contains(target))
        {
            return false;
        }

        // check if target is a child of one of the dragged ones
        var owner = target.Owner;
        // Climbs every ancestor of the target; if any of them is being dragged, the drop would put
        // a node beneath itself.
        while (owner != null)
        {
            if (dragged.Contains(owner))
            {
                return false;
            }

            owner = owner.Owner;
        }

        return true;
    }

    /// <summary>
    /// All drop work is delegated to the hierarchy tree with a null node argument; if the view
    /// model is not a McHierarchyTree, the drop does nothing.
    /// </summary>
    public override void Drop(DragEventArgs e)
    {
        (ViewModel as McHierarchyTree)?.ProcessDrop(e, null);
    }

    public override void ModifyContextMenu(System.Windows.Controls.ItemCollection contextMenuItems)
    {
        base.ModifyContextMenu(contextMenuItems);

        // The "New" submenu offers a function and a group, and both are created through the tree
        // with null instead of a parent node.
        var newMenuItem = contextMenuItems.AddMenuItem(Properties.Resources.New);
        newMenuItem.Items.AddMenuItem(Properties.Resources.NewMcFunction, (s, a) =>
            {
                CreateMcFunction();
            }, McSupportDataHandling.Resources.IconResources.McFunctionIcon);

        newMenuItem.Items.AddMenuItem(Properties.Resources.NewMcGroup, (s, a) =>
            {
                CreateMcGroup();
            }, McSupportDataHandling.Resources.IconResources.McGroupIcon);

        contextMenuItems.AddSeparator();
        var menuItem = contextMenuItems.AddMenuItem(Properties.Resources.ExpandChildrenString, (s, a) =>
            {
                ExpandChildren();
            });
        // Expand and collapse are disabled when the root has no children.
        menuItem.IsEnabled = Children.Any();

        menuItem = contextMenuItems.AddMenuItem(Properties.Resources.CollapseChildrenString, (s, a) =>
            {
                CollapseChildren();
            });
        menuItem.IsEnabled = Children.Any();
    }

    private void ExpandChildren()
    {
        (ViewModel as McHierarchyTree)?.ExpandSubTree(this);
    }

    private void CollapseChildren()
    {
        (ViewModel as McHierarchyTree)?.CollapseChildren(this);
    }

    private void CreateMcFunction()
    {
        (ViewModel as McHierarchyTree)?.CreateNewFunction(null);
    }

    private void CreateMcGroup()
    {
        (ViewModel as McHierarchyTree)?.CreateNewGroup(null);
    }
}
