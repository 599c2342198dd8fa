// Stand-in for the host SystemDesk's GUI foundation controls (torneTec.SystemDesk.GuiFoundation.Controls.*):
// the base control of editors (empty), the base view of dialogs (a plain window), the tree list that holds a tree
// view model (it shows no nodes) and the filtered tree control that shows a filtered tree view model as a tree of
// check boxes.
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
    /// <summary>The view of a dialog: a plain window.</summary>
    public class BaseView : Window
    {
    }
}

namespace torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl
{
    /// <summary>Holds the tree view model (<see cref="ViewModel"/>) that a dialog binds; shows no nodes.</summary>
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

namespace torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl
{
    using System.Windows.Data;
    using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.ViewModels;

    /// <summary>Shows the elements of <see cref="ViewModel"/> as a tree; each node has a check box bound to IsSelected.</summary>
    public class FilteredTreeControl : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(FilteredTreeViewModel), typeof(FilteredTreeControl),
                new PropertyMetadata(null, (d, e) => ((FilteredTreeControl)d).tree.ItemsSource = ((FilteredTreeViewModel)e.NewValue)?.Elements));

        private readonly TreeView tree = new TreeView();

        public FilteredTreeControl()
        {
            var node = new FrameworkElementFactory(typeof(CheckBox));
            node.SetBinding(ContentControl.ContentProperty, new Binding(nameof(CustomTreeElementViewModel.Name)));
            node.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding(nameof(CustomTreeElementViewModel.IsSelected)));
            tree.ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding(nameof(CustomTreeElementViewModel.Children)), VisualTree = node };
            Content = tree;
        }

        public FilteredTreeViewModel ViewModel
        {
            get => (FilteredTreeViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
    }
}
