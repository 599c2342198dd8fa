// Stand-in for the host SystemDesk's tree list foundation (torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl):
// the tree view model shown by ExtendedTreeList and its nodes. Nodes load their children from GetChildren() on
// first access, follow collection changes of their entity (EntityCollectionChanged) and hand context menus, keys
// and drag and drop to overridable members; the view model keeps the root nodes and the selection.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged;

namespace torneTec.SystemDesk.GuiFoundation.Controls.TreeListControl
{
    public interface ITreeNode : IDisposable
    {
        ITreeNode Owner { get; }

        ObservableCollection<ITreeNode> Children { get; }

        string DisplayName { get; }

        object Tag { get; }

        bool IsExpanded { get; set; }

        bool CanDelete { get; }

        void ConnectEvents();

        void DisconnectEvents();

        void Delete();

        void SortChildren();

        void RefreshData();

        void ResumeUpdate();

        ITreeNode LocateElement(object element, bool exactMatch);

        DragDropEffects GetDragAction();

        void DragOver(DragEventArgs e);

        void Drop(DragEventArgs e);

        void ModifyContextMenu(ItemCollection contextMenuItems);

        void PreviewKeyDown(KeyEventArgs e);

        void ExecuteDefault();
    }

    public abstract class TreeNode : BasePropertyChanged, ITreeNode
    {
        private ObservableCollection<ITreeNode> children;
        private bool isExpanded;

        protected TreeNode(ViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        protected TreeNode(TreeNode owner)
        {
            Owner = owner;
            ViewModel = owner?.ViewModel;
        }

        public ViewModel ViewModel { get; }

        public ITreeNode Owner { get; }

        public ObservableCollection<ITreeNode> Children
        {
            get
            {
                if (children == null)
                {
                    children = new ObservableCollection<ITreeNode>();
                    LoadChildren();
                }
                return children;
            }
        }

        public bool IsLoaded { get; private set; }

        public virtual string DisplayName => Tag?.ToString() ?? string.Empty;

        public virtual object Tag => null;

        public virtual Guid Id => Guid.Empty;

        public virtual ImageSource ImageSource => null;

        public bool IsExpanded
        {
            get => isExpanded;
            set => SetValue(ref isExpanded, value);
        }

        public virtual bool CanDelete => false;

        public virtual bool CanRename => false;

        public virtual bool HasDefaultAction => false;

        public virtual void ConnectEvents()
        {
        }

        public virtual void DisconnectEvents()
        {
        }

        public virtual void Delete()
        {
            Owner?.Children.Remove(this);
            Dispose();
        }

        public virtual void SortChildren()
        {
        }

        /// <summary>Reloads the children from the model.</summary>
        public virtual void RefreshData()
        {
            if (children == null)
            {
                return;
            }
            foreach (var child in children.ToList())
            {
                child.Dispose();
            }
            children.Clear();
            LoadChildren();
        }

        public virtual void ResumeUpdate()
        {
        }

        public virtual ITreeNode LocateElement(object element, bool exactMatch)
            => Equals(element, Tag) ? this : Children.Select(child => child.LocateElement(element, exactMatch)).FirstOrDefault(found => found != null);

        public virtual DragDropEffects GetDragAction() => DragDropEffects.None;

        public virtual void DragOver(DragEventArgs e)
        {
        }

        public virtual void Drop(DragEventArgs e)
        {
        }

        public virtual void ModifyContextMenu(ItemCollection contextMenuItems)
        {
        }

        public virtual void PreviewKeyDown(KeyEventArgs e)
        {
        }

        public virtual void ExecuteDefault()
        {
        }

        public void Dispose()
        {
            DisconnectEvents();
            foreach (var child in children?.ToList() ?? new List<ITreeNode>())
            {
                child.Dispose();
            }
        }

        protected virtual IEnumerable<ITreeNode> GetChildren() => Enumerable.Empty<ITreeNode>();

        protected virtual void AddChildElement(object entity)
        {
        }

        /// <summary>Follows a collection change of the entity: adds nodes for new elements, removes the nodes of removed ones.</summary>
        protected virtual void EntityCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            foreach (var item in args.NewItems?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                AddChildElement(item);
            }
            foreach (var item in args.OldItems?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                foreach (var child in Children.Where(child => Equals(child.Tag, item)).ToList())
                {
                    Children.Remove(child);
                    child.Dispose();
                }
            }
        }

