// Stand-in for the host SystemDesk's dialog manager and dialog helpers (torneTec.SystemDesk.Components.
// DialogManagerComponentAccess, torneTec.SystemDesk.GuiFoundation.Helper.Dialogs, ...Controls.FilteredTreeControl):
// property and selection dialogs and the dialog scope of an element. The stand-in host has no window system:
// a dialog shown is counted while it is open and ends as cancelled (no result), nothing is changed.
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl;
using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs;

namespace torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl
{
    /// <summary>How a selection dialog selects (the host names single selection in two ways).</summary>
    public enum SelectionMode
    {
        Single = 0,
        SingleSelection = 0,
        Multiple = 1,
        MultipleCheck = 2
    }
}

namespace torneTec.SystemDesk.GuiFoundation.Helper.Dialogs
{
    public class DialogConfiguration
    {
        public bool IsReadOnly { get; set; }
    }

    /// <summary>The dialog scope of an element: changes made while it is open are kept only if the dialog is committed.</summary>
    public interface IDialogContainer : IDisposable
    {
        bool CommitDialog { get; set; }
    }

    public static class DialogContainerExtensions
    {
        public static IDialogContainer OpenDialog(this IBaseElement element) => new DialogContainer();

        private sealed class DialogContainer : IDialogContainer
        {
            public bool CommitDialog { get; set; }

            public void Dispose()
            {
            }
        }
    }

    public class SelectionDialogConfiguration<T>
        where T : class, IBaseElement
    {
        public IEnumerable<IBaseElement> PreSelectedElements { get; set; }

        public SelectionMode SelectionMode { get; set; }

        public IEcuConfiguration EcuConfiguration { get; set; }

        public IBaseElement RootElement { get; set; }
    }

    public class SelectionDialogResult
    {
        private readonly IList<IBaseElement> selected;

        public SelectionDialogResult(bool committed, IEnumerable<IBaseElement> selected)
        {
            Committed = committed;
            this.selected = selected?.ToList() ?? new List<IBaseElement>();
        }

        public bool Committed { get; }

        public IEnumerable<IBaseElement> GetSelectedElements() => selected;

        public static implicit operator bool(SelectionDialogResult result) => result?.Committed == true;
    }
}

namespace torneTec.SystemDesk.Components
{
    public interface IDialogManager
    {
        int OpenedDialogsCount { get; }

        bool? ShowDialog(object viewModel);

        bool? ShowDialog(object element, object parent, DialogConfiguration configuration);

        SelectionDialogResult ShowSelectionDialog<T>(SelectionDialogConfiguration<T> configuration) where T : class, IBaseElement;
    }

    public static class DialogManagerComponentAccess
    {
        public static IDialogManager DialogManager { get; } = new StandInDialogManager();

        private sealed class StandInDialogManager : IDialogManager
        {
            public int OpenedDialogsCount { get; private set; }

            public bool? ShowDialog(object viewModel) => Show();

            public bool? ShowDialog(object element, object parent, DialogConfiguration configuration) => Show();

            public SelectionDialogResult ShowSelectionDialog<T>(SelectionDialogConfiguration<T> configuration) where T : class, IBaseElement
                => new SelectionDialogResult(Show() == true, configuration.PreSelectedElements);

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
