/*
 * Forwards alias creation to the editor view model, and offers it only while the editor is enabled
 * and the selection qualifies.
 */
using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using System.Linq;


namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    /// <summary>
    /// Command used for adding text aliases at the selected MC support data instance targets
    /// </summary>
    internal class CreateDisplayIdentifiersCommand : BaseCommand
    {
        public CreateDisplayIdentifiersCommand(VariableEditorViewModel editorViewModel)
            : base(editorViewModel)
        {
        }

        internal override string BarItemKey => BarItemKeys.CreateDisplayIdentBarButtonItem;

        public override void Execute()
        {
            EditorViewModel.CreateAliases();
        }

        public override bool CanExecute()
        {
            // At least one selected FlatInstanceTargetViewModel must lack an alias, and other item
            // types are ignored. Selecting one aliased and one unaliased target still enables this
            // command.
            return EditorViewModel.EditorEnabled
                && EditorViewModel.SelectedItems.OfType<FlatInstanceTargetViewModel>().Any(fi => !fi.AliasViewModel.HasValue);
        }
    }
}
