/*
 * Builds an Error message with module 95/600, code 1028 and plain dialog format that carries one
 * registry key string.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class ErrInvalidRegKeyMessage : RawMessage
    {
        public ErrInvalidRegKeyMessage(string regKey) :
            base(Severity.Error)
        {
            this.Initialize();
            // The key text is added as the only parameter.
            this.AddParameter(regKey);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices";
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1028; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
