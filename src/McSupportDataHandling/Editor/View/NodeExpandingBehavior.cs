/*
 * An attached command on a TreeListView is executed whenever a node starts to expand. The command
 * is passed only the node's Content, so it sees the data item being expanded but not the event
 * args that control whether the expansion happens.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View
{
    using System.Windows;
    using System.Windows.Input;

    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.TreeList;

    public class NodeExpandingBehavior
    {
        public static DependencyProperty NodeExpandingProperty =
            DependencyProperty.RegisterAttached(
                "NodeExpanding",
                typeof(ICommand),
                typeof(NodeExpandingBehavior),
                new UIPropertyMetadata(NodeExpandingFired));

        public static void SetNodeExpanding(DependencyObject target, ICommand value)
        {
            target.SetValue(NodeExpandingProperty, value);
        }

        /// <summary>
        /// Other target types are ignored. Hooking happens on a change from null to non-null and
        /// unhooking on the reverse, and a replaced command is read fresh on each expansion.
        /// </summary>
        private static void NodeExpandingFired(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (!(target is TreeListView view))
            {
                return;
            }

            if (e.NewValue != null && e.OldValue == null)
            {
                view.NodeExpanding += NodeExpanding;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                view.NodeExpanding -= NodeExpanding;
            }
        }

        private static void NodeExpanding(object sender, TreeListNodeAllowEventArgs e)
        {
            if (!(sender is TreeListView view))
            {
                return;
            }
            var command = (ICommand)view.GetValue(NodeExpandingProperty);
            command.Execute(e.Node.Content);
        }
    }
}
