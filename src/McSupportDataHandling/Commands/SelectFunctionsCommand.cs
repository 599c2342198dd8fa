using System.Linq;
using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    /// <summary>
    /// Command used for adding functions to the MC support data function inclusion lists at the selected MC support data instance targets
    /// </summary>
    internal class SelectFunctionsCommand : BaseCommand
    {
        public SelectFunctionsCommand(VariableEditorViewModel editorViewModel)
            : base(editorViewModel)
        {
        }

        internal override string BarItemKey => BarItemKeys.SelectFunctionsBarButtonItem;

        public override void Execute()
        {
            // The type argument selects the function hierarchy; the group command opens the same
            // dialog with IMcGroup.
            EditorViewModel.OpenHierarchySelectionDialog<IMcFunction>();
        }

        public override bool CanExecute()
        {
            // Needs at least one selected instance target to receive the chosen functions; alias
            // state does not matter here.
            return EditorViewModel.EditorEnabled
                && EditorViewModel.SelectedItems.OfType<FlatInstanceTargetViewModel>().Any();
        }
    }
}
