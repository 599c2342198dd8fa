/*
 * Shows export candidates as a flat, unfiltered, multi-select tree and exposes which of them are
 * selected. One node is created per element, and each node's property changes are relayed so that
 * listeners hear about every selection change through a single event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.ViewModels;
using SelectionMode = torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.SelectionMode;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.TreeNodes
{
    public class ExportTreeListViewModel : FilteredTreeViewModel
    {
        /// <summary>
        /// Raised with no arguments whenever any node's IsSelected changes; listeners re-read
        /// SelectedVariableDescriptions to get the new state.
        /// </summary>
        public event Action OnSelectionChanged;

        /// <summary>
        /// The projection to Element is deferred, so the result reflects the selection at the time
        /// it is enumerated.
        /// </summary>
        public IEnumerable<ElementWithInternalVariables> SelectedVariableDescriptions => GetSelectedTreeElements<VariableDescriptionTreeNode>()
            .Select(treeNode => treeNode.Element);

        public ExportTreeListViewModel()
        {
            // Set in the constructor so that every instance starts without a filter box and with
            // multiple selection.
            ShowFilter = false;
            SelectionMode = SelectionMode.Multiple;
        }

        /// <summary>
        /// Appends to Elements without clearing it first, so each call adds a node for every
        /// element it is given.
        /// </summary>
        internal void InitializeTreeView(List<ElementWithInternalVariables> elements)
        {
            foreach (var element in elements)
            {
                VariableDescriptionTreeNode treeNode = new VariableDescriptionTreeNode(element);
                treeNode.PropertyChanged += NodePropertyChanged;
                Elements.Add(treeNode);
            }
        }

        private void NodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, and nothing is raised while the event has no
            // subscribers.
            if (e.PropertyName == nameof(VariableDescriptionTreeNode.IsSelected) && OnSelectionChanged != null)
            {
                OnSelectionChanged.Invoke();
            }
        }
    }
}
