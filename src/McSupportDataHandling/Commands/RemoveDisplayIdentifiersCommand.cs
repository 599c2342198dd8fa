/*
 * Forwards alias removal to the editor view model, and offers it only while the editor is enabled
 * and a selected target carries an alias.
 */
using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using System.Linq;


namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    /// <summary>
    /// Command used for removing the text aliases at the selected MC support data instance targets
    /// </summary>
    internal class RemoveDisplayIdentifiersCommand : BaseCommand
    {
        public RemoveDisplayIdentifiersCommand(VariableEditorViewModel editorViewModel)
            : base(editorViewModel)
        {
        }

        internal override string BarItemKey => BarItemKeys.RemoveDisplayIdentBarButtonItem;

        public override void Execute()
        {
            EditorViewModel.RemoveAliases();
        }

        public override bool CanExecute()
        {
            // This mirrors the create condition: one aliased FlatInstanceTargetViewModel in the
            // selection is enough, so a mixed selection enables both create and remove at once.
            return EditorViewModel.EditorEnabled
                && EditorViewModel.SelectedItems.OfType<FlatInstanceTargetViewModel>().Any(fi => fi.AliasViewModel.HasValue);
        }
    }
}
