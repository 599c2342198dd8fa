/*
 * Builds an Information message with module 95/600 and code 1024 that carries a variable name and
 * an address.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class InfoVariablelAddressUpdatedMessage : RawMessage
    {
        public InfoVariablelAddressUpdatedMessage(string name, string address) :
            base(Severity.Information)
        {
            this.Initialize();
            // Name and address go in through two separate calls, so the name comes first and the
            // address second.
            this.AddParameter(name);
            this.AddParameter(address);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices";
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1024; 
			// Both link flags are combined with OR.
			this.DialogFormat = DialogFormat.EntityLink | DialogFormat.EntityCommandLink; 
		}
    }
}
