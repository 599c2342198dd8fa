// Stand-in for the host SystemDesk's dialog helpers (torneTec.SystemDesk.GuiFoundation.Helper.Dialogs): the
// configuration of a properties dialog and the dialog scope of an element (the dialog manager is in Helper/Dialogs.cs).
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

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
}
