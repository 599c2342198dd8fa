// Stand-in for DevExpress.Xpf.Grid (third-party WPF grid, not served by NuGet): enough to compile the views
// and behaviours, with the XmlnsDefinition of the grid's XAML namespace.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]

namespace DevExpress.Xpf.Grid
{
    public class GridColumn : FrameworkContentElement
    {
        public string FieldName { get; set; }

        public object Header { get; set; }

        public bool ReadOnly { get; set; }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }

    public class DataViewBase : Control
    {
    }

    public class TableHitInfo
    {
        public int RowHandle { get; set; }
    }

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public TableHitInfo HitInfo { get; set; }
    }

    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);

    public class TableView : DataViewBase
    {
        public event RowDoubleClickEventHandler RowDoubleClick;

        public bool AllowEditing { get; set; }

        public bool ShowGroupPanel { get; set; }

        public bool AutoWidth { get; set; }

        public FrameworkElement GetRowElementByRowHandle(int rowHandle) => null;
    }

    [ContentProperty("Columns")]
    public class GridControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(GridControl));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public DataViewBase View { get; set; }
    }

    public class RowData
    {
        public object Row { get; set; }
    }

    public class GridRow : FrameworkElement
    {
        public FrameworkElement RowDataContent { get; set; }
    }
}
