// Stand-in for DevExpress.Xpf.Editors (third-party WPF editors): a combo box with extra buttons, enough to
// compile and bind the plug-in's XAML (items, selected value, button commands).
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
    public class ButtonInfo : FrameworkContentElement
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(ButtonInfo));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public GlyphKind GlyphKind { get; set; }
    }

    public enum GlyphKind
    {
        Plus
    }

    public class ComboBoxEdit : ComboBox
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(ComboBoxEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        /// <summary>
        /// In this stub the Buttons are stored but never drawn and IsTextEditable changes nothing,
        /// unlike DevExpress, whose editor shows its buttons.
        /// </summary>
        public ObservableCollection<ButtonInfo> Buttons { get; } = new ObservableCollection<ButtonInfo>();

        public bool IsTextEditable { get; set; } = true;
    }
}
