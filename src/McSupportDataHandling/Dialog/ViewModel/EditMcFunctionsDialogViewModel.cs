/*
 * Backs the dialog for editing the MC functions and groups of one ECU configuration. It lazily
 * creates a McHierarchyTree for that configuration and exposes new and delete commands that act on
 * the tree's current selection. The combobox choice, a function by default, decides whether the
 * new command creates a function or a group. The tree is disposed when the dialog closes, but only
 * if it was ever created.
 */
using System.Windows.Input;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Dialog.View;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation.Helper;
using torneTec.SystemDesk.GuiFoundation.Interfaces;
using torneTec.SystemDesk.GuiFoundation.ViewModels.Dialogs;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Dialog.ViewModel;

internal class EditMcFunctionsDialogViewModel : BaseViewModel<EditMcFunctionsDialogView>
{
    /// <summary>
    /// Both combobox entries come from localized resources, and the selection is compared with them
    /// case-insensitively.
    /// </summary>
    private static readonly string McGroupName = Properties.Resources.McGroupComboboxEntry;
    private static readonly string McFunctionName = Properties.Resources.McFunctionComboboxEntry;

    private ICommand newMcElementCommand;
    private ICommand deleteMcElementCommand;
    private McHierarchyTree mcFunctionsTree;
    private string selectedCreatableElementTypes;

    public EditMcFunctionsDialogViewModel(IEcuConfiguration ecuConfiguration)
    {
        EcuConfiguration = ecuConfiguration;
        SelectedCreatableElementTypes = McFunctionName;
    }

    public IEcuConfiguration EcuConfiguration { get; }

    /// <summary>
    /// The tree is created on first access and then reused; until then the field stays null, which
    /// the ?. in BeforeClosingDialog relies on.
    /// </summary>
    public McHierarchyTree McFunctionsTree => mcFunctionsTree ??= new McHierarchyTree(this, EcuConfiguration);

    public override string DialogTitle => Properties.Resources.EditMcFunctionsDialogTitle;

    /// <summary>
    /// A new list is built on every read.
    /// </summary>
    public List<string> CreatableElementTypes => new() { McFunctionName, McGroupName };

    public string SelectedCreatableElementTypes
    {
        get => selectedCreatableElementTypes;
        // No property-change notification is raised when the selection changes.
        set => selectedCreatableElementTypes = value;
    }

    public ICommand NewMcElementCommand => newMcElementCommand ??= new RelayCommand(o => ExecuteNewMcElement(), CanExecuteNewMcElement);

    public ICommand DeleteMcElementCommand => deleteMcElementCommand ??= new RelayCommand(o => ExecuteDeleteMcElement(), CanExecuteDeleteMcElement);

    /// <summary>
    /// If the selection matches neither entry, nothing is created.
    /// </summary>
    private void ExecuteNewMcElement()
    {
        if (selectedCreatableElementTypes.Equals(McFunctionName, StringComparison.InvariantCultureIgnoreCase))
        {
            McFunctionsTree.CreateNewFunction(McFunctionsTree.SelectedTreeNode);
        }
        else if (selectedCreatableElementTypes.Equals(McGroupName, StringComparison.InvariantCultureIgnoreCase))
        {
            McFunctionsTree.CreateNewGroup(McFunctionsTree.SelectedTreeNode);
        }
    }

    private bool CanExecuteNewMcElement(object inputElement)
    {
        // With no node selected, either kind can always be created.
        if (McFunctionsTree.SelectedTreeNode == null)
        {
            return true;
        }

        if (selectedCreatableElementTypes.Equals(McFunctionName, StringComparison.InvariantCultureIgnoreCase))
        {
            return true;
        }

        // A function may be created under any selected node, but a group only under a node that
        // reports CanContainMcGroupChildren.
        return selectedCreatableElementTypes.Equals(McGroupName, StringComparison.InvariantCultureIgnoreCase) && McFunctionsTree.SelectedTreeNode.CanContainMcGroupChildren;
    }

    private void ExecuteDeleteMcElement()
    {
        // Deletion is all-or-nothing: if any selected node cannot be deleted, none are deleted,
        // yet the tree is refreshed either way.
        if (McFunctionsTree.SelectedTreeNodes.TrueForAll(x => x.CanDelete))
        {
            // The selection is copied first because deleting nodes can change it during the loop.
            foreach (var mcFunction in McFunctionsTree.SelectedTreeNodes.ToList())
            {
                mcFunction.Delete();
            }
        }

        mcFunctionsTree.Refresh();
    }

    private bool CanExecuteDeleteMcElement(object inputElement)
    {
        // TrueForAll returns true for an empty list, so the command stays enabled when nothing is
        // selected.
        return McFunctionsTree.SelectedTreeNodes.TrueForAll(x => x.CanDelete);
    }

    public override void BeforeClosingDialog()
    {
        base.BeforeClosingDialog();
        mcFunctionsTree?.Dispose();
    }
}
