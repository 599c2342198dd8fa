namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    /// <summary>
    /// Returns if the entity has a parent function
    /// </summary>
    [System.Obsolete]
    internal interface IHasParentFunction
    {
        /// <summary>
        /// Gets the parent mc function ViewModel.
        /// </summary>
        /// <value>
        /// The parent mc function ViewModel.
        /// </value>
        [System.Obsolete]
        McFunctionViewModel ParentMcFunction { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has a parent mc function.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has a parent mc function; otherwise, <c>false</c>.
        /// </value>
        [System.Obsolete]
        bool HasParentFunction { get; }
    }
}
