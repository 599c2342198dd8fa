using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor.ViewModel;
using DevExpress.Xpf.Bars;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Commands
{
    internal abstract class CheckCommand : BaseCommand
    {
        private readonly BarCheckItem relatedCheckItem;

        protected CheckCommand(VariableEditorViewModel editorViewModel) : base(editorViewModel)
        {
            this.canExecute = true;
            // Stays null when no bar keeper exists or the item under the key is not a check item;
            // the command then reads as unchecked and ignores writes.
            this.relatedCheckItem = BarKeeperComponentAccess.BarKeeper?.GetBarItem(this.BarItemKey) as BarCheckItem;
        }

        /// <summary>
        /// Updates the check state.
        /// </summary>
        public abstract void UpdateCheckState();

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        /// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
        internal bool IsChecked
        {
            get => this.relatedCheckItem?.IsChecked ?? false;
            set
            {
                // Writes only on a real change, so setting the current value leaves the bar item
                // untouched.
                if (this.relatedCheckItem != null && this.IsChecked != value)
                {
                    this.relatedCheckItem.IsChecked = value;
                }
            }
        }

        /// <summary>
        /// Register command to command handler
        /// </summary>
        public override void Register()
        {
            base.Register();
            // Syncs the check state right after registering.
            this.UpdateCheckState();
        }
    }
}
