/*
 * An attached command on a TreeListView, not on the TreeListControl, is executed whenever a node
 * starts to collapse. The command receives only the node's Content, not the event args. It
 * therefore learns which data item is collapsing but cannot stop the collapse through the args.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View
{
    using System.Windows;
    using System.Windows.Input;

    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.TreeList;

    public class NodeCollapsingBehavior
    {
        public static DependencyProperty NodeCollapsingProperty =
            DependencyProperty.RegisterAttached(
                "NodeCollapsing",
                typeof(ICommand),
                typeof(NodeCollapsingBehavior),
                new UIPropertyMetadata(NodeCollapsingFired));

        public static void SetNodeCollapsing(DependencyObject target, ICommand value)
        {
            target.SetValue(NodeCollapsingProperty, value);
        }

        /// <summary>
        /// The handler is hooked only when the value goes from null to non-null and unhooked only
        /// on the reverse. A command swap keeps the one subscription and is picked up on the next
        /// collapse.
        /// </summary>
        private static void NodeCollapsingFired(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (!(target is TreeListView view))
            {
                return;
            }

            if (e.NewValue != null && e.OldValue == null)
            {
                view.NodeCollapsing += NodeCollapsing;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                view.NodeCollapsing -= NodeCollapsing;
            }
        }

        private static void NodeCollapsing(object sender, TreeListNodeAllowEventArgs e)
        {
            if (!(sender is TreeListView view))
            {
                return;
            }
            var command = (ICommand)view.GetValue(NodeCollapsingProperty);
            command.Execute(e.Node.Content);
        }
    }
}
