/*
 * Builds an Information message with module 95/600, code 1014 and plain dialog format, holding a
 * file name and a URL.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class InfoImportingFileMessage : RawMessage
    {
        public InfoImportingFileMessage(string fileName, string urlFile) : 
            base(Severity.Information)
        {
            this.Initialize();
            // File name and URL are passed together in one two-argument AddParameter call.
            this.AddParameter(fileName, urlFile);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1014; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
