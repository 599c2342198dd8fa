/*
 * Two attached bool properties let XAML connect text boxes and a macro table so that macros can be
 * inserted. Setting CaptureFocusChange on a TextBoxControl subscribes to its GotFocus event, and
 * that handler records the box as the last focused edit in static state shared by all instances.
 * Setting HandleMouseDoubleClick on a TableView subscribes to its RowDoubleClick event. On a
 * double-click, the handler checks that the last focused edit is in the same window as the table
 * and that the row's data is a Macro, then inserts the macro name wrapped in angle brackets into
 * that edit. An edit therefore has to get focus before a double-click can insert anything, and
 * setting either property back to false unsubscribes the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using DevExpress.Xpf.Grid;
using torneTec.SystemDesk.Core.Macros;
using torneTec.SystemDesk.GuiFoundation.Controls.Dialogs;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Preferences.GUI
{
    /// <summary>
    /// Class InsertMacroBehavior
    /// Behavior to insert macros into named entity textboxes
    /// </summary>
    public class InsertMacroBehavior
    {
        #region GotFocus
        /// <summary>
        /// This field is set only by GotFocus and is never reset here, so RowDoubleClick compares
        /// its window with the table's window before inserting.
        /// </summary>
        private static TextBoxControl lastFocusedEdit = null;

        /// <summary>
        /// The bool property defaults to false, so setting it to true fires the change callback,
        /// and that callback is what attaches the handler.
        /// </summary>
        public static DependencyProperty CaptureFocusChangeProperty =
            DependencyProperty.RegisterAttached("CaptureFocusChange", typeof(bool), typeof(InsertMacroBehavior),
                new UIPropertyMetadata(CaptureFocusChangeFired));

        public static void SetCaptureFocusChange(DependencyObject target, bool value)
        {
            target.SetValue(CaptureFocusChangeProperty, value);
        }

        private static void CaptureFocusChangeFired(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not TextBoxControl are ignored, and each false-to-true or
            // true-to-false transition subscribes or unsubscribes the GotFocus handler exactly
            // once.
            if (!(target is TextBoxControl senderTextbox))
            {
                return;
            }

            // manage the GotFocus events
            if ((bool)e.NewValue && !(bool)e.OldValue)
            {
                // attach
                senderTextbox.GotFocus += GotFocus;
            }
            else if (!(bool)e.NewValue && (bool)e.OldValue)
            {
                // detach
                senderTextbox.GotFocus -= GotFocus;
            }
        }
        #endregion

        #region Mouse Double Click
        public static DependencyProperty HandleMouseDoubleClickProperty =
            DependencyProperty.RegisterAttached("HandleMouseDoubleClick", typeof(bool), typeof(InsertMacroBehavior),
                new UIPropertyMetadata(RowDoubleClickFired));

        public static void SetHandleMouseDoubleClick(DependencyObject target, bool value)
        {
            target.SetValue(HandleMouseDoubleClickProperty, value);
        }

        /// <summary>
        /// This works the same way as the focus property, but it applies only to TableView targets
        /// and their RowDoubleClick event.
        /// </summary>
        private static void RowDoubleClickFired(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (!(target is TableView table))
            {
                return;
            }

            // manage the RowDoubleClick events
            if ((bool)e.NewValue && !(bool)e.OldValue)
            {
                // attach
                table.RowDoubleClick += RowDoubleClick;
            }
            else if (!(bool)e.NewValue && (bool)e.OldValue)
            {
                // detach
                table.RowDoubleClick -= RowDoubleClick;
            }
        }
        #endregion

        private static void GotFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBoxControl senderTextbox))
            {
                return;
            }

            lastFocusedEdit = senderTextbox;
        }

        private static void RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // When the sender is not a TableView, when no edit has had focus yet, or when the edit
            // is in another window, the event is left unhandled and the grid keeps its default
            // double-click behavior.
            if (!(sender is TableView senderTable) || lastFocusedEdit == null || Window.GetWindow(lastFocusedEdit) != Window.GetWindow(senderTable))
            {
                return;
            }

            // exclude clicked on checkbox
            var directlyOver = Mouse.DirectlyOver;
            // If the pointer is directly over one of these layout or shape elements, the click is
            // swallowed: the event is marked handled and nothing is inserted.
            if (directlyOver is Grid || directlyOver is Border || directlyOver is Image ||
                directlyOver is Rectangle || directlyOver is System.Windows.Shapes.Path)
            {
                e.Handled = true;
                return;
            }

            var rowElement = senderTable.GetRowElementByRowHandle(e.HitInfo.RowHandle) as GridRow;
            // When there is no row element, or when the row handle is int.MinValue, the click ends
            // as handled and nothing is inserted.
            if (rowElement == null || e.HitInfo.RowHandle == int.MinValue)
            {
                e.Handled = true;
                return;
            }

            // If the row's data is not a Macro, nothing is inserted, but the event is still marked
            // handled below.
            var rowContent = (rowElement.RowDataContent.DataContext as RowData).Row as Macro;
            if (rowContent != null)
            {
                // For a macro named Swc, this inserts the text <Swc> into the last focused edit.
                lastFocusedEdit.InsertText($"<{rowContent.Name}>");
            }

            e.Handled = true;
        }
    }
}
