/*
 * An attached command receives every PreviewKeyDown on a TreeListControl as the raw KeyEventArgs.
 * Because this is the preview (tunnelling) event, the command sees each key before the control
 * handles it. Since it gets the args object, the command can also mark the key handled.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View
{
    using System.Windows;
    using System.Windows.Input;

    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.TreeList;

    public class KeypressBehavior
    {
        public static DependencyProperty KeypressProperty =
            DependencyProperty.RegisterAttached(
                "Keypress",
                typeof(ICommand),
                typeof(KeypressBehavior),
                new UIPropertyMetadata(KeypressFired));

        public static void SetKeypress(DependencyObject target, ICommand value)
        {
            target.SetValue(KeypressProperty, value);
        }

        /// <summary>
        /// The handler is hooked only on a change from null to non-null and unhooked on the
        /// reverse, so swapping one command for another keeps a single subscription. Targets that
        /// are not a TreeListControl are ignored.
        /// </summary>
        private static void KeypressFired(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (!(target is TreeListControl control))
            {
                return;
            }

            if (e.NewValue != null && e.OldValue == null)
            {
                control.PreviewKeyDown += Keypress;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                control.PreviewKeyDown -= Keypress;
            }
        }

        private static void Keypress(object sender, KeyEventArgs e)
        {
            if (!(sender is TreeListControl control))
            {
                return;
            }
            var command = (ICommand)control.GetValue(KeypressProperty);
            command.Execute(e);
        }
    }
}
