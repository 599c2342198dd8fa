using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View
{
    /// <summary>
    /// This Behavior synchronizes the <see cref="IVariableTreeListItem.IsExpanded"/> to the IsExpanded state of the <see cref="TreeListView"/>.
    /// 
    /// <para>
    ///     Usage: This attached behavior has to be set in a <see cref="TreeListView"/> element.
    ///     Following xaml snippets show the basic usage of this behavior:
    /// </para>
    /// 
    /// <para>In xmlns element:</para>
    /// <code>
    ///     xmlns:util="clr-namespace:torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View"
    /// </code>
    ///
    /// <para>In TreeListView element:</para>
    /// <code>
    ///     util:SyncExpandedBehavior.DoSync="True"
    /// </code>
    /// </summary>
    public class SyncExpandedBehavior
    {
        /// <summary>
        /// Identifies the dependency property that is the attached property to synchronize the expanded state.
        /// </summary>
        public static DependencyProperty DoSyncProperty = DependencyProperty.RegisterAttached("DoSync",
            typeof(bool),
            typeof(SyncExpandedBehavior),
            new UIPropertyMetadata(DoSyncFired));

        /// <summary>
        /// Sets the value of the DoSync attached property on the specified target.
        /// </summary>
        /// <param name="target">Element where the attached property is set.</param>
        /// <param name="value">The value of the attached property.</param>
        public static void SetDoSync(DependencyObject target, bool value)
        {
            target.SetValue(DoSyncProperty, value);
        }

        /// <summary>
        /// Is called when attached behavior is set in the xaml.
        /// </summary>
        /// <param name="target">The <see cref="DependencyObject"/> where the behavior is set.</param>
        /// <param name="e">Gives the new an the old state of the behavior.</param>
        private static void DoSyncFired(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var treeListView = target as TreeListView;
            if (treeListView == null)
            {
                return;
            }

            // Handlers are added only on a false to true change and removed only on true to false.
            // Setting True twice therefore never subscribes twice. The casts hold because the
            // property is typed bool and defaults to false.
            if ((bool)e.NewValue && !(bool)e.OldValue)
            {
                treeListView.NodeExpanded += NodeExpanded;
                treeListView.NodeCollapsed += NodeCollapsed;
            }
            else if (!(bool)e.NewValue && (bool)e.OldValue)
            {
                treeListView.NodeExpanded -= NodeExpanded;
                treeListView.NodeCollapsed -= NodeCollapsed;
            }
        }

        /// <summary>
        /// Is called when a <see cref="TreeListNode"/> is expanded.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="TreeListNodeEventArgs"/> className instance containing the event data.</param>
        private static void NodeExpanded(object sender, TreeListNodeEventArgs e)
        {
            // The handlers are static and shared by every synchronized view. The state comes from
            // the node alone, so the sender is not needed.
            UpdateIsExpanded(e.Node);
        }

        /// <summary>
        /// Is called when a <see cref="TreeListNode"/> is collapsed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="TreeListNodeEventArgs"/> className instance containing the event data.</param>
        private static void NodeCollapsed(object sender, TreeListNodeEventArgs e)
        {
            UpdateIsExpanded(e.Node);
        }

        /// <summary>
        /// Updates the value of the node model behind the node.
        /// </summary>
        /// <param name="node">Node with the changed IsExpanded flag.</param>
        private static void UpdateIsExpanded(TreeListNode node)
        {
            // Sync runs one way only, from the view to the item. It uses the Expanded and
            // Collapsed events, which fire after the change, so node.IsExpanded already holds the
            // new state. Nodes whose content is not an IVariableTreeListItem are left alone.
            if (node.Content is IVariableTreeListItem nodeContentData)
            {
                nodeContentData.IsExpanded = node.IsExpanded;
            }
        }
    }
}
