namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel
{
    using System;

    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
    using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
    using torneTec.SystemDesk.SystemAnalysis.InstanceStructure;

    /// <summary>
    /// Interface of the variable editor view model.
    /// </summary>
    public interface IVariableEditorViewModel
    {
        /// <summary>
        /// Gets the ECU configuration.
        /// </summary>
        /// <value>
        /// The ECU configuration.
        /// </value>
        IEcuConfiguration EcuCfg { get; }

        /// <summary>
        /// Gets the ECU configuration instance.
        /// </summary>
        /// <value>
        /// The ECU configuration instance.
        /// </value>
        EcuConfigurationInstance EcuCfgInstance { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the variable editor is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if the variable editor is enabled; otherwise, <c>false</c>.
        /// </value>
        bool EditorEnabled { get; set; }

        /// <summary>
        /// Avoids refreshes to the view model.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        /// <param name="transactionText">Transaction text.</param>
        /// <returns>The identifier of the transaction.</returns>
        System.Guid AvoidRefreshAction(Action action, string transactionText = "");

        /// <summary>
        /// Updates the displayed entity view models.
        /// </summary>
        void UpdateDisplayedEntityViewModels();

        /// <summary>
        /// Opens the properties for the given <see cref="IARObject"/>.
        /// </summary>
        /// <param name="item">The item.</param>
        void OpenProperties(IARObject item);
    }
}
