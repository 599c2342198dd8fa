// Stand-in for the host SystemDesk's GUI foundation view-model bases (torneTec.SystemDesk.GuiFoundation.ViewModels.*):
// the editor view model that creates its control (enabled state, disabled warning text, a refresh nothing calls) and the
// dialog view model that creates its view (title, size, help ids, OK command that closes it). The stand-in's controls
// show no warning or refresh button, and its dialog manager shows no dialog, so nothing calls the opening/closing hooks.
using torneTec.SystemDesk.GuiFoundation.Controls.Dialogs;
using torneTec.SystemDesk.GuiFoundation.Controls.Editors;
using torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged;

namespace torneTec.SystemDesk.GuiFoundation.ViewModels.Editors
{
    public abstract class BaseEditorViewModel<TEditorControl> : BasePropertyChanged
        where TEditorControl : EditorBaseControl, new()
    {
        private bool editorEnabled;

        protected BaseEditorViewModel()
        {
            Control = new TEditorControl { DataContext = this };
        }

        public TEditorControl Control { get; }

        /// <summary>False while the shown data is stale (the host's control then shows <see cref="DisabledWarningText"/>).</summary>
        public bool EditorEnabled
        {
            get => editorEnabled;
            set
            {
                if (SetValue(ref editorEnabled, value))
                {
                    OnPropertyChanged(nameof(DisabledWarningText));
                }
            }
        }

        public virtual string DisabledWarningText => string.Empty;

        /// <summary>The host's control calls it from its refresh button; nothing calls it here.</summary>
        protected virtual void RefreshEditor()
        {
        }
    }
}

namespace torneTec.SystemDesk.GuiFoundation.ViewModels.Dialogs
{
    public abstract class BaseViewModel<TView> : BasePropertyChanged
        where TView : BaseView, new()
    {
        private TView dialog;

        /// <summary>The view of the dialog, created with this view model as its data context.</summary>
        public TView Dialog => dialog ??= new TView { DataContext = this };

        public virtual string DialogTitle => string.Empty;

        /// <summary>The host's dialog manager calls it before the dialog closes.</summary>
        public virtual void BeforeClosingDialog()
        {
        }

        public double DialogWidth { get; set; }

        public double DialogHeight { get; set; }

        public double DialogMinWidth { get; set; }

        public double DialogMinHeight { get; set; }

        /// <summary>Help ids of the dialog.</summary>
        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public int ContextId { get; set; }

        private System.Windows.Input.ICommand okCommand;

        /// <summary>The dialog's OK button: enabled while <see cref="CanHitOkButton"/>.</summary>
        public System.Windows.Input.ICommand OkCommand => okCommand ??= new torneTec.SystemDesk.GuiFoundation.Helper.RelayCommand(o => OnOkButtonClicked(), o => CanHitOkButton());

        /// <summary>The host's dialog manager calls it before the dialog opens.</summary>
        public virtual void BeforeOpeningDialog()
        {
        }

        protected virtual bool CanHitOkButton() => ErrorCount == 0;

        /// <summary>Closes the dialog with result true.</summary>
        protected virtual void OnOkButtonClicked()
        {
            Dialog.DialogResult = true;
            Dialog.Close();
        }
    }
}
