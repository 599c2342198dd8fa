/*
 * Builds an Information message with module 95/600, code 1020 and plain dialog format, given a
 * name and a URI.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class InfoAddingInternalVariablesMessage : RawMessage
    {
        public InfoAddingInternalVariablesMessage(string name, string uri) :
            base(Severity.Information)
        {
            this.Initialize();
            // Name and URI are passed together in one two-argument AddParameter call.
            this.AddParameter(name, uri);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices";
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1020; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
