using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using DevExpress.Xpf.Grid;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View
{
    /// <summary>
    /// This Behavior is to start the transition to the inner cell when a doubleclick on the row is done.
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
    ///     util:RowDoubleClickAttachedBehavior.MouseDoubleClick="{Binding Path=TextBlockDoubleClickCommand}"
    /// </code>
    /// </summary>
    public class RowDoubleClickAttachedBehavior
    {
        /// <summary>
        /// Identifies the dependency property that is the attached property holding the command executed on a row double click.
        /// </summary>
        public static DependencyProperty RowDoubleClickProperty =
            DependencyProperty.RegisterAttached("MouseDoubleClick", typeof(ICommand),
                typeof(RowDoubleClickAttachedBehavior),
                new UIPropertyMetadata(RowDoubleClickFired));

        /// <summary>
        /// Sets the value of the MouseDoubleClick attached property on the specified target.
        /// </summary>
        /// <param name="target">Element where the attached property is set.</param>
        /// <param name="value">The value of the attached property.</param>
        public static void SetMouseDoubleClick(DependencyObject target, ICommand value)
        {
            target.SetValue(RowDoubleClickProperty, value);
        }

        /// <summary>
        /// Is called when attached behavior is set in the xaml.
        /// </summary>
        /// <param name="target">The <see cref="DependencyObject"/> where the behavior is set.</param>
        /// <param name="e">Gives the new an the old state of the behavior.</param>
        private static void RowDoubleClickFired(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Set on any element other than a TreeListView, the property value is stored but no
            // handler is attached, so the command never runs.
            var treeListView = target as TreeListView;
            if (treeListView == null)
            {
                return;
            }

            // Subscribes only when going from no command to a command and unsubscribes only on the
            // reverse, so swapping one command for another keeps exactly one handler. The handler
            // reads the current command at click time.
            if (e.NewValue != null && e.OldValue == null)
            {
                treeListView.RowDoubleClick += RowDoubleClick;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                treeListView.RowDoubleClick -= RowDoubleClick;
            }
        }

        /// <summary>
        /// Is called when doubleclick occurs.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="RowDoubleClickEventArgs"/> className instance containing the event data</param>
        private static void RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            var treeListView = sender as TreeListView;
            if (treeListView == null)
            {
                return;
            }

            // A double click inside an in-place text editor, whose type name is TextBoxView, stays
            // unhandled so the editor keeps its own double click behavior, such as word selection.
            IInputElement directlyOverElement = Mouse.DirectlyOver;
            if (directlyOverElement.GetType().Name.Equals("TextBoxView"))
            {
                return;
            }

            // Double clicks on layout or decoration elements are marked handled and run no
            // command.
            if (directlyOverElement is Grid || directlyOverElement is Border ||
                directlyOverElement is Image || directlyOverElement is Rectangle ||
                directlyOverElement is Path)
            {
                e.Handled = true;
                return;
            }

            var mouseDoubleClickCommand = (ICommand) treeListView.GetValue(RowDoubleClickProperty);
            // The node is null when the row handle hits no node; the command then does not run.
            TreeListNode node = treeListView.GetNodeByRowHandle(e.HitInfo.RowHandle);
            if (mouseDoubleClickCommand != null && node != null)
            {
                mouseDoubleClickCommand.Execute(node.Content);
            }
        }
    }
}
