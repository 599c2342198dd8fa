/*
 * Supplies the shared behavior of the nodes in a measurement and calibration hierarchy tree, where
 * each node wraps one referrable entity. While its events are connected, a node listens for its
 * entity's deletion and then leaves the tree and disposes itself. Context menu entries, key
 * gestures and the default action lead to rename, delete, expand or collapse, create and
 * property-dialog actions, and most of these are forwarded to the McHierarchyTree held as
 * ViewModel. Drag and drop always offers Move, checks targets in the overridable IsDropAllowed and
 * hands the drop itself to the tree. Children are sorted with groups first, then functions, each
 * by display name.
 */
using System.ComponentModel;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation;
using torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl;
using torneTec.SystemDesk.GuiFoundation.Helper;
using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Resources;
using TreeViewModel = torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl.ViewModel;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Dialog.ViewModel
{
    /// <summary>
    /// Generic base for hierarchy nodes; THierarchyEntity must be a reference type implementing
    /// IReferrable, and every such node reports that it can be deleted and renamed.
    /// </summary>
    internal class HierarchyTreeNode<THierarchyEntity> : ReferrableTreeNode<THierarchyEntity>, IHierarchyTreeNode
        where THierarchyEntity : class, IReferrable
    {
        /// <summary>
        /// Tree refreshed after Delete and after the property dialog; the private menu actions
        /// instead cast ViewModel, so they run only when ViewModel is a McHierarchyTree.
        /// </summary>
        protected McHierarchyTree mcHierarchyTree;

        /// <summary>
        /// Constructor for a top-level node with no owner, attached directly to the view model.
        /// </summary>
        public HierarchyTreeNode(TreeViewModel viewModel, McHierarchyTree mcHierarchyTree, THierarchyEntity entity)
            : base(viewModel, entity)
        {
            this.mcHierarchyTree = mcHierarchyTree;
        }

        /// <summary>
        /// Constructor for a nested node placed under owner.
        /// </summary>
        public HierarchyTreeNode(TreeNode owner, McHierarchyTree mcHierarchyTree, THierarchyEntity entity)
            : base(owner, entity)
        {
            this.mcHierarchyTree = mcHierarchyTree;
        }

        public override void ConnectEvents()
        {
            base.ConnectEvents();
            // Paired with the removal in DisconnectEvents; while subscribed, the entity's event
            // keeps a reference to this node.
            Entity.NotifyDeleted += EntityOnNotifyDeleted;
        }


        public override void DisconnectEvents()
        {
            base.DisconnectEvents();
            Entity.NotifyDeleted -= EntityOnNotifyDeleted;
        }

        /// <summary>
        /// A top-level node that is still listed in the view model's Elements makes the whole view
        /// model refresh, while a nested node takes itself out of its owner's Children; either way
        /// the node is disposed, even if it was found in neither list.
        /// </summary>
        protected virtual void EntityOnNotifyDeleted(object? sender, EventArgs eventArgs)
        {
            if (Owner == null && ViewModel.Elements.Contains(this))
            {
                ViewModel.Refresh();
            }

            if (Owner != null && Owner.Children.Contains(this))
            {
                Owner.Children.Remove(this);
            }
            Dispose();
        }

        public void Rename()
        {
            ViewModel.EditElement(this);
        }

        public override void Delete()
        {
            // ToList takes a snapshot, because deleting a child can fire its deletion handler,
            // which removes it from Children and would otherwise break the enumeration.
            foreach (var child in Children.ToList())
            {
                child.Delete();
            }
            base.Delete();
            // Runs once for this node and once more inside each nested HierarchyTreeNode's own
            // Delete.
            mcHierarchyTree.Refresh();
        }

        public override bool CanDelete => true;

        public override bool CanRename => true;

        /// <summary>
        /// Only controls whether the New submenu offers an McGroup entry; group nodes override it
        /// to true.
        /// </summary>
        public virtual bool CanContainMcGroupChildren => false;

        public override void SortChildren()
        {
            // Sorting is skipped when the node is not loaded or has fewer than two children.
            if (IsLoaded && Children != null && Children.Count > 1)
            {
                var mcGroupChildren =
                    Children.Where(child => child is McGroupTreeNode).OrderBy(child => child.DisplayName);
                var mcFunctionChildren =
                    Children.Where(child => child is McFunctionTreeNode).OrderBy(child => child.DisplayName);

                var sortedList = mcGroupChildren.Concat(mcFunctionChildren).ToList();
                foreach (var child in sortedList)
                {
                    // Moves each node to its target index in order. For example, [F:b, G:z, F:a]
                    // becomes [G:z, F:a, F:b]: G:z moves from 1 to 0, then F:a moves from 2 to 1,
                    // and F:b is already at 2. Children of any other type are not in sortedList,
                    // so they end up after these.
                    Children.Move(Children.IndexOf(child), sortedList.IndexOf(child));
                }
                OnPropertyChanged(() => Children);
            }
        }

        public override void ModifyContextMenu(ItemCollection contextMenuItems)
        {
            base.ModifyContextMenu(contextMenuItems);

            var newMenuItem = MenuHelper.AddMenuItem(contextMenuItems, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.New);
            MenuHelper.AddMenuItem(newMenuItem.Items, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.NewMcFunction,
                                   (s, a) => CreateMcFunction(), IconResources.McFunctionIcon);
            // A new McFunction can always be created; a new McGroup only where
            // CanContainMcGroupChildren is true.
            if (CanContainMcGroupChildren)
            {
                MenuHelper.AddMenuItem(newMenuItem.Items, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.NewMcGroup,
                                       (s, a) => CreateMcGroup(), IconResources.McGroupIcon);
            }

            MenuHelper.AddMenuItem(contextMenuItems, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Delete, (s, a) => Delete(),
                                   null, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.DeleteGesture);
            var renameMenuItem = MenuHelper.AddMenuItem(
                contextMenuItems, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.Rename, (s, a) => Rename(), null, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.RenameGesture);
            MenuHelper.AddSeparator(contextMenuItems);
            newMenuItem = MenuHelper.AddMenuItem(
                contextMenuItems, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.ExpandChildrenString, (s, a) => ExpandChildren());
            // The enabled state is taken when the menu is built, so children added while it is
            // open do not change it.
            newMenuItem.IsEnabled = Children.Any();
            newMenuItem = MenuHelper.AddMenuItem(
                contextMenuItems, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.CollapseChildrenString, (s, a) => CollapseChildren());
            newMenuItem.IsEnabled = Children.Any();
            MenuHelper.AddSeparator(contextMenuItems);
            newMenuItem = MenuHelper.AddMenuItem(contextMenuItems, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.PropertiesString,
                                   (s, a) => OpenProperties(a), null, torneTec.SystemDesk.Components.VariableDescriptionServices.Properties.Resources.PropertiesGesture);
            // Properties is shown in bold only when HasDefaultAction is false; ExecuteDefault
            // always ends by opening properties.
            if (!HasDefaultAction)
            {
                newMenuItem.FontWeight = FontWeights.Bold;
            }
        }

        /// <summary>
        /// This and the next three helpers do nothing when ViewModel is not a McHierarchyTree.
        /// </summary>
        private void ExpandChildren()
        {
            if ((ViewModel as McHierarchyTree) is { } mcHierarchyTree)
            {
                mcHierarchyTree.ExpandSubTree(this);
            }
        }

        private void CollapseChildren()
        {
            if ((ViewModel as McHierarchyTree) is { } mcHierarchyTree)
            {
                mcHierarchyTree.CollapseChildren(this);
            }
        }

        private void CreateMcFunction()
        {
            if ((ViewModel as McHierarchyTree) is { } mcHierarchyTree)
            {
                mcHierarchyTree.CreateNewFunction(this);
            }
        }

        private void CreateMcGroup()
        {
            if ((ViewModel as McHierarchyTree) is { } mcHierarchyTree)
            {
                mcHierarchyTree.CreateNewGroup(this);
            }
        }

        private void OpenProperties(RoutedEventArgs? e = null)
        {
            var dialogManager = DialogManagerComponentAccess.DialogManager;
            var parent = Entity.RootAutosar;
            // The dialog is editable only for function and group nodes; any other subclass opens
            // it read-only.
            var config = new DialogConfiguration {IsReadOnly = !(this is McFunctionTreeNode || this is McGroupTreeNode)};
            dialogManager.ShowDialog(Entity, parent, config);
            // Refreshes the tree once ShowDialog returns, so changes made in the dialog, such as a
            // new short name, appear in the nodes.
            mcHierarchyTree.Refresh();
            if (e != null)
            {
                // Marking the routed event handled stops it from being processed again after a
                // menu click or Alt+Enter.
                e.Handled = true;
            }
        }

        public override void ExecuteDefault()
        {
            base.ExecuteDefault();
            OpenProperties();
        }

        public override DragDropEffects GetDragAction()
        {
            return DragDropEffects.Move;
        }

        public override void DragOver(DragEventArgs e)
        {
            base.DragOver(e);
            // Effects is reset to None after the base call, so Move is offered only when
            // IsDropAllowed accepts the dragged nodes.
            e.Effects = DragDropEffects.None;

            var dragged = e.Data?.GetTreeNodes().ToList();
            if (IsDropAllowed(dragged, this))
            {
                e.Effects = DragDropEffects.Move;
            }

            // Handled is set whether or not the drop is allowed, so no other element decides the
            // effect for this target.
            e.Handled = true;
        }

        public override void Drop(DragEventArgs e)
        {
            // ProcessDrop receives this node as the target; nothing happens when ViewModel is not
            // a McHierarchyTree.
            if ((ViewModel as McHierarchyTree) is { } mcHierarchyTree)
            {
                mcHierarchyTree.ProcessDrop(e, this);
            }
        }

        protected virtual bool IsDropAllowed(IList<ITreeNode> dragged, ITreeNode target)
        {
            // dragged and target are different
            if (dragged.Contains(target))
            {
                return false;
            }

            // don't allow drops on current parent (dropping costs calculation effort, and entity is actually already at target anyways; meaning not dropping on current parents seems accurate from user perspective)
            if (dragged.Select(d => d.Owner).Distinct().Contains(target))
            {
                return false;
            }

            // don't allow drops in children, because of models parental structure that doesn't permit the potential root element to be deleted
            for (var t = target.Owner; t != null; t = t.Owner)
            {
                if (dragged.Contains(t))
                {
                    return false;
                }
            }
            // Reached only when the target is not dragged itself, is not the current owner of any
            // dragged node, and is not below any dragged node.
            return true;
        }

        public override ITreeNode? LocateElement(object element, bool exactMatch)
        {
            DoAssert.IfArgumentNull(element, nameof(element));
            // Compares Tag by reference, since both sides are typed object; exactMatch is only
            // passed on to the children.
            if (element == Tag)
            {
                return this;
            }

            // Depth-first search in child order that returns the first match; it covers only the
            // nodes currently in Children.
            foreach (var child in Children)
            {
                var result = child.LocateElement(element, exactMatch);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        public override void PreviewKeyDown(KeyEventArgs e)
        {
            // Shift+Delete deletes this node and its children.
            if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                Delete();
                e.Handled = true;
            }

            // F2 without modifiers starts inline editing but leaves the event unhandled.
            if (e.Key == Key.F2 && Keyboard.Modifiers == ModifierKeys.None)
            {
                ViewModel.EditElement(this);
            }

            // While Alt is held, WPF reports the pressed key as Key.System, so the state of Return
            // is read directly to detect Alt+Enter.
            if (e.Key == Key.System && Keyboard.Modifiers == ModifierKeys.Alt)
            {
                var state = Keyboard.GetKeyStates(Key.Return);
                if ((state & KeyStates.Down) == KeyStates.Down)
                {
                    OpenProperties(e);
                    e.Handled = true;
                }
            }

            // when using key events it can always happen that another node already handled it
            // therefore this needs to be at the end
            // likewise, check e.Handled status in extending nodes
            base.PreviewKeyDown(e);
        }
    }
}
