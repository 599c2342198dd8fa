/*
 * Builds a parameterless Information message with module 95/600, code 1025 and plain dialog
 * format.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class InfoCreatingNewVariableDescriptionMessage : RawMessage
    {
        public InfoCreatingNewVariableDescriptionMessage() :
            base(Severity.Information)
        {
            // Only module fields, code and format are set here.
            this.Initialize();
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices";
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1025; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
