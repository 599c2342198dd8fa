using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using torneTec.SystemDesk.GuiFoundation.Controls.Editors;
using System.Windows;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Helper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View
{
    /// <summary>
    /// Interaction logic for VariableEditorControl.xaml
    /// </summary>
    public partial class VariableEditorControl : EditorBaseControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableEditorControl"/> class.
        /// </summary>
        public VariableEditorControl()
        {
            // Builds the control tree declared in the XAML; named elements are not set before this
            // call.
            InitializeComponent();
        }
    }
}
