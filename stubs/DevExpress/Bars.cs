// Stand-in for DevExpress.Xpf.Bars (third-party WPF ribbon/bar items): the check item a toggle command is bound to.
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement
    {
    }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarCheckItem), new PropertyMetadata(false));

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
