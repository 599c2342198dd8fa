/*
 * Builds a parameterless Error message with module 95/600, code 1000 and DialogFormat.None.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class ErrConnectToDataRawMessage: RawMessage
    {
        public  ErrConnectToDataRawMessage(): base(Severity.Error)
        {
           	Initialize(); 
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			// Each module 95/600 class here takes a distinct code from 1000 to 1028, so a new
			// class needs an unused one.
			this.MessageCode = 1000; 
			this.DialogFormat = DialogFormat.None; 
		} 
    }
}
