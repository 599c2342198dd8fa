/*
 * Builds an Information message with module 95/600, code 1018 and plain dialog format, holding a
 * file name and a URL.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class InfoImportingTemplateFileMessage : RawMessage
    {
        public InfoImportingTemplateFileMessage(string fileName, string url) :
            base(Severity.Information)
        {
            this.Initialize();
            // File name and URL are passed together in one two-argument AddParameter call.
            this.AddParameter(fileName, url);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1018; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
