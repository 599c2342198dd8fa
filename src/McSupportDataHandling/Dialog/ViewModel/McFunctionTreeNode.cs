/*
 * Defines the two concrete hierarchy nodes: function nodes, whose children are sub-functions, and
 * group nodes, whose children are sub-groups followed by functions, each set ordered by short
 * name. Children are built lazily by GetChildren, and AddChildElement appends a node for a newly
 * added entity and expands the parent. Function nodes also reject any drop that carries a group
 * node, and group nodes turn on the New McGroup menu entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Resources;
using TreeViewModel = torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl.ViewModel;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Dialog.ViewModel
{
    /// <summary>
    /// Node for an IMcFunction; its children can only be sub-functions.
    /// </summary>
    internal class McFunctionTreeNode : HierarchyTreeNode<IMcFunction>
    {
        public McFunctionTreeNode(TreeViewModel viewModel, McHierarchyTree mcHierarchyTree, IMcFunction entity)
            : base(viewModel, mcHierarchyTree, entity)
        {
        }

        public McFunctionTreeNode(TreeNode owner, McHierarchyTree mcHierarchyTree, IMcFunction entity)
            : base(owner, mcHierarchyTree, entity)
        {
        }

        /// <summary>
        /// Falls back to the base image when the function icon resource is missing.
        /// </summary>
        public override ImageSource? ImageSource => IconResources.McFunctionIcon?.Source ?? base.ImageSource;

        protected override void AddChildElement(object entity)
        {
            // Entities that are not functions are ignored, and the node is then not expanded
            // either.
            if (!(entity is IMcFunction subFunction))
            {
                return;
            }

            ITreeNode childNode = new McFunctionTreeNode(this, mcHierarchyTree, subFunction);
            // Appended at the end, not at its sorted position; SortChildren reorders it.
            Children.Add(childNode);
            IsExpanded = true;
        }

        protected override IEnumerable<ITreeNode> GetChildren()
        {
            // Children are created in the order of the sub-functions' short names.
            foreach (var childEntity in Entity.SubFunctionRefs.OrderBy(f => f.ShortName.Value))

            {
                yield return new McFunctionTreeNode(this, mcHierarchyTree, childEntity);
            }
        }

        protected override bool IsDropAllowed(IList<ITreeNode> dragged, ITreeNode target)
        {
            if (!base.IsDropAllowed(dragged, target))
            {
                return false;
            }
            // A function cannot contain groups, so one dragged group node is enough to refuse the
            // whole drop.
            if (dragged.OfType<McGroupTreeNode>().Any())
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Node for an IMcGroup; its children can be sub-groups or functions.
    /// </summary>
    internal class McGroupTreeNode : HierarchyTreeNode<IMcGroup>
    {
        public McGroupTreeNode(TreeViewModel viewModel, McHierarchyTree mcHierarchyTree, IMcGroup entity)
            : base(viewModel, mcHierarchyTree, entity)
        {
        }

        public McGroupTreeNode(TreeNode owner, McHierarchyTree mcHierarchyTree, IMcGroup entity)
            : base(owner, mcHierarchyTree, entity)
        {
        }

        /// <summary>
        /// Enables the New McGroup entry in this node's context menu.
        /// </summary>
        public override bool CanContainMcGroupChildren => true;

        public override ImageSource? ImageSource => IconResources.McGroupIcon.Source;

        protected override void AddChildElement(object entity)
        {
            // Functions and groups get nodes of their own type; any other entity adds nothing, but
            // the node is still expanded.
            if (entity is IMcFunction subFunction)
            {
                ITreeNode functionNode = new McFunctionTreeNode(this, mcHierarchyTree, subFunction);
                Children.Add(functionNode);
            }

            if (entity is IMcGroup subGroup)
            {
                ITreeNode groupNode = new McGroupTreeNode(this, mcHierarchyTree, subGroup);
                Children.Add(groupNode);
            }

            IsExpanded = true;
        }

        protected override IEnumerable<ITreeNode> GetChildren()
        {
            // Groups are created before functions, the same order SortChildren restores, although
            // here each set is ordered by short name rather than display name.
            foreach (var child in Entity.SubGroupRefs.OrderBy(g => g.ShortName.Value))
            {
                yield return new McGroupTreeNode(this, mcHierarchyTree, child);
            }

            foreach (var child in Entity.McFunctionRefs.OrderBy(f => f.ShortName.Value))
            {
                yield return new McFunctionTreeNode(this, mcHierarchyTree, child);
            }
        }
    }
}
