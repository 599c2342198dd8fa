/*
 * Code-behind for a dialog view based on BaseView; its only behaviour is building the view from
 * its XAML markup when constructed.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Dialog.View
{
  using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.EntityListener;
  using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
  using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
  using torneTec.SystemDesk.GuiFoundation.Controls.Dialogs;
  using torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl.Delete;

  /// <summary>
  /// Interaction logic for EditMcFunctionsDialogView.
  /// </summary>
  public partial class EditMcFunctionsDialogView : BaseView
  {
    /// <summary>Initializes a new instance of the <see cref="EditMcFunctionsDialogView" /> class.</summary>
    public EditMcFunctionsDialogView()
    {
      // InitializeComponent loads the layout declared in the paired XAML file and creates its
      // named elements, so any code using those elements must run after this call.
      this.InitializeComponent();
    }
  }
}
