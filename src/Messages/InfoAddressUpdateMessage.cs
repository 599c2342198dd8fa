/*
 * Builds an Information message with module 95/600, code 1023 and plain dialog format, holding two
 * counts given as strings.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class InfoAddressUpdateMessage : RawMessage
    {
        public InfoAddressUpdateMessage(string numAddressUpdate, string numSymbols) :
            base(Severity.Information)
        {
            this.Initialize();
            // Parameters are added in call order, with the update count first and the symbol count
            // second.
            this.AddParameter(numAddressUpdate);
            this.AddParameter(numSymbols);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices";
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1023; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
