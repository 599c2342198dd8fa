namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using System.Windows.Media;

    /// <summary>
    /// Returns common properties of a tree list item.
    /// </summary>
    public interface IVariableTreeListItem : System.IDisposable
    {
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets the image source.
        /// </summary>
        /// <value>
        /// The image source.
        /// </value>
        ImageSource Image { get; }

        /// <summary>
        /// Gets the variable entity.
        /// </summary>
        /// <value>
        /// The variable entity.
        /// </value>
        IIdentifiable VariableEntity { get; }

        /// <summary>
        /// Gets or sets the parent item.
        /// </summary>
        /// <value>
        /// The parent item.
        /// </value>
        IVariableTreeListItem ParentItem { get; set; }

        /// <summary>
        /// Gets the child items.
        /// </summary>
        /// <value>
        /// The child items.
        /// </value>
        SortableObservableCollection<IVariableTreeListItem> ChildItems { get; }

        /// <summary>
        /// Gets the order number.
        /// </summary>
        /// <value>
        /// The order number.
        /// </value>
        int Order { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        bool IsExpanded { get; set; }
    }
}
