/*
 * Wraps one export element as a tree node with the normal icon and keeps the node's check state
 * and the element's IsSelected flag in step.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Export;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Resources;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.ViewModels;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.TreeNodes
{
    internal class VariableDescriptionTreeNode : CustomTreeElementViewModel
    {
        public ElementWithInternalVariables Element { get; }

        public VariableDescriptionTreeNode(ElementWithInternalVariables element)
            : base(element.ElementName, IconResources.NormalIcon.Source)
        {
            Element = element;
            // Assigns the base property directly so that construction only mirrors the element's
            // state and does not write it back through the override.
            base.IsSelected = element.IsSelected;
        }

        public override bool? IsSelected
        {
            get => base.IsSelected;
            set
            {
                // A null (indeterminate) state updates only the node; the element keeps its last
                // true or false value.
                if (value != null)
                {
                    Element.IsSelected = (bool)value;
                }

                base.IsSelected = value;
            }
        }
    }
}
