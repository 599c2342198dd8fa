using System.Linq;
using torneTec.SystemDesk.Components.BarKeeper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    /// <summary>
    /// Command used for adding groups to the MC support data group inclusion lists at the selected MC support data instance targets
    /// </summary>
    internal class SelectGroupsCommand : BaseCommand
    {
        public SelectGroupsCommand(VariableEditorViewModel editorViewModel)
            : base(editorViewModel)
        {
        }

        internal override string BarItemKey => BarItemKeys.SelectGroupsBarButtonItem;

        public override void Execute()
        {
            // Same dialog as the function selection, opened for the group hierarchy through the
            // IMcGroup type argument.
            EditorViewModel.OpenHierarchySelectionDialog<IMcGroup>();
        }

        public override bool CanExecute()
        {
            // Enabled when at least one instance target is selected, whatever its alias state,
            // since the groups are added at those targets.
            return EditorViewModel.EditorEnabled
                && EditorViewModel.SelectedItems.OfType<FlatInstanceTargetViewModel>().Any();
        }
    }
}
