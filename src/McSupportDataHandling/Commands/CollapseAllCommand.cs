/*
 * Collapses every variable item through the editor view model. It ignores the canExecute flag and
 * is enabled only while the editor is enabled and holds at least one variable item.
 */
using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using System.Linq;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    internal class CollapseAllCommand : BaseCommand
    {
        public CollapseAllCommand(VariableEditorViewModel editorViewModel) : base(editorViewModel)
        {
        }

        internal override string BarItemKey => BarItemKeys.CollapseAllVariablesBarButtonItem;

        public override void Execute()
        {
            this.EditorViewModel.CollapseAll();
        }

        public override bool CanExecute()
        {
            return this.EditorViewModel.EditorEnabled && this.EditorViewModel.VariableItems.Any();
        }
    }
}
