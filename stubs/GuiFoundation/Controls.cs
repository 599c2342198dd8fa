// Stand-in for the host SystemDesk's GUI foundation controls (torneTec.SystemDesk.GuiFoundation.Controls.*):
// the base control of editors, the base view of dialogs and the tree list that shows a tree view model.
using System.Windows;
using System.Windows.Controls;

namespace torneTec.SystemDesk.GuiFoundation.Controls.Editors
{
    public class EditorBaseControl : UserControl
    {
    }
}

namespace torneTec.SystemDesk.GuiFoundation.Controls.Dialogs
{
    public class BaseView : UserControl
    {
    }
}

namespace torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl
{
    /// <summary>Shows the nodes of a tree view model (<see cref="ViewModel"/>) with selection, in-place rename,
    /// context menus, keys and drag and drop handed on to the nodes.</summary>
    public class ExtendedTreeList : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(ViewModel), typeof(ExtendedTreeList));

        public ViewModel ViewModel
        {
            get => (ViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
    }
}
