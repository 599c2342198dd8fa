using System.Linq;
using System.Windows;
using DevExpress.Data.TreeList;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.View
{
    /// <summary>
    /// Controls if the editor in a <see cref="TreeListView"/> is shown.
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
    ///     util:ShowEditorBehavior.HandleShowing="True"
    /// </code>
    /// </summary>
    public class ShowEditorBehavior
    {
        /// <summary>
        /// Identifies the dependency property that is the attached property to handle the showing event.
        /// </summary>
        public static DependencyProperty HandleShowingProperty = DependencyProperty.RegisterAttached("HandleShowing",
            typeof(bool),
            typeof(ShowEditorBehavior),
            new UIPropertyMetadata(HandleShowingFired));

        /// <summary>
        /// Sets the value of the HandleShowing attached property from the specified target.
        /// </summary>
        /// <param name="target">Element where the attached property is set.</param>
        /// <param name="value">The value of the attached property.</param>
        public static void SetHandleShowing(DependencyObject target, bool value)
        {
            target.SetValue(HandleShowingProperty, value);
        }

        /// <summary>
        /// Is called when attached behavior is set in the xaml.
        /// </summary>
        /// <param name="target">The <see cref="DependencyObject"/> from which to get the behavior to handle the showing event.</param>
        /// <param name="e">Gives the new an the old state of the behavior to handle the showing event.</param>
        private static void HandleShowingFired(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Set on any element other than a TreeListView, the property value is stored but has
            // no effect.
            var treeListView = target as TreeListView;
            if (treeListView == null)
            {
                return;
            }

            // The bool property defaults to false, so the first set to true sees OldValue false
            // and subscribes once; setting the same value again attaches nothing more.
            if ((bool) e.NewValue && !(bool) e.OldValue)
            {
                treeListView.ShowingEditor += ShowingEditor;
            }
            else if (!(bool) e.NewValue && (bool) e.OldValue)
            {
                treeListView.ShowingEditor -= ShowingEditor;
            }
        }

        /// <summary>
        /// Is called when the <see cref="TreeListView"/>s editor is shown.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="TreeListShowingEditorEventArgs"/> className instance containing the event data.</param>
        private static void ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            // Editor Show-event was fired in the row header
            if (e.RowHandle < 0)
            {
                // Handled with Cancel false opens the editor for any negative row handle, skipping
                // every check below.
                e.Handled = true;
                e.Cancel = false;
                return;
            }

            // Editor Show-event was fired over a non-editable cell
            if (e.Column.AllowEditing == DevExpress.Utils.DefaultBoolean.False || e.Node?.Content == null)
            {
                // Cancelling on missing content also lets the checks below read e.Node.Content
                // without a null check.
                e.Handled = true;
                e.Cancel = true;
                return;
            }

            // Columns are matched by their resource header text, so changing that resource changes
            // which column this applies to. Any column or content not matched below leaves the
            // event unhandled, and the grid decides.
            if (Equals(e.Column.Header, XamlResources.ColumnHeader_VariableName))
            {
                if (e.Node.Content is FlatInstanceTargetViewModel flatInstanceTargetViewModel)
                {
                    e.Handled = true;
                    // The variable name is editable only while the flat instance view model exists
                    // and has a value.
                    e.Cancel = flatInstanceTargetViewModel.FlatInstanceViewModel?.HasValue != true;
                    return;
                }
            }

            if (Equals(e.Column.Header, XamlResources.ColumnHeader_DisplayIdentifier))
            {
                if (e.Node.Content is FlatInstanceTargetViewModel flatInstanceTargetViewModel)
                {
                    e.Handled = true;
                    // The display identifier is editable only while an alias view model exists and
                    // has a value.
                    e.Cancel = flatInstanceTargetViewModel.AliasViewModel?.HasValue != true;
                    return;
                }
            }
        }
    }
}
