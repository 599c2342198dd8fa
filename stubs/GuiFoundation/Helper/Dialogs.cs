// Stand-in for the host's GuiFoundation dialog manager (torneTec.SystemDesk.GuiFoundation.Helper.Dialogs,
// torneTec.SystemDesk.Components.DialogManagerComponentAccess). No user here: a selection dialog is
// answered with its default, the pre-selected elements.
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl;
using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs;

namespace torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl
{
    public enum SelectionMode
    {
        Single,
        SingleSelection = Single,
        Multiple,
        MultipleCheck
    }
}

namespace torneTec.SystemDesk.GuiFoundation.Helper.Dialogs
{
    /// <summary>What a selection dialog offers: elements of type T below the root element.</summary>
    public class SelectionDialogConfiguration<T>
    {
        public IEnumerable<IBaseElement> PreSelectedElements { get; set; }

        public SelectionMode SelectionMode { get; set; }

        public IEcuConfiguration EcuConfiguration { get; set; }

        public IBaseElement RootElement { get; set; }
    }

    public class SelectionDialogResult
    {
        private readonly List<IBaseElement> selectedElements;

        public SelectionDialogResult(bool accepted, IEnumerable<IBaseElement> selectedElements)
        {
            Accepted = accepted;
            this.selectedElements = selectedElements?.ToList() ?? new List<IBaseElement>();
        }

        public bool Accepted { get; }

        public IEnumerable<IBaseElement> GetSelectedElements() => selectedElements;

        public static implicit operator bool(SelectionDialogResult result) => result != null && result.Accepted;
    }

    public interface IDialogManager
    {
        SelectionDialogResult ShowSelectionDialog<T>(SelectionDialogConfiguration<T> configuration);

        /// <summary>The dialogs open now.</summary>
        int OpenedDialogsCount { get; }

        /// <summary>Shows the dialog of a dialog view model; true if it was committed.</summary>
        bool? ShowDialog(object viewModel);

        /// <summary>Shows the properties dialog of an element.</summary>
        bool? ShowDialog(object element, object parent, DialogConfiguration configuration);
    }
}

namespace torneTec.SystemDesk.Components
{
    public static class DialogManagerComponentAccess
    {
        public static IDialogManager DialogManager { get; } = new StandInDialogManager();

        private sealed class StandInDialogManager : IDialogManager
        {
            public SelectionDialogResult ShowSelectionDialog<T>(SelectionDialogConfiguration<T> configuration)
                => new SelectionDialogResult(true, configuration.PreSelectedElements?.OfType<T>().OfType<IBaseElement>());

            public int OpenedDialogsCount { get; private set; }

            /// <summary>No window system here: the dialog is counted while open and ends cancelled (null), nothing changed.</summary>
            public bool? ShowDialog(object viewModel) => Show();

            public bool? ShowDialog(object element, object parent, DialogConfiguration configuration) => Show();

            private bool? Show()
            {
                OpenedDialogsCount++;
                try
                {
                    return null;
                }
                finally
                {
                    OpenedDialogsCount--;
                }
            }
        }
    }
}
