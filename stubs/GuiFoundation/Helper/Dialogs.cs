// Stand-in for the host's GuiFoundation dialog manager (torneTec.SystemDesk.GuiFoundation.Helper.Dialogs,
// torneTec.SystemDesk.Components.DialogManagerComponentAccess). No user here: a selection dialog is
// answered with its default, the pre-selected elements.
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl;
using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs;
using torneTec.SystemDesk.GuiFoundation.Helper.Dialogs.PersistentFile;
using torneTec.SystemDesk.Core.Enumerations;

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

        OpenFileDialogResult ShowOpenFileDialog(IPersistentFileDialogCategory category, OpenFileDialogConfiguration configuration);

        OpenFileDialogResult ShowOpenFileDialog(IPersistentFileDialogCategory category, OpenFileDialogConfiguration configuration, object owner);

        SaveFileDialogResult ShowSaveFileDialog(IPersistentFileDialogCategory category, SaveFileDialogConfiguration configuration, object owner);

        /// <summary>Shows the dialog of a dialog view model; true if it was closed with OK.</summary>
        bool? ShowDialog(object viewModel, object owner, bool showInCentralDialogHost, UserTransactionType userTransactionType);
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

            /// <summary>No window system here: a dialog ends cancelled (null) at once, nothing changed.</summary>
            public int OpenedDialogsCount => 0;

            public bool? ShowDialog(object viewModel) => null;

            public bool? ShowDialog(object element, object parent, DialogConfiguration configuration) => null;

            /// <summary>No user here: file dialogs end cancelled (no file chosen).</summary>
            public OpenFileDialogResult ShowOpenFileDialog(IPersistentFileDialogCategory category, OpenFileDialogConfiguration configuration)
                => new OpenFileDialogResult(null);

            public OpenFileDialogResult ShowOpenFileDialog(IPersistentFileDialogCategory category, OpenFileDialogConfiguration configuration, object owner)
                => new OpenFileDialogResult(null);

            public SaveFileDialogResult ShowSaveFileDialog(IPersistentFileDialogCategory category, SaveFileDialogConfiguration configuration, object owner)
                => new SaveFileDialogResult(null);

            public bool? ShowDialog(object viewModel, object owner, bool showInCentralDialogHost, UserTransactionType userTransactionType) => null;
        }
    }
}

namespace torneTec.SystemDesk.GuiFoundation.Helper.Dialogs
{
    public class OpenFileDialogConfiguration
    {
        public string Title { get; set; }

        public string Filter { get; set; }

        public string InitialDirectory { get; set; }
    }

    public class SaveFileDialogConfiguration : OpenFileDialogConfiguration
    {
        public bool OverwritePrompt { get; set; }
    }

    /// <summary>The chosen file; true if one was chosen.</summary>
    public class OpenFileDialogResult
    {
        public OpenFileDialogResult(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }

        public static implicit operator bool(OpenFileDialogResult result) => result?.FileName != null;
    }

    public class SaveFileDialogResult : OpenFileDialogResult
    {
        public SaveFileDialogResult(string fileName)
            : base(fileName)
        {
        }
    }
}

namespace torneTec.SystemDesk.GuiFoundation.Helper.Dialogs.PersistentFile
{
    /// <summary>Under which category a file dialog remembers its last folder.</summary>
    public interface IPersistentFileDialogCategory
    {
    }

    public static class PersistentFileDialogCategories
    {
        public static IPersistentFileDialogCategory None { get; } = new Category();

        private sealed class Category : IPersistentFileDialogCategory
        {
        }
    }
}
