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
        Single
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
        }
    }
}
