// Stand-in for the host SystemDesk's GUI foundation dialog view-model base (torneTec.SystemDesk.GuiFoundation
// .ViewModels.Dialogs): the view model of a dialog that the host's dialog manager shows in a window (Dialog) with
// the view as content; size, help ids, title, OK handling and validation errors per property.
using System.Windows;
using System.Windows.Input;
using torneTec.SystemDesk.GuiFoundation.Controls.Dialogs;
using torneTec.SystemDesk.GuiFoundation.Helper;
using torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged;

namespace torneTec.SystemDesk.GuiFoundation.ViewModels.Dialogs
{
    public abstract class BaseViewModel<TView> : BasePropertyChanged
        where TView : BaseView, new()
    {
        private TView view;
        private ICommand okCommand;

        /// <summary>The view, created with this view model as its data context.</summary>
        public TView View => view ??= new TView { DataContext = this };

        /// <summary>The window the dialog manager shows the view in (set while the dialog is open).</summary>
        public Window Dialog { get; set; }

        public virtual string DialogTitle => string.Empty;

        public double DialogWidth { get; set; }

        public double DialogHeight { get; set; }

        public double DialogMinWidth { get; set; }

        public double DialogMinHeight { get; set; }

        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public int ContextId { get; set; }

        /// <summary>The dialog's OK button.</summary>
        public ICommand OkCommand => okCommand ??= new RelayCommand(o => OnOkButtonClicked(), o => CanHitOkButton());

        /// <summary>Called by the dialog manager before the dialog opens.</summary>
        public virtual void BeforeOpeningDialog()
        {
        }

        /// <summary>Called by the dialog manager before the dialog closes.</summary>
        public virtual void BeforeClosingDialog()
        {
        }

        protected virtual bool CanHitOkButton() => ErrorCount == 0;

        protected virtual void OnOkButtonClicked()
        {
            Dialog.DialogResult = true;
            Dialog.Close();
        }
    }
}
