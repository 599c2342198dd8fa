/*
 * Tree view model for the MC functions dialog, built under one root node for the ECU
 * configuration. Drag and drop reaches ProcessDrop, which rewrites the reference lists on the
 * domain entities (SubFunctionRefs, McFunctionRefs, SubGroupRefs) and then rebuilds the tree with
 * Refresh, rather than moving tree nodes itself. The create methods put a new entity into a
 * "McFunctions" or "McGroups" package, link it to the chosen parent, refresh, and then queue an
 * inline edit on the dialog's dispatcher. Each tree change runs between SuspendUpdate and
 * ResumeUpdate, with Refresh and ResumeUpdate in a finally block.
 */
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl;
using TreeListControl = torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl;
using torneTec.SystemDesk.GuiFoundation.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using torneTec.SystemDesk.DomainModel.AUTOSAR.BaseClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Dialog.ViewModel
{
    internal class McHierarchyTree : TreeListControl.ViewModel
    {
        /// <summary>
        /// The dialog view model.
        /// </summary>
        private readonly EditMcFunctionsDialogViewModel dialogViewModel;
        /// <summary>
        /// The ECU configuration.
        /// </summary>
        private readonly IEcuConfiguration ecuConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="McHierarchyTree"/> class.
        /// </summary>
        /// <param name="dialogViewModel">The dialog view model.</param>
        /// <param name="ecuConfiguration">The ECU configuration.</param>
        public McHierarchyTree(EditMcFunctionsDialogViewModel dialogViewModel, IEcuConfiguration ecuConfiguration)
        {
            this.dialogViewModel = dialogViewModel;
            this.ecuConfiguration = ecuConfiguration;

            // Elements is empty at this point, so this first Refresh creates the root node;
            // Refresh is sealed, so this constructor call cannot reach a derived override.
            this.Refresh();
        }

        #region ViewModel interface

        /// <summary>
        /// Gets the selected tree node.
        /// </summary>
        /// <value>The selected item.</value>
        public IHierarchyTreeNode SelectedTreeNode
        {
            get
            {
                // Selected elements that are not hierarchy nodes are skipped; the first remaining
                // one is returned, or null when there is none.
                IEnumerable<IHierarchyTreeNode> nodes = from node in this.SelectedElementsInternal.OfType<IHierarchyTreeNode>() select node;
                
                if (!nodes.Any())
                {
                    return null;
                }

                return nodes.First();
            }
        }

        /// <summary>
        /// Gets the selected tree nodes.
        /// </summary>
        /// <value>The selected tree nodes.</value>
        public List<IHierarchyTreeNode> SelectedTreeNodes =>
			this.SelectedElementsInternal
				.OfType<IHierarchyTreeNode>()
				.ToList();


        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public sealed override void Refresh()
        {
            // The root is matched with Equals on the configuration and is added only when missing,
            // so repeated Refresh calls never create a second root.
            EcuConfigurationRootTreeNode ecuConfigurationTreeNode = this.Elements.OfType<EcuConfigurationRootTreeNode>()
                .FirstOrDefault(r => this.ecuConfiguration.Equals(r.EcuConfiguration));
            
            if (ecuConfigurationTreeNode == null)
            {
                EcuConfigurationRootTreeNode rootNode = new EcuConfigurationRootTreeNode(this, this, this.ecuConfiguration);
                this.Elements.Add(rootNode);
                // Expanding the root and connecting its events happen only once, when the root is
                // created; later refreshes only run base.Refresh.
                this.ExpandElement(rootNode);

                rootNode.IsExpanded = true;
                rootNode.ConnectEvents();
            }

            base.Refresh();
        }

        /// <summary>
        /// Gets the drag action.
        /// </summary>
        /// <returns>DragDropEffects</returns>
        public override DragDropEffects GetDragAction()
        {
            // Combines the effects of each selected node with bitwise OR, for example Move | Copy,
            // and stops early at All because further OR adds nothing.
            DragDropEffects result = DragDropEffects.None;
            foreach (IHierarchyTreeNode node in this.SelectedElementsInternal.OfType<IHierarchyTreeNode>())
            {
                result |= node.GetDragAction();
                if (result == DragDropEffects.All)
                {
                    break;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Gets the data object.
        /// </summary>
        /// <returns>DataObject.</returns>
        public override DataObject GetDataObject()
        {
            // Only nodes that allow some drag effect go onto the data object; if none do, the base
            // data object comes back without tree nodes or the drag-source entry.
            var nodes = this.SelectedElementsInternal.OfType<IHierarchyTreeNode>()
                .Where(node => node.GetDragAction() != DragDropEffects.None).ToList();

            var dataObject = base.GetDataObject();
            if (nodes.Any())
            {
                dataObject.SetTreeNodes(nodes);
                dataObject.SetData("CF_DragSource", "VariableEditorComponent");
            }

            return dataObject;
        }

        /// <summary>
        /// Drags the over.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        public override void DragOver(DragEventArgs e)
        {
            base.DragOver(e);

            // Starts at Move and drops to None when there is no data or when every dragged node
            // has no Owner; an empty list also gives None because All is true on an empty
            // sequence.
            e.Effects = DragDropEffects.Move;
            IList<IHierarchyTreeNode> draggedNodes = e.Data?.GetTreeNodes().OfType<IHierarchyTreeNode>().ToList();
            if (draggedNodes == null || draggedNodes.All(d => d.Owner == null))
            {
                e.Effects = DragDropEffects.None;
            }

            // Marking the event handled keeps the effect chosen here from being changed by later
            // handlers.
            e.Handled = true;
        }

        /// <summary>
        /// Drops the specified e.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        public override void Drop(DragEventArgs e)
        {
            // A drop on the tree itself passes no target, so ProcessDrop detaches the dragged
            // items from their current parents without attaching them anywhere.
            this.ProcessDrop(e, null);
        }
        #endregion

        internal void ProcessDrop(DragEventArgs e, IHierarchyTreeNode targetNode)
        {
            IList<IHierarchyTreeNode> draggedNodes = e.Data?.GetTreeNodes().OfType<IHierarchyTreeNode>().ToList();

            // Dragged nodes are split by kind; the nested sets hold the direct children of dragged
            // nodes, so a child whose parent is also dragged is not moved separately.
            IList<McGroupTreeNode> groupNodes = (from g in draggedNodes.OfType<McGroupTreeNode>() select g).ToList();
            IList<McFunctionTreeNode> functionNodes = (from func in draggedNodes.OfType<McFunctionTreeNode>() select func).ToList();
            IEnumerable<McFunctionTreeNode> nestedFunctionNodes = from f in draggedNodes from function in f.Children.OfType<McFunctionTreeNode>() select function;
            IEnumerable<McGroupTreeNode> nestedGroupNodes = from g in groupNodes from mc in g.Children.OfType<McGroupTreeNode>() select mc;

            // Example: dragging group G together with its child function F removes F here, so only
            // G is relinked and F stays under G. Only direct children are filtered, not deeper
            // descendants.
            functionNodes = functionNodes.Except(nestedFunctionNodes).ToList();
            groupNodes = groupNodes.Except(nestedGroupNodes).ToList();

            // we need to handle the assignment of the MC objects ourselves, because otherwise the X-references of the MC object would not be updated accordingly
            if (functionNodes.Any() || groupNodes.Any())
            {
                try
                {
                    // Suspends tree updates so that the many reference changes below do not
                    // rebuild the tree one at a time.
                    this.SuspendUpdate();

                    // The entities are captured before unassigning, so reattaching to the target
                    // does not depend on the old tree nodes.
                    List<IMcFunction> childFunctions = functionNodes.Select(f => f.Entity).ToList();
                    List<IMcGroup> childGroups = groupNodes.Select(f => f.Entity).ToList();

                    // Only nodes that have an owner are unlinked; an owner that is not a hierarchy
                    // node becomes null after the cast, and the unassign methods then do nothing.
                    IEnumerable<McFunctionTreeNode> functionToMove = functionNodes.Where(f => f.Owner != null).ToList();
                    foreach (McFunctionTreeNode element in functionToMove)
                    {
                        this.UnassignFunction(element.Owner as IHierarchyTreeNode, element.Entity);
                    }

                    IEnumerable<McGroupTreeNode> groupsToMove = groupNodes.Where(f => f.Owner != null).ToList();
                    foreach (McGroupTreeNode element in groupsToMove)
                    {
                        this.UnassignGroup(element.Owner as IHierarchyTreeNode, element.Entity);
                    }

                    // With no target, the items are only removed from their previous parents.
                    if (targetNode != null)
                    {
                        foreach (IMcFunction function in childFunctions)
                        {
                            this.AssignFunction(targetNode, function);
                        }

                        foreach (IMcGroup group in childGroups)
                        {
                            this.AssignGroup(targetNode, group);
                        }

                        // The target's data is refreshed first so that the sort sees the new
                        // children.
                        targetNode.RefreshData();
                        targetNode.SortChildren();
                    }
                }
                finally
                {
                    // Refresh tree view and resume update
                    this.Refresh();
                    // Runs even if an assignment throws, so the tree is resynchronised with the
                    // model and updates never stay suspended.
                    this.ResumeUpdate(true);
                }
            }

            // The event is marked handled even when nothing was moved.
            e.Handled = true;
        }

        /// <summary>
        /// A function parent receives the function in SubFunctionRefs, and a group parent receives
        /// it in McFunctionRefs; other parent types are ignored. The Contains check keeps
        /// duplicates out.
        /// </summary>
        private void AssignFunction(IHierarchyTreeNode parentNode, IMcFunction function)
        {
            if (function == null)
            {
                return;
            }

            // handle McFunction parents
            if (parentNode is McFunctionTreeNode functionTreeNode)
            {
                var parentFunction = functionTreeNode.Entity;
                if (parentFunction == null)
                {
                    return;
                }

                if (!parentFunction.SubFunctionRefs.Contains(function))
                {
                    parentFunction.SubFunctionRefs.Add(function);
                }
            }

            // handle McGroup parents
            if (parentNode is McGroupTreeNode groupTreeNode)
            {
                var parentGroup = groupTreeNode.Entity;
                if (parentGroup == null)
                {
                    return;
                }

                if (!parentGroup.McFunctionRefs.Contains(function))
                {
                    parentGroup.McFunctionRefs.Add(function);
                }
            }
        }

        /// <summary>
        /// Mirror of AssignFunction. Nothing happens when the reference is absent or when the
        /// parent is neither a function node nor a group node.
        /// </summary>
        private void UnassignFunction(IHierarchyTreeNode parentNode, IMcFunction function)
        {
            if (function == null)
            {
                return;
            }

            // handle McFunction parents
            if (parentNode is McFunctionTreeNode functionTreeNode)
            {
                var parentFunction = functionTreeNode.Entity;
                if (parentFunction == null)
                {
                    return;
                }

                if (parentFunction.SubFunctionRefs.Contains(function))
                {
                    parentFunction.SubFunctionRefs.Remove(function);
                }
            }

            // handle McGroup parents
            if (parentNode is McGroupTreeNode groupTreeNode)
            {
                var parentGroup = groupTreeNode.Entity;
                if (parentGroup == null)
                {
                    return;
                }

                if (parentGroup.McFunctionRefs.Contains(function))
                {
                    parentGroup.McFunctionRefs.Remove(function);
                }
            }
        }

        /// <summary>
        /// Only group parents accept a subgroup, so in ProcessDrop a group dropped onto any other
        /// node type is only removed from its old parent.
        /// </summary>
        private void AssignGroup(IHierarchyTreeNode parentNode, IMcGroup group)
        {
            if (group == null)
            {
                return;
            }

            // handle McGroup parents
            if (parentNode is McGroupTreeNode groupTreeNode)
            {
                var parentGroup = groupTreeNode.Entity;
                if (parentGroup == null)
                {
                    return;
                }

                if (!parentGroup.SubGroupRefs.Contains(group))
                {
                    parentGroup.SubGroupRefs.Add(group);
                }
            }
        }

        /// <summary>
        /// Mirror of AssignGroup: the subgroup is removed only from a group parent, and only when
        /// it is present.
        /// </summary>
        private void UnassignGroup(IHierarchyTreeNode parentNode, IMcGroup group)
        {
            if (group == null)
            {
                return;
            }

            // handle McGroup parents
            if (parentNode is McGroupTreeNode groupTreeNode)
            {
                var parentGroup = groupTreeNode.Entity;
                if (parentGroup == null)
                {
                    return;
                }

                if (parentGroup.SubGroupRefs.Contains(group))
                {
                    parentGroup.SubGroupRefs.Remove(group);
                }
            }
        }

        /// <summary>
        /// Method for creating a new mcFunction. Will be added to a valid package
        /// or created if not exists.
        /// </summary>
        /// <param name="parentNode">The parent Function node.</param>
        public void CreateNewFunction(IHierarchyTreeNode parentNode)
        {
            // Looks for a package named "McFunctions" among the direct subpackages of the package
            // that owns the ECU flat view prototype, and adds a new one when none is found;
            // setting the name afterwards names a newly added package and leaves a found one
            // unchanged.
            IARPackage arPackage = this.ecuConfiguration.GetEcuFlatViewPrototype().OwningPackage;
            var mcFunctionsPackage = arPackage.ArPackages.FirstOrDefault(p => p.ShortName.Value.Equals("McFunctions")) ??
                              arPackage.ArPackages.AddNew(true);

            mcFunctionsPackage.ShortName.Set("McFunctions");
            // The function is created before the try block, so it stays in the package whatever
            // happens while it is being linked.
            var newMcFunction = mcFunctionsPackage.Elements.AddNewMcFunction(true);
            try
            {
                // Expand parent node and suspend update
                if (parentNode != null)
                {
                    // The parent is expanded before updates are suspended.
                    this.ExpandElement(parentNode);
                }

                this.SuspendUpdate();

                if (parentNode != null)
                {
                    // A function parent gets the new function as a subfunction, and a group parent
                    // gets it as a function reference. Any other parent, or no parent at all,
                    // leaves the function only in the package.
                    if (parentNode is McFunctionTreeNode treeNode)
                    {
                        IMcFunction entity = treeNode.Entity;
                        entity.SubFunctionRefs.Add(newMcFunction);
                    }

                    if (parentNode is McGroupTreeNode groupTreeNode)
                    {
                        IMcGroup entity = groupTreeNode.Entity;
                        entity.McFunctionRefs.Add(newMcFunction);
                    }

                    // Sort parent node and refresh it
                    parentNode.SortChildren();
                    parentNode.RefreshData();
                }
            }
            finally
            {
                // Refresh tree view and resume update
                this.Refresh();
                this.ResumeUpdate(true);
            }

            // Async edit new element
            this.dialogViewModel.Dialog.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
                this.LocateAndEditElement(newMcFunction)));
        }

        /// <summary>
        /// Creating a new mcGroup in a package if not exists
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        public void CreateNewGroup(IHierarchyTreeNode parentNode)
        {
            // Returns without creating anything if the parent cannot hold groups; a null parent is
            // allowed and creates an unlinked group.
            if (parentNode != null && !parentNode.CanContainMcGroupChildren)
            {
                return;
            }

            IARPackage arPackage = this.ecuConfiguration.GetEcuFlatViewPrototype().OwningPackage;
            var mcGroupsPackage = arPackage.ArPackages.FirstOrDefault(p => p.ShortName.Value.Equals("McGroups")) ??
                              arPackage.ArPackages.AddNew(true);

            mcGroupsPackage.ShortName.Set("McGroups");

            var newMcGroup = mcGroupsPackage.Elements.AddNewMcGroup(true);
            try
            {
                // Expand parent node and suspend update
                if (parentNode != null)
                {
                    this.ExpandElement(parentNode);
                }

                this.SuspendUpdate();

                if (parentNode != null)
                {
                    // Only a group parent links the new subgroup; any other parent that may hold
                    // groups is still sorted and refreshed, but the group then exists only in the
                    // package.
                    if (parentNode is McGroupTreeNode treeNode)
                    {
                        IMcGroup entity = treeNode.Entity;
                        entity.SubGroupRefs.Add(newMcGroup);
                    }

                    // Sort parent node and refresh it
                    parentNode.SortChildren();
                    parentNode.RefreshData();
                }
            }
            finally
            {
                // Refresh tree view and resume update
                this.Refresh();
                this.ResumeUpdate(true);
            }

            // Async edit new element
            this.dialogViewModel.Dialog.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
                this.LocateAndEditElement(newMcGroup)));
        }

        /// <summary>
        /// Returns silently when the element is null or no tree node is found for it; otherwise it
        /// resumes that node's updates and then opens the inline editor on it.
        /// </summary>
        internal void LocateAndEditElement(object element)
        {
            if (element == null)
            {
                return;
            }

            ITreeNode node = this.LocateElement(element, true);

            if (node == null)
            {
                return;
            }

            node.ResumeUpdate();
            this.EditElement(node);
        }

        /// <summary>
        /// Hides the editor.
        /// </summary>
        public override void HiddenEditor()
        {
            // When inline editing ends, the owner of each selected node re-sorts its children, so
            // an edited node moves to its sorted place among its siblings.
            foreach (ITreeNode node in this.SelectedElementsInternal)
            {
                node.Owner?.SortChildren();
            }

            base.HiddenEditor();
        }

        /// <summary>
        /// Expands the sub tree.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        public void ExpandSubTree(ITreeNode treeNode)
        {
            // Depth-first recursion that expands each node before its children, so the recursion
            // depth equals the depth of the subtree.
            this.ExpandElement(treeNode);
            foreach (ITreeNode node in treeNode.Children)
            {
                this.ExpandSubTree(node);
            }
        }

        /// <summary>
        /// Collapses the children.
        /// </summary>
        /// <param name="treeNode">The tree node.</param>
        public void CollapseChildren(ITreeNode treeNode)
        {
            // Collapses only the direct children; the node itself stays expanded, and deeper nodes
            // keep their own state.
            foreach (ITreeNode node in treeNode.Children)
            {
                this.CollapseElement(node);
            }
        }
    }
}
