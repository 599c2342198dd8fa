/*
 * Base for editor commands that are bound to a bar item. A command registers and unregisters
 * itself with the shared BarKeeper under its BarItemKey. Any exception from those calls is
 * submitted as a general message instead of being thrown. A command can run only when both its own
 * flag, set through SetCanExecute, and the editor's EditorEnabled are true.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using System;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    internal abstract class BaseCommand : BarKeeper.AbstractCommand
    {
        /// <summary>
        /// Gets the variable editor view model.
        /// </summary>
        /// <value>The editor view model.</value>
        protected VariableEditorViewModel EditorViewModel { get; }

        protected BaseCommand(VariableEditorViewModel editorViewModel)
        {
            this.EditorViewModel = editorViewModel;
        }

        /// <summary>
        /// The default is empty, so subclasses override it to bind a specific bar item; Register
        /// and Unregister both use this key.
        /// </summary>
        internal virtual string BarItemKey { get; } = string.Empty;

        /// <summary>
        /// Register command to command handler
        /// </summary>
        public virtual void Register()
        {
            try
            {
                BarKeeperComponentAccess.BarKeeper.AddCommand(this, this.BarItemKey);
            }
            catch (Exception e)
            {
                VariableDescriptionServicesMessages.GeneralExceptionMessage(e.Message).Submit();
            }
        }

        /// <summary>
        /// Unregister command from command handler
        /// </summary>
        public virtual void Unregister()
        {
            try
            {
                BarKeeperComponentAccess.BarKeeper.RemoveCommand(this, this.BarItemKey);
            }
            catch (Exception e)
            {
                VariableDescriptionServicesMessages.GeneralExceptionMessage(e.Message).Submit();
            }
        }

        /// <summary>
        /// Starts as false, so a command stays disabled until SetCanExecute(true) is called or a
        /// subclass constructor sets it.
        /// </summary>
        protected bool canExecute;

        internal void SetCanExecute(bool canExecuteFlag)
        {
            this.canExecute = canExecuteFlag;
        }

        /// <summary>
        /// determines whether this instance can execute.
        /// </summary>
        public override bool CanExecute()
        {
            // Both conditions are required: with the flag true but the editor disabled, the result
            // is false.
            return this.canExecute && this.EditorViewModel.EditorEnabled;
        }
    }
}
