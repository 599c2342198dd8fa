/*
 * Builds an Error message with module 95/600, code 1015 and plain dialog format, given a file name
 * and a URL.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class ErrFileNotExistMessage : RawMessage
    {
        public ErrFileNotExistMessage(string fileName,string urlFile) : 
            base(Severity.Error)
        {
            this.Initialize();
            // Both values are passed in a single two-argument AddParameter call.
            this.AddParameter(fileName, urlFile);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1015; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
