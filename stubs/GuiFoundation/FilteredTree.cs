// Stand-in for the host SystemDesk's filtered tree view models (torneTec.SystemDesk.GuiFoundation.Controls
// .FilteredTreeControl): a tree of named elements with icons and a (check box) selection.
using System.Collections.ObjectModel;
using System.Windows.Media;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.ViewModels;
using torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged;

namespace torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl
{
    public class FilteredTreeViewModel : NotifyPropertyChanged
    {
        public bool ShowFilter { get; set; } = true;

        public SelectionMode SelectionMode { get; set; }

        public ObservableCollection<CustomTreeElementViewModel> Elements { get; } = new ObservableCollection<CustomTreeElementViewModel>();

        /// <summary>The selected nodes of type T, at any depth.</summary>
        public IEnumerable<T> GetSelectedTreeElements<T>() where T : CustomTreeElementViewModel
            => Flatten(Elements).OfType<T>().Where(node => node.IsSelected == true);

        private static IEnumerable<CustomTreeElementViewModel> Flatten(IEnumerable<CustomTreeElementViewModel> nodes)
            => nodes.SelectMany(node => new[] { node }.Concat(Flatten(node.Children)));
    }
}

namespace torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.ViewModels
{
    public class CustomTreeElementViewModel : NotifyPropertyChanged
    {
        private bool? isSelected = false;

        public CustomTreeElementViewModel(string name, ImageSource icon)
        {
            Name = name;
            Icon = icon;
        }

        public string Name { get; }

        public ImageSource Icon { get; }

        public ObservableCollection<CustomTreeElementViewModel> Children { get; } = new ObservableCollection<CustomTreeElementViewModel>();

        public virtual bool? IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }
    }
}
