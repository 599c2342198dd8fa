/*
 * Builds an Information message with module 95/600 and code 1026 that carries one name.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class InfoSymbolAddressNotFoundMessage : RawMessage
    {
        public InfoSymbolAddressNotFoundMessage(string name) :
            base(Severity.Information)
        {
            this.Initialize();
            this.AddParameter(name);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices";
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1026; 
			// Two DialogFormat flags are combined with bitwise OR, so both apply to the message.
			this.DialogFormat = DialogFormat.EntityLink | DialogFormat.EntityCommandLink; 
		}
    }
}
