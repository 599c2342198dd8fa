using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling
{
    /// <summary>
    /// Class VariableDescriptionServicesComponent
    /// Creates the VariableDescriptionServices part and publishes it as IVariableDescriptionServices and IAccessVariableDescriptionServices.
    /// </summary>
    public class VariableDescriptionServicesComponent : ComponentBase, IProjectCloseAdmin
    {
        /// <summary>
        /// The variable description services part
        /// </summary>
        private VariableDescriptionServicesPart variableDescriptionServicesPart;

        /// <summary>
        /// Creates the parts.
        /// </summary>
        protected override void CreateAndPublishParts()
        {
            variableDescriptionServicesPart = CreateIncludedComponentPart<VariableDescriptionServicesPart, IVariableDescriptionServices>();

            ServiceProvider.RegisterService<IAccessVariableDescriptionServices>(variableDescriptionServicesPart);
        }

        #region IProjectCloseAdmin

        /// <summary>
        /// Called when the project is being closed by the user.
        /// </summary>
        /// <param name="path">Filename of project.</param>
        public void ProjectClosing(string path)
        {
            variableDescriptionServicesPart.CleanUp();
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
            return null;
        }
        #endregion
    }
}
