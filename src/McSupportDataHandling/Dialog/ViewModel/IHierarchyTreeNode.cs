namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Dialog.ViewModel
{
    using torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl;

    /// <summary>
    /// Defines a hierarchy tree node.
    /// </summary>
    internal interface IHierarchyTreeNode : ITreeNode
    {
        /// <summary>
        /// Gets a value indicating whether this instance can contain <see cref="torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups.IMcGroup"/> children.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can contain mc group children; otherwise, <c>false</c>.
        /// </value>
        bool CanContainMcGroupChildren { get; }
    }
}
