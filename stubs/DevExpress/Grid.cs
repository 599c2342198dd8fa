// Stand-in for DevExpress.Xpf.Grid (third-party WPF grid and tree list, not served by NuGet): the grid, the tree list
// control, their views, nodes, columns and event arguments, enough to compile and bind the plug-in's XAML and behaviors.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
        public object Content { get; set; }

        public bool IsExpanded { get; set; }
    }

    public class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(ColumnBase));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public string FieldName { get; set; }

        public DefaultBoolean AllowEditing { get; set; }

        public DataTemplate CellTemplate { get; set; }
    }

    public class TreeListColumn : ColumnBase
    {
    }

    public class HitInfo
    {
        public int RowHandle { get; set; }
    }

    public class TreeListShowingEditorEventArgs : RoutedEventArgs
    {
        public int RowHandle { get; set; }

        public ColumnBase Column { get; set; }

        public TreeListNode Node { get; set; }

        public bool Cancel { get; set; }
    }

    public delegate void TreeListShowingEditorEventHandler(object sender, TreeListShowingEditorEventArgs e);

    public class TreeListNodeEventArgs : RoutedEventArgs
    {
        public TreeListNode Node { get; set; }
    }

    public delegate void TreeListNodeEventHandler(object sender, TreeListNodeEventArgs e);

    public class TreeListNodeAllowEventArgs : TreeListNodeEventArgs
    {
    }

    public delegate void TreeListNodeAllowEventHandler(object sender, TreeListNodeAllowEventArgs e);

    public class TreeListView : DataViewBase
    {
        /// <summary>
        /// None of these events is ever raised in this stub, unlike DevExpress, which raises them
        /// on user actions.
        /// </summary>
        public event RowDoubleClickEventHandler RowDoubleClick;

        public event TreeListShowingEditorEventHandler ShowingEditor;

        public event TreeListNodeEventHandler NodeExpanded;

        public event TreeListNodeEventHandler NodeCollapsed;

        public event TreeListNodeAllowEventHandler NodeExpanding;

        public event TreeListNodeAllowEventHandler NodeCollapsing;

        /// <summary>Property path of the child collection of a row object.</summary>
        public string ChildNodesPath { get; set; }

        public TreeDerivationMode TreeDerivationMode { get; set; }

        public bool AutoWidth { get; set; }

        public string ExpandStateFieldName { get; set; }

        /// <summary>
        /// This always returns null in this stub, unlike DevExpress, which returns the node of a
        /// valid row handle.
        /// </summary>
        public TreeListNode GetNodeByRowHandle(int rowHandle) => null;

        /// <summary>
        /// This always reports row handle -1 in this stub, whatever element is passed, unlike
        /// DevExpress, which reports the row under that element.
        /// </summary>
        public HitInfo CalcHitInfo(DependencyObject d) => new HitInfo { RowHandle = -1 };

        /// <summary>
        /// This does nothing in this stub, unlike DevExpress, which expands or collapses every
        /// node.
        /// </summary>
        public void ExpandAllNodes()
        {
        }

        public void CollapseAllNodes()
        {
        }

        /// <summary>
        /// Begin, End and RefreshData do nothing in this stub, unlike DevExpress, where they batch
        /// or reload the shown data.
        /// </summary>
        public void BeginDataUpdate()
        {
        }

        public void EndDataUpdate()
        {
        }
    }

    public enum TreeDerivationMode
    {
        ChildNodesSelector
    }

    public enum MultiSelectMode
    {
        Row
    }

    public class TreeListControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(TreeListControl));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(TreeListControl));

        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register(nameof(CurrentItem), typeof(object), typeof(TreeListControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public IList SelectedItems
        {
            get => (IList)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public MultiSelectMode SelectionMode { get; set; }

        public TreeListView View { get; set; }

        public ObservableCollection<TreeListColumn> Columns { get; } = new ObservableCollection<TreeListColumn>();

        public void BeginDataUpdate()
        {
        }

        public void EndDataUpdate()
        {
        }

        public void RefreshData()
        {
        }
    }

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

        /// <summary>
        /// This always returns null in this stub, unlike DevExpress, which returns the row's visual
        /// element.
        /// </summary>
        public FrameworkElement GetRowElementByRowHandle(int rowHandle) => null;
    }

    [System.Windows.Markup.ContentProperty("Columns")]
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
