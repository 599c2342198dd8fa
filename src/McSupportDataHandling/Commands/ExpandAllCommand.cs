/*
 * Asks the editor view model to expand all variables, and is offered only when the editor is
 * enabled and there is something to expand.
 */
using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using System.Linq;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    /// <summary>
    /// Command used to expand all MC support data variables
    /// </summary>
    internal class ExpandAllCommand : BaseCommand
    {
        public ExpandAllCommand(VariableEditorViewModel editorViewModel)
            : base(editorViewModel)
        {
        }

        internal override string BarItemKey => BarItemKeys.ExpandAllVariablesBarButtonItem;

        public override void Execute()
        {
            EditorViewModel.ExpandAll();
        }

        public override bool CanExecute()
        {
            // Any() on VariableItems keeps the command disabled for an empty variable list even
            // while the editor is enabled. The selection plays no part.
            return EditorViewModel.EditorEnabled && EditorViewModel.VariableItems.Any();
        }
    }
}
