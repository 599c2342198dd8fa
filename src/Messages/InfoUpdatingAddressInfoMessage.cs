/*
 * Builds a parameterless Information message with module 95/600, code 1022 and plain dialog
 * format.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class InfoUpdatingAddressInfoMessage : RawMessage
    {
        public InfoUpdatingAddressInfoMessage() :
            base(Severity.Information)
        {
            // Initialize runs after the base constructor has set the Information severity.
            this.Initialize();
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices";
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1022; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
