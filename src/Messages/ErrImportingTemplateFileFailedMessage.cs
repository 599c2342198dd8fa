/*
 * Builds a parameterless Error message with module 95/600, code 1019 and plain dialog format.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class ErrImportingTemplateFileFailedMessage : RawMessage
    {
        public ErrImportingTemplateFileFailedMessage() : 
            base(Severity.Error)
        {
            // Initialize runs after the base constructor has already set the Error severity.
            this.Initialize();
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1019; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
