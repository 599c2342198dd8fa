using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// Warning message indicating that the A2L template file could not be imported.
    /// </summary>
    public class WarCouldNotImportA2LTemplateWarningMessage : RawMessage
    {
        /// <summary>
        /// Constructs a warning message indicating that the A2L template file could not be imported.
        /// </summary>
        public WarCouldNotImportA2LTemplateWarningMessage(string A2LTemplatePath, string A2LTemplatePathLink) :
            base(Severity.Warning) 
        {
           	this.Initialize(); 
            // The template path and its link are passed as one pair through the two-argument
            // overload.
            this.AddParameter(A2LTemplatePath, A2LTemplatePathLink);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1010; 
			// Warning severity with EntityHyperLink, like the address-information warning 1013.
			this.DialogFormat = DialogFormat.EntityHyperLink;
		}
    }
}
