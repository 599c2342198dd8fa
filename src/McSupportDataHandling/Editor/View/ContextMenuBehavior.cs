/*
 * An attached command lets a view model fill a TreeListControl's context menu. Setting the command
 * hooks the opening and closing events. On each opening the menu is cleared, and the command
 * receives a Tuple of the clicked node and the menu's item collection to fill. A menu left empty
 * is not shown, and closing clears the items so the next opening starts fresh.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.TreeList;

    public class ContextMenuBehavior
    {
        /// <summary>
        /// The handlers are hooked only when the value changes from null to non-null and unhooked
        /// only on the reverse change. Replacing one command with another keeps the existing hooks,
        /// and the handler reads the current command each time. Targets that are not a
        /// TreeListControl are ignored.
        /// </summary>
        public static DependencyProperty ModifyContextMenuProperty =
            DependencyProperty.RegisterAttached(
                "ModifyContextMenu",
                typeof(ICommand),
                typeof(ContextMenuBehavior),
                new UIPropertyMetadata(ModifyContextMenuFired));

        public static void SetModifyContextMenu(DependencyObject target, ICommand value)
        {
            target.SetValue(ModifyContextMenuProperty, value);
        }

        private static void ModifyContextMenuFired(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (!(target is TreeListControl control))
            {
                return;
            }

            if (e.NewValue != null && e.OldValue == null)
            {
                control.ContextMenuOpening += ContextMenuOpening;
                control.ContextMenuClosing += ContextMenuClosing;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                control.ContextMenuOpening -= ContextMenuOpening;
                control.ContextMenuClosing -= ContextMenuClosing;
            }
        }

        private static void ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            if (sender is FrameworkElement control)
            {
                control.ContextMenu?.Items.Clear();
            }
        }

        private static void ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (sender is not TreeListControl control || control.ContextMenu is null)
            {
                return;
            }

            // The row under the original event source is resolved to a hit row handle, and that
            // handle is resolved to its node.
            var hitInfo = control.View.CalcHitInfo(e.OriginalSource as DependencyObject);
            var node = control.View.GetNodeByRowHandle(hitInfo.RowHandle);
            control.ContextMenu?.Items.Clear();
            var command = (ICommand)control.GetValue(ModifyContextMenuProperty);
            command.Execute(new Tuple<TreeListNode, ItemCollection>(node, control.ContextMenu?.Items));
            // Marking the event handled when the command added no items cancels the opening, so an
            // empty menu never appears.
            if (control.ContextMenu?.Items.Count == 0)
            {
                e.Handled = true;
            }
        }
    }
}