        private void LoadChildren()
        {
            foreach (var child in GetChildren())
            {
                children.Add(child);
                child.ConnectEvents();
            }
            IsLoaded = true;
        }
    }

    /// <summary>A node that shows a model element.</summary>
    public abstract class BaseElementTreeNode : TreeNode
    {
        protected BaseElementTreeNode(ViewModel viewModel)
            : base(viewModel)
        {
        }

        protected BaseElementTreeNode(TreeNode owner)
            : base(owner)
        {
        }
    }

    /// <summary>A node that shows a referrable: its short name, renamed in place, deleted with the element.</summary>
    public class ReferrableTreeNode<T> : BaseElementTreeNode
        where T : class, IReferrable
    {
        public ReferrableTreeNode(ViewModel viewModel, T entity)
            : base(viewModel)
        {
            Entity = entity;
        }

        public ReferrableTreeNode(TreeNode owner, T entity)
            : base(owner)
        {
            Entity = entity;
        }

        public T Entity { get; }

        public override object Tag => Entity;

        public override string DisplayName => Entity.ShortName.Value;

        public override void Delete()
        {
            base.Delete();
            Entity.Delete();
        }
    }

    public static class TreeNodeDataObjectExtensions
    {
        private const string TreeNodesFormat = "TreeListControl.TreeNodes";

        public static void SetTreeNodes(this DataObject dataObject, IEnumerable<ITreeNode> nodes) => dataObject.SetData(TreeNodesFormat, nodes.ToList());

        public static IEnumerable<ITreeNode> GetTreeNodes(this IDataObject dataObject)
            => dataObject.GetDataPresent(TreeNodesFormat) ? (IEnumerable<ITreeNode>)dataObject.GetData(TreeNodesFormat) : Enumerable.Empty<ITreeNode>();
    }

    /// <summary>The view model of a tree list: root nodes, selection, expansion, in-place editing and drag and drop.</summary>
    public class ViewModel : BasePropertyChanged, IDisposable
    {
        private int suspended;

        public ObservableCollection<ITreeNode> Elements { get; } = new ObservableCollection<ITreeNode>();

        protected ObservableCollection<ITreeNode> SelectedElementsInternal { get; } = new ObservableCollection<ITreeNode>();

        public bool IsUpdateSuspended => suspended > 0;

        public virtual void Refresh()
        {
            if (IsUpdateSuspended)
            {
                return;
            }
            foreach (var element in Elements.ToList())
            {
                element.RefreshData();
            }
        }

        public void ExpandElement(ITreeNode node)
        {
            for (var current = node; current != null; current = current.Owner)
            {
                current.IsExpanded = true;
            }
        }

        public void CollapseElement(ITreeNode node) => node.IsExpanded = false;

        public ITreeNode LocateElement(object element, bool exactMatch)
            => Elements.Select(root => root.LocateElement(element, exactMatch)).FirstOrDefault(found => found != null);

        public void EditElement(ITreeNode node)
        {
            SelectedElementsInternal.Clear();
            SelectedElementsInternal.Add(node);
        }

        public void SuspendUpdate() => suspended++;

        public void ResumeUpdate(bool refresh)
        {
            suspended = Math.Max(0, suspended - 1);
            if (refresh && suspended == 0)
            {
                Refresh();
            }
        }

        public virtual DragDropEffects GetDragAction() => DragDropEffects.None;

        public virtual DataObject GetDataObject() => new DataObject();

        public virtual void DragOver(DragEventArgs e)
        {
        }

        public virtual void Drop(DragEventArgs e)
        {
        }

        /// <summary>Called when the in-place editor closes.</summary>
        public virtual void HiddenEditor()
        {
        }

        public void Dispose()
        {
            foreach (var element in Elements.ToList())
            {
                element.Dispose();
            }
            Elements.Clear();
            SelectedElementsInternal.Clear();
        }
    }
}
