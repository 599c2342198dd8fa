using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Editor;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.VariableNaming;
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling
{
    /// <summary>
    /// Class VariableEditorComponent
    /// Implements class VariableEditorComponent.
    /// </summary>
    public class VariableEditorComponent : ComponentBase, IProjectCloseAdmin, IUndoRedo
    {
        #region Help

        /// <summary>
        /// The main module number
        /// </summary>
        public const int MainModuleNumber = 97;

        /// <summary>
        /// The sub module number
        /// </summary>
        public const int SubModuleNumber = 2018;

        /// <summary>
        /// Shows the help.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        public static void ShowHelp(int? contextId = null)
        {
            // Without a context id, help opens at context 0 of this module.
            var helpContext = contextId != null
                ? HelpManager.CreateHelpContext(MainModuleNumber, SubModuleNumber, contextId.Value)
                : HelpManager.CreateHelpContext(MainModuleNumber, SubModuleNumber, 0);

            // CreateHelpContext may yield null, in which case nothing is shown.
            helpContext?.Show();
        }

        /// <summary>
        /// The variable editor part
        /// </summary>
        private VariableEditorPart variableEditorPart;
        #endregion

        /// <summary>
        /// Creates the parts.
        /// </summary>
        protected override void CreateAndPublishParts()
        {
            // The part is created only here; PrepareToStart, project closing and the undo/redo
            // handlers all dereference it.
            variableEditorPart = CreateIncludedComponentPart<VariableEditorPart, IVariableEditor>();

            // The naming service is registered together with the editor, under the core
            // IVariableNamingService interface.
            ServiceProvider.RegisterService<Core.Services.IVariableNamingService>(new VariableNaming.VariableNaming());
        }

        /// <summary>
        /// Called by the platform before active parts of this component are going to start and the different parts are built up.
        /// </summary>
        public override void PrepareToStart()
        {
            base.PrepareToStart();

            // Runs after the base preparation, before the parts start.
            variableEditorPart.PreparePreferenceManager();
        }

        #region IProjectCloseAdmin

        /// <summary>
        /// Called when the project is being closed by the user.
        /// </summary>
        /// <param name="path">Filename of project.</param>
        public void ProjectClosing(string path)
        {
            // Editors are cleaned up while the project is still open, in ProjectClosing rather
            // than ProjectClosed.
            variableEditorPart.CleanUpEditors();
        }

        /// <summary>
        /// Called when the project has been closed by the user.
        /// </summary>
        /// <param name="path">Filename of project.</param>
        public void ProjectClosed(string path)
        {
            //Nothing to do
        }

        /// <summary>
        /// Called before a project is about to be closed by the user.
        /// </summary>
        /// <param name="path">Filename of project.</param>
        public RawMessage ProjectAllowClosing(string path)
        {
            // No message is returned, so this component raises nothing against closing.
            return null;
        }
        #endregion

        #region IUndoRedo

        /// <summary>
        /// Nothing is needed when undo or redo starts; only the finish handlers act.
        /// </summary>
        public void UndoStarted()
        {
        }

        public void UndoFinished(string undoStepName)
        {
            // After every undo, the editors are disabled whatever step was undone.
            variableEditorPart.DisableEditorsForUndoRedo();
        }

        public void RedoStarted()
        {
        }

        public void RedoFinished(string redoStepName)
        {
            variableEditorPart.DisableEditorsForUndoRedo();
        }
        #endregion
    }
}
