/*
 * Opens the function editor dialog through the editor view model, and is available whenever the
 * editor is enabled, whatever is selected.
 */
using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    /// <summary>
    /// Command used to open the function editor
    /// </summary>
    internal class EditFunctionsCommand : BaseCommand
    {
        public EditFunctionsCommand(VariableEditorViewModel editorViewModel)
            : base(editorViewModel)
        {
        }

        internal override string BarItemKey => BarItemKeys.EditFunctionsBarButtonItem;

        public override void Execute()
        {
            EditorViewModel.OpenFunctionEditorDialog();
        }

        public override bool CanExecute()
        {
            // Unlike the selection-based commands, this check ignores SelectedItems, so the editor
            // can still be opened with an empty selection.
            return EditorViewModel.EditorEnabled;
        }
    }
}
